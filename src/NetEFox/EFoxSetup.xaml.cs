/*
 * Lets the user choose how the fiscal printer is reached (USB, serial COM or network), test that
 * link and store the choice in SETUPEFOX.INI in the working directory through NetEFoxIniFile. On
 * load, the stored connection type sets the radio buttons and which inputs are enabled. The port
 * list is filled from the system, and the saved port, baud rate, link address and IP text are
 * restored. The radio handlers and the refresh button share NastavP, which first disables every
 * input and then enables only those the chosen type needs. The test button connects with the
 * values on screen, not the stored ones, and OK writes them back and closes.
 */
namespace NetEFox22
{
    using Microsoft.Win32;
    using System;
    using System.Data;
    using System.IO;
    using System.IO.Ports;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for EFoxSetup.xaml
    /// </summary>
    public partial class EFoxSetup : Window
    {
        public EFoxSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading a missing key through GetString also writes its default into the file, so the
        /// first load fills SETUPEFOX.INI with defaults. A PRIPOJENIE value other than USB, COM or
        /// NET leaves every radio unchecked and the inputs as they were.
        /// </summary>
        private void Window_loaded(object sender, RoutedEventArgs e)
        {
            NetEFoxIniFile oIni = new NetEFoxIniFile(System.IO.Directory.GetCurrentDirectory() + "\\SETUPEFOX.INI");
            String cPripojenie = oIni.GetString("EFOX", "PRIPOJENIE", "").Trim();

            switch (cPripojenie.ToUpper())
            {
                case "USB":
                    RBUSB.IsChecked = true;
                    CBPORT.IsEnabled = true;
                    VPORT.Content = "USB";
                    break;
                case "COM":
                    RBCOM.IsChecked = true;
                    CBPORT.IsEnabled = true;
                    BAUDR.IsEnabled = true;
                    LINKA.IsEnabled = true;
                    VPORT.Content = "COM";
                    break;
                case "NET":
                    RBNET.IsChecked = true;
                    IPA.IsEnabled = true;
                    VPORT.Content = "NET";
                    break;
            }

            // The port list must be filled before the saved port is looked up. The file stores
            // only the number after COM, so a stored 3 selects COM3 when that port exists;
            // otherwise the last port chosen by GetComPort stays selected.
            GetComPort();
            String cSavedPort = "COM" + oIni.GetString("EFOX", "EPORT", "").Trim();
            if (CBPORT.Items.Contains(cSavedPort)) CBPORT.SelectedItem = cSavedPort;

            // Stored text that does not parse as a number falls back to 115200 or 2 instead of
            // being shown as it is.
            BAUDR.Text = Int32.TryParse(oIni.GetString("EFOX", "BAUDRATE", "115200"), out Int32 nBaud) ? nBaud.ToString() : "115200";
            LINKA.Text = Int16.TryParse(oIni.GetString("EFOX", "LINKADR", "2"), out Int16 nLink) ? nLink.ToString() : "2";
            IPA.Text = oIni.GetString("EFOX", "IPADRESA", "192.168.0.100:49999");
        }

        private void GetComPort()
        {
            // Items are appended, not replaced, so a caller that reloads the list must clear it
            // first. With no ports the index becomes -1, which leaves nothing selected.
            String[] arrCom = System.IO.Ports.SerialPort.GetPortNames();

            foreach (String iCom in arrCom)
            {
                CBPORT.Items.Add(iCom);
            }

            CBPORT.SelectedIndex = arrCom.Length - 1;
        }

        private void RBUSB_Click(object sender, RoutedEventArgs e)
        {
            NastavP("USB");
        }

        private void RBCOM_Click(object sender, RoutedEventArgs e)
        {
            NastavP("COM");
        }

        private void RBNET_Click(object sender, RoutedEventArgs e)
        {
            NastavP("NET");
        }

