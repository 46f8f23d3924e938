/*
 * Fills the printer info window when it loads. It shows the printer state and the last transaction
 * status as text, adds one list line per VAT table entry (index, type and rate), and binds the
 * payment list as the items of PLATBY.
 */
using System;
using System.Windows;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for NetEfoxInfo.xaml
    /// </summary>
    public partial class NetEfoxInfo : Window
    {
        public NetEfoxInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            STAV.Text = Functions.NetEfoxGetFPState();
            TSTAV.Text = Functions.EFoxLastTStatus();
            foreach (EFoxVR oVAT in Functions.NetEFoxGetTaxRate(Functions.NetEFA.oFP))
            {
                DPH.Items.Add(oVAT.ID + " : " + oVAT.TYPE + "  " + oVAT.VATRATE);
            }
            PLATBY.ItemsSource = Functions.NetEfoxGetPaymentsList();
        }
    }
}
