/*
 * Runs a cash deposit or withdrawal dialog for a fiscal printer reached through
 * Functions.NetEFA.oFP. The constructor fixes the mode in cDruh, and Window_Loaded hides the PBSP
 * button for deposits. In withdrawal mode, PBSP_Click fills SUMA with a computed balance.
 * PBOK_Click validates SUMA and then calls Vklad, which opens a cash-in or cash-out receipt,
 * prints the amount and ends the receipt. Write2MDU appends text to a monthly file beside the
 * executable.
 */
#region

using System;
using System.Windows;

#endregion

namespace NetEFox22 {
    public partial class EFoxCashIn : Window {
        /// <summary>
        /// Mode string, which after the constructor is always either VYBER or VKLAD; any other
        /// argument becomes VKLAD.
        /// </summary>
        protected string cDruh;
        public EFoxCashIn(string xDruh) {
            InitializeComponent();
            // Trim and ToUpper let " vyber" match as well; a null argument throws here.
            cDruh = xDruh.Trim().ToUpper();
            if (cDruh == "VYBER") {
                POP.Content = "Výber:";
                Title = "EFox výber..";
            }
            else
                cDruh = "VKLAD";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            if (cDruh == "VKLAD") {
                PBSP.IsEnabled = false;
                PBSP.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// With no printer connection the dialog just closes. Otherwise it reads four values and
        /// sets SUMA to begin + in − out − totalizer, so 100.00 + 50.00 − 20.00 − 30 gives 100.00,
        /// shown as "100.00".
        /// </summary>
        private void PBSP_Click(object sender, RoutedEventArgs e) {
            if (!Functions.NetEFA.FPConnect) {
                Close();
            }
            else {
                string cnote = "";
                string res1 = "";
                string res2 = "";
                decimal rpov;
                Functions.NetEFA.oFP.GetData(Elcom.FiscalPrinterComm.EFoxData.efdBegin, 1, out cnote);
                Functions.NetEFA.oFP.GetData(Elcom.FiscalPrinterComm.EFoxData.efdSumaIN, 0, out res1);
                Functions.NetEFA.oFP.GetData(Elcom.FiscalPrinterComm.EFoxData.efdSumaOUT, 0, out res2);
                Functions.NetEFA.oFP.GetTotalizer(Elcom.FiscalPrinterComm.EFoxCounterType.efcCashDrowner,
                    Elcom.FiscalPrinterComm.EFoxTotalizerName.eftDailyCash, 0, out rpov);
                // Dots are swapped for commas before Convert.ToDecimal, which parses with the
                // current culture, so these strings convert as decimals only where that culture's
                // separator is a comma. ToString("F2") then rounds to two places and the dot is
                // put back.
                decimal rsuma = Convert.ToDecimal(cnote.Replace(".", ",")) + Convert.ToDecimal(res1.Replace(".", ",")) -
                        Convert.ToDecimal(res2.Replace(".", ",")) - rpov;
                SUMA.Text = rsuma.ToString("F2").Replace(",", ".");
            }
        }

        private void PBOK_Click(object sender, RoutedEventArgs e) {
            decimal nSuma;
            // Uses the same comma swap as above; zero, negative or unparsable text shows a prompt
            // and leaves the dialog open.
            if (decimal.TryParse(SUMA.Text.Replace(".", ","), out nSuma) && nSuma > 0) {
                Vklad();
                Close();
            }
            else {
                Functions.NetEfoxMessageBox("Zadajte sumu vkladu.", "Vklad...");
            }
        }

        /// <summary>
        /// Blocks typed characters other than digits and a first dot. Typing "." into "12" is
        /// allowed, but a second "." into "12.5" fails both the Contains test and IsDigit, so it is
        /// dropped.
        /// </summary>
        private void SUMA_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e) {
            bool isCorrectInput = false;
            if (e.Text == ".") {
                if (!((System.Windows.Controls.TextBox)sender).Text.Contains(".")) {
                    isCorrectInput = true;
                }
            }

            if (isCorrectInput == false) {
                if (!System.Char.IsDigit(e.Text, e.Text.Length - 1)) {
                    // Stop Key input
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Relies on PBOK_Click having validated SUMA, since Convert.ToDecimal throws on unparsable
        /// text.
        /// </summary>
        private void Vklad() {
            int err;
            var tvklad = Convert.ToDecimal(SUMA.Text.Trim().Replace(".", ","));
            if (cDruh == "VYBER")
                err = Functions.NetEFA.oFP.BeginFiscalReceipt(Elcom.FiscalPrinterComm.FiscalReceiptType.Cashout,
                    Elcom.FiscalPrinterComm.FiscalReceiptSettings.VATAnalysis);
            else
                err = Functions.NetEFA.oFP.BeginFiscalReceipt(Elcom.FiscalPrinterComm.FiscalReceiptType.Cashin,
                    Elcom.FiscalPrinterComm.FiscalReceiptSettings.VATAnalysis);
            // An error opening the receipt skips printing entirely, while after a PrintRecCash
            // error EndFiscalReceipt still runs.
            if (err != 0)
                Functions.NetEfoxMessageBox(err.ToString(), "CashIn/Out Open Receipt");
            else {
                err = Functions.NetEFA.oFP.PrintRecCash(tvklad, 1);
                if (err != 0)
                    Functions.NetEfoxMessageBox(err, "printRecCash " + tvklad);
                err = Functions.NetEFA.oFP.EndFiscalReceipt(true);
                if (err != 0)
                    Functions.NetEfoxMessageBox(err, "End CashIN/Out");
            }
        }

        private void Save2MDU() {
        }

        /// <summary>
        /// The month is zero-padded, so month 3 yields MDUREC + year + "03" + ".MDU" for REC, and
        /// MDUITEMS likewise for ITEMS. Any other xTyp leaves mfile empty, and the path becomes the
        /// base directory itself.
        /// </summary>
        private void Write2MDU(string xTyp, string xStm) {
            string cfile;
            string mfile = "";
            string cYY = DateTime.Today.Year.ToString().Trim();
            string cMM = DateTime.Today.Month.ToString().Trim();
            if (cMM.Length == 1)
                cMM = "0" + cMM;

            if (xTyp == "REC")
                mfile = "MDUREC" + cYY + cMM + ".MDU";
            if (xTyp == "ITEMS")
                mfile = "MDUITEMS" + cYY + cMM + ".MDU";
            cfile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mfile);
            System.IO.File.AppendAllText(cfile, xStm);
        }
    }
}
