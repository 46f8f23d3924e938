/*
 * Holds one fiscal printer connection and reads the printer's current state. CheckFPState connects
 * on first use by calling ConnectFP, which reads the connection type and parameters from
 * SETUPEFOX.INI in the working directory and opens a USB, RS232 or TCP link. The printer object
 * and the FPConnect flag set there are reused by later calls and by callers through the public
 * fields.
 */
using System;

using System.IO;
using System.IO.Ports;
using System.Data;

using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace NetEFox22
    {
    public class NetEFox
        {
        public Elcom.FiscalPrinterComm.FiscalPrinter oFP = null;

        public Boolean FPConnect = false;
        public String FPState;

        public NetEFox()
            {
            }

        /// <summary>
        /// The guard lets a call through when no printer object exists yet, so it can connect, or
        /// when an earlier connect succeeded. A printer object left from a failed connect falls to
        /// the not-connected message. A nonzero return from the state query is shown and leaves
        /// FPState unchanged. States 1 to 4 map to names, and any other value becomes UNKNOW.
        /// </summary>
        public void CheckFPState()
            {

            if (oFP == null || FPConnect)
                {
                if (oFP == null)
                    {
                    FPConnect = false;
                    ConnectFP();
                    }
                if (FPConnect)
                    {

                    int StateInt = 0;
                    Int32 Err0 = 0;
                    Err0 = oFP.GetProperty(Elcom.FiscalPrinterComm.EFoxProperty.FpState, out StateInt);
                    if (Err0 != 0)
                        {
                        Functions.NetEfoxMessageBox(Err0, "Check FP State..");
                        return;
                        }

                    switch (StateInt.ToString())
                        {
                        case "1": FPState = "MONITOR"; break;
                        case "2": FPState = "FISCAL_RECEIPT"; break;
                        case "3": FPState = "FISCAL_RECEIPT_TOTAL"; break;
                        case "4": FPState = "FISCAL_RECEIPT_ENDING"; break;
                        default: FPState = "UNKNOW"; break;
                        }
                    }
                }
            else
                {
                Functions.NetEfoxMessageBox("FP nepripojeny.", "");
                }
            }


        private void ConnectFP()
            {
            // The file is checked before NetEFoxIniFile is built, because its constructor would
            // create an empty file.
            if (!File.Exists(Directory.GetCurrentDirectory() + "\\SETUPEFOX.INI"))
                {
                Functions.NetEfoxMessageBox("Nie sú nastavene parametre pripojenia.", "");
                this.FPConnect = false;
                return;
                }

            NetEFoxIniFile oIni = new NetEFoxIniFile(Directory.GetCurrentDirectory() + "\\SETUPEFOX.INI");

            String cPripojenie = oIni.GetString("EFOX", "PRIPOJENIE", "").Trim();
            // The stored port number gets a COM prefix for both USB and COM. A missing EPORT
            // becomes COM1, and that default is written into the file.
            String cPort = "COM" + oIni.GetString("EFOX", "EPORT", "1").Trim();


            Boolean lOk = false;
            int ErrCode = 0;
            String ErrMess1 = "";
            String ErrMess2 = "";

            try
                {

                // A connection type other than USB, COM or NET matches no case, so lOk stays false
                // and the error message below reports code 0.
                switch (cPripojenie.ToUpper())
                    {
                    case "USB":
                        lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectUsb(cPort, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                        break;
                    case "COM":
                        int baudrate = Convert.ToInt32(oIni.GetString("EFOX", "BAUDRATE", "115200"));
                        byte linkadr = Convert.ToByte(oIni.GetString("EFOX", "LINKADR", "2"));
                        lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectRS232(cPort, baudrate, linkadr, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                        break;
                    case "NET":
                        String IPADR = oIni.GetString("EFOX", "IPADRESA", "192.168.0.100:49999");
                        lOk = Elcom.FiscalPrinterComm.FiscalPrinter.TryConnectTcp(IPADR, out oFP, out ErrCode, out ErrMess1, out ErrMess2);
                        break;
                    }
                }

            catch (Exception oErr)
                {
                Functions.NetEfoxMessageBox(oErr.ToString(), "Connection ERROR");
                this.FPConnect = false;
                }

            // Every exception path leaves lOk false, so the error-code message is shown after the
            // exception text as well.
            this.FPConnect = lOk;

            if (!lOk)
                {
                Functions.NetEfoxMessageBox("Error code :" + ErrCode.ToString() + "  LibErrorMess.:" + ErrMess1 + " System Error:" + ErrMess2, "Connection Error...");
                }
            }



        private Boolean PrintRec(DataTable oDT, String xPay)
            {
            Boolean lOk = false;


            return lOk;
            }

        }
    }