        /// <summary>
        /// Called with an empty string, it only disables every input, which is how the refresh
        /// button resets the form before reloading.
        /// </summary>
        private void NastavP(String cPort)
        {
            VPORT.Content = cPort;
            CBPORT.IsEnabled = false;
            BAUDR.IsEnabled = false;
            LINKA.IsEnabled = false;
            IPA.IsEnabled = false;
            switch (cPort.ToUpper())
            {
                case "USB":
                    CBPORT.IsEnabled = true;
                    break;
                case "COM":
                    CBPORT.IsEnabled = true;
                    BAUDR.IsEnabled = true;
                    LINKA.IsEnabled = true;
                    break;
                case "NET":
                    IPA.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Connects with the on-screen values through the same three library calls as
        /// NetEFox.ConnectFP and reports the result. Whenever a printer object came back, it sends
        /// a diagnostics command and closes the link. Text in the baud rate or link address boxes
        /// that Convert cannot turn into a number throws and ends in the catch message.
        /// </summary>
        private void PBTE_Click(object sender, RoutedEventArgs e)
        {
            Boolean lOk = false;
            int ErrCode = 0;
            String ErrMess1 = "";
            String ErrMess2 = "";

            int baudrate = 0;
            byte linkadr;

            Elcom.FiscalPrinterComm.FiscalPrinter oFP = null;

            try
            {
                if (RBNET.IsChecked == true)
                {
                    String IPADR = IPA.Text.Trim();
                    lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectTcp(IPADR, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                }
                else
                {
                    // An empty port choice returns without any message.
                    String cPort = CBPORT.SelectedItem.ToString();
                    if (String.IsNullOrEmpty(cPort))
                    {
                        return;
                    }

                    if (RBUSB.IsChecked == true)
                    {
                        lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectUsb(cPort, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                    }
                    else
                    {
                        baudrate = Convert.ToInt32(BAUDR.Text);
                        linkadr = Convert.ToByte(LINKA.Text);

                        lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectRS232(cPort, baudrate, linkadr, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                    }
                }

                if (!lOk)
                {
                    Functions.NetEfoxMessageBox("Error code :" + ErrCode.ToString() + "  LibErrorMess.:" + ErrMess1 + " System Error:" + ErrMess2, "Connection ERROR");
                }
                else
                {
                    Functions.NetEfoxMessageBox("Pripojenie OK", "");
                }
            }
            catch (Exception oErr)
            {
                Functions.NetEfoxMessageBox(oErr.Message, "");
            }

            if (oFP != null)
            {
                oFP.SendSimpleCommand(Elcom.FiscalPrinterComm.SimpleCommand.Diagnostics);

                oFP.CloseConnection();
                oFP = null;
            }
        }

        private void PBRN_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps GetComPort from appending a second copy of every port.
            CBPORT.Items.Clear();
            NastavP("");
            Window_loaded(sender, e);
        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            SaveValues(true);
        }

        private void SaveValues(Boolean lClose)
        {
            // The first three characters are cut off, so COM3 is stored as 3, matching the COM
            // prefix Window_loaded adds back. Text of three characters or fewer stores an empty
            // number.
            String cPort = CBPORT.Text.Trim();
            String eport = cPort.Length > 3 ? cPort.Substring(3) : "";

            NetEFoxIniFile oIni = new NetEFoxIniFile(System.IO.Directory.GetCurrentDirectory() + "\\SETUPEFOX.INI");

            oIni.WriteString("EFOX", "EPORT", eport);
            oIni.WriteString("EFOX", "PRINTERTYPE", "T");
            // Only the checked type is written; if no radio is checked, the previous PRIPOJENIE
            // value stays in the file.
            if (RBUSB.IsChecked == true)
            {
                oIni.WriteString("EFOX", "PRIPOJENIE", "USB");
            }
            if (RBCOM.IsChecked == true)
            {
                oIni.WriteString("EFOX", "PRIPOJENIE", "COM");
            }
            if (RBNET.IsChecked == true)
            {
                oIni.WriteString("EFOX", "PRIPOJENIE", "NET");
            }
            oIni.WriteString("EFOX", "BAUDRATE", BAUDR.Text.Trim());
            oIni.WriteString("EFOX", "LINKADR", LINKA.Text.Trim());
            oIni.WriteString("EFOX", "IPADRESA", IPA.Text.Trim());
            if (lClose) this.Close();
        }

        private void PBRC_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
