/*
 * A WPF main window works as a control panel for a fiscal printer. On load it checks that the
 * communication DLL is in the current directory, creates the shared Functions.NetEFA object, asks
 * for the printer state and shows it in an indicator. Most button handlers first check
 * Functions.NetEFA.FPConnect, then open a modal dialog or send a simple command through
 * NetEFA.oFP. Functions.NetEFA is static shared state read by most handlers, so Window_Loaded must
 * run before them, and the exit button closes the connection and clears that state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Elcom;
using Elcom.FiscalPrinterComm;
using NetEFox22;


namespace MivoTec
{
    /// <summary>
    /// Interaction logic for WPFWindow1.xaml
    /// </summary>
    public partial class WPFWindow1 : Window
    {
        public WPFWindow1()
        {
            InitializeComponent();
        }
        #region BUTTON_PROCEDURY

        // LOADING..
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The path is built from the process working directory, which can differ from the
            // folder holding the executable.
            string thisfile = System.IO.Directory.GetCurrentDirectory() + "\\eKasaEFoxCommFW4.dll";
            if (!System.IO.File.Exists(thisfile))
            {
                 MessageBox.Show("Nebol najdeny subor eKasaEFoxCommFW4.DLL");
                 // Close is followed by return, so NetEFA is never created when the DLL is
                 // missing.
                 Close();
                 return;
            }
            // This instance is stored on the static Functions class, where the handlers below and
            // other windows read it.
            Functions.NetEFA = new NetEFox();
            // The lines that follow read FPConnect and FPState after this call.
            Functions.NetEFA.CheckFPState();
            // Only a connected printer turns the indicator green; otherwise the default look and
            // label stay.
            if (Functions.NetEFA.FPConnect == true)
            {
                FPON.Background = System.Windows.Media.Brushes.SpringGreen;
                STATE.Content = " FP pripojeny.   Stav:  " + Functions.NetEFA.FPState;
            }
            // PBLO and PBLOG are both disabled and hidden at startup, so their click handlers
            // cannot be reached from the UI.
            PBLO.IsEnabled = false;
            PBLO.Visibility = System.Windows.Visibility.Hidden;
            PBLOG.IsEnabled = false;
            PBLOG.Visibility = System.Windows.Visibility.Hidden;
        }
        // Pokladnicne operacie
        // ========================
        // 1/ VKLAD
        private void PBCI_Click(object sender, RoutedEventArgs e)
        {
            // Like most handlers here, nothing happens when the printer is not connected, and no
            // message is shown.
            if (Functions.NetEFA.FPConnect == true)
            {
                // The same dialog class handles deposits and withdrawals: an empty argument is
                // passed here, while PBAJ_Click passes "VYBER".
                EFoxCashIn wwnd = new EFoxCashIn("");
                wwnd.ShowDialog();
            }
        }
        // 2/ VYPLATA
        private void PBAJ_Click(object sender, RoutedEventArgs e)
        {
            EFoxCashIn wwnd = new EFoxCashIn("VYBER");
            wwnd.ShowDialog();

        }
        // 3/ UHRADA FA
        private void PBUF_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                UhradaFa wwnd = new UhradaFa();
                wwnd.ShowDialog();
            }
        }
        // 4/ KON
        private void PBKO_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                Functions.NetEFA.oFP.SendSimpleCommand(Elcom.FiscalPrinterComm.SimpleCommand.Beep);
            }
        }
        // 5/ X
        private void PBXU_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                Functions.NetEFA.oFP.SendSimpleCommand(Elcom.FiscalPrinterComm.SimpleCommand.ReportX);
            }
        }
        // 6/  DENNA UZAVIERKA
        private void PBFU_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                string Answer = Functions.NetEfoxTextBoxAN("Denna uzavierka..", "Skutocne chcete urobit DENNU UZAVIERKU ?");
                // Only the exact returned string "Ano" goes on to the closing report; any other
                // answer skips it.
                if ( Answer == "Ano")
                {
                    // Overwrites EFoxLastErr.log with "0" before the Z report is requested, so the
                    // file is reset even if the command then fails.
                    System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + "\\EFoxLastErr.log", "0");
                    Functions.NetEFA.oFP.SendSimpleCommand(Elcom.FiscalPrinterComm.SimpleCommand.ReportZ);
                }
            }
        }
        // 7/  UDAJE O FP
        private void PBIF_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                NetEfoxInfo wwnd = new NetEfoxInfo();
                wwnd.ShowDialog();
            }
        }
        // 9/  Coldstart
        private void PBRE_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                Functions.NetEFA.oFP.SendSimpleCommand(Elcom.FiscalPrinterComm.SimpleCommand.Reset);
            }
        }
        // 10 / NASTAVENIA
        private void PBSE_Click(object sender, RoutedEventArgs e)
        {
            // Opens without a connection check, so settings can be reached when no printer is
            // connected.
            EFoxSetup wwnd = new EFoxSetup();
            wwnd.ShowDialog();
        }
        // 11/ Konec
        private void PBEX_Click(object sender, RoutedEventArgs e)
        {
            // The connection is closed and the shared references cleared only when connected; the
            // window closes in either case.
            if (Functions.NetEFA.FPConnect == true)
            {
                Functions.NetEFA.oFP.CloseConnection();
                Functions.NetEFA.oFP = null;
                Functions.NetEFA = null;
            }
            this.Close();
        }

        private void PBDATUM_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                EFoxSetDate setdate = new EFoxSetDate();
                setdate.ShowDialog();
            }
        }

        private void PBDL_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                // The same dialog class is opened with "D" here and with "H" in PBHL_Click.
                EFoxSetDL setdlct = new EFoxSetDL("D");
                setdlct.ShowDialog();
            }
        }

        private void PBHL_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                EFoxSetDL setdlct = new EFoxSetDL("H");
                setdlct.ShowDialog();
            }
        }

        private void PBSU_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                EFoxServiceEventInfo indicationinfo;
                // Two separate requests fill two info objects through out parameters: one for
                // indication data and one for inspection data.
                Functions.NetEFA.oFP.GetInspectionRequest(InspectionRequestType.Indication, out indicationinfo);
                EFoxServiceEventInfo inspectioninfo;
                Functions.NetEFA.oFP.GetInspectionRequest(InspectionRequestType.Inspection, out inspectioninfo);
                // Each line keeps "Nezadane" when the printer gives no value, because both fields
                // are nullable.
                string Line1 = "Nezadane"; 
                string Line2= "Nezadane";
                if (inspectioninfo.ScheduledTime != null)
                {
                    // Formatted with the current culture's short date pattern.
                    Line1 = inspectioninfo.ScheduledTime.Value.ToShortDateString();
                }
                if (indicationinfo.BatteryRemainingDays != null)
                {
                    Line2 = indicationinfo.BatteryRemainingDays.ToString();
                }
                // Both results are shown in one message box, with one line per value.
                MessageBox.Show(" Servisna prehliadka: " + Line1 + System.Environment.NewLine + " Vymena baterie o  : " + Line2 + " dni.", "Servisne udalosti..");
            }
        }

        // OPERACIE

        private void PBLOG_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PBPU_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                PrintUnsend wwnd = new PrintUnsend();
                wwnd.ShowDialog();
            }
        }

        private void PBLO_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PBCR_Click(object sender, RoutedEventArgs e)
        {
            if (Functions.NetEFA.FPConnect == true)
            {
                // After the receipt is closed, the state is read again and the indicator and label
                // are refreshed to show the new state.
                Functions.NetEFoxCloseRec();
                Functions.NetEFA.FPState = Functions.NetEfoxGetFPState();
                FPON.Background = System.Windows.Media.Brushes.SpringGreen;
                STATE.Content = " FP pripojeny.   Stav:  " + Functions.NetEFA.FPState;
                Functions.DoEvents();
            }
        }

        private void DoSaleRef(object sender, RoutedEventArgs e)
        {
            // Opens the sale window without checking FPConnect.
            EfoxSaleWin wwnd = new EfoxSaleWin();
            wwnd.ShowDialog();
        }
        #endregion
    }


}
