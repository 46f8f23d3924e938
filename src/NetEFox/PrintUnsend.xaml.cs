/*
 * Shows how many documents the printer holds unsent, read as text when the window loads. The
 * button asks the printer to print them. A nonzero error code from either call is shown in a
 * message box whose title names the action.
 */
using System;
using System.Windows;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for PrintUnsend.xaml
    /// </summary>
    public partial class PrintUnsend : Window
    {
        public PrintUnsend()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string cPocet;
            int nErr = Functions.NetEFA.oFP.GetProperty(EFoxProperty.NumUnsentDocuments, out cPocet);
            if (nErr != 0) Functions.NetEfoxMessageBox(nErr, "Neodoslane doklady");
            // The count is written to POCET even when nErr is nonzero, after its message box has
            // been closed.
            POCET.Text = cPocet;
        }

        private void PBTL_Click(object sender, RoutedEventArgs e)
        {
            int nErr = Functions.NetEFA.oFP.SendSimpleCommand(SimpleCommand.PrintUnsentDocuments);
            if (nErr != 0) Functions.NetEfoxMessageBox(nErr, "Tlac neodoslanych dokladov");
        }
    }
}
