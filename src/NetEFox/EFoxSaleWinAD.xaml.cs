/*
 * A modal dialog that collects one sale item: name, price, quantity, VAT and unit. The caller
 * reads lOK and the text boxes after ShowDialog returns. Price typing is limited to digits and a
 * single dot, and OK closes the dialog only when price, quantity and VAT all parse as decimals.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for EFoxSaleWinAD.xaml
    /// </summary>
    public partial class EFoxSaleWinAD : Window
    {
        /// <summary>
        /// Set to "N" on load and to "A" only after a validated OK, so closing the window any other
        /// way leaves "N".
        /// </summary>
        public string lOK;

        public EFoxSaleWinAD()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.NAZOV.Focus();
            lOK = "N";

        }

        private void PREDAJ_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            bool isIt = false;
            if (e.Text == ".")
            {
                if (!((TextBox)sender).Text.Contains("."))
                {
                    isIt = true;
                }
            }
            // Input is rejected unless its last character is a digit or it is the first dot in the
            // box; with "12." already typed, another "." is refused.
            if (!(char.IsDigit(e.Text, e.Text.Length - 1) | isIt))
                e.Handled = true;
        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            decimal nNum;
            // The dot is turned into a comma before parsing with the current culture. nNum is only
            // a scratch target, so just pass or fail matters.
            if (!decimal.TryParse(PREDAJ.Text.Replace(".", ","), out nNum) || !decimal.TryParse(MNOZ.Text.Replace(".", ","), out nNum) || !decimal.TryParse(DAKO.Text.Replace(".", ","), out nNum))
            {
                MessageBox.Show("Zadajte cenu, množstvo a DPH.");
                return;
            }
            lOK = "A";
            this.Close();
        }
    }
}
