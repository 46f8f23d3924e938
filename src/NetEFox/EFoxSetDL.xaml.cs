/*
 * A window for reading and editing the fiscal printer's upper or lower text logo, nine lines shown
 * in R1–R9. The constructor argument picks which logo: "H" for upper, "D" for lower. On load the
 * current lines are fetched from the printer through Functions.NetEFA.oFP. Any other value closes
 * the window at once. OK trims the nine boxes, sends them back as an array and reports a nonzero
 * result code through NetEfoxMessageBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for EFoxSetDL.xaml
    /// </summary>
    public partial class EFoxSetDL : Window
    {
        /// <summary>
        /// Result code of the last SetTextLogo call; any nonzero value is reported as an error.
        /// </summary>
        protected int nErr;
        /// <summary>
        /// Logo selector passed to the constructor, used both for the title and for choosing the
        /// read and write calls.
        /// </summary>
        protected string cHD;

        public EFoxSetDL(string xHD)
        {
            InitializeComponent();
            cHD = xHD;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (cHD == "H")
            {
                this.Title = "Horné LOGO...";
            }
            else
            {
                this.Title = "Dolné LOGO ...";

            }
            // Values other than "H" and "D" close the window without reading anything from the
            // printer.
            switch (cHD)
            {
                case "H": GETHL(); break;
                case "D": GETDL(); break;
                default:  this.Close(); break;
            }
        }

        private void GETHL()
        {
            string[] oText;

            // Elements 0–8 are read, so the returned array must hold at least nine strings.
            Functions.NetEFA.oFP.GetTextLogo(TextLogoType.LogoTypeUpper, out oText);

            R1.Text = oText[0];
            R2.Text = oText[1];
            R3.Text = oText[2];
            R4.Text = oText[3];
            R5.Text = oText[4];
            R6.Text = oText[5];
            R7.Text = oText[6];
            R8.Text = oText[7];
            R9.Text = oText[8];
        }

        private void GETDL()
        {
            string[] oText;

            Functions.NetEFA.oFP.GetTextLogo(TextLogoType.LogoTypeBottom, out oText);
            R1.Text = oText[0];
            R2.Text = oText[1];
            R3.Text = oText[2];
            R4.Text = oText[3];
            R5.Text = oText[4];
            R6.Text = oText[5];
            R7.Text = oText[6];
            R8.Text = oText[7];
            R9.Text = oText[8];
        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            // The lines are joined with ";" and split again. A semicolon typed inside a line
            // therefore splits it: R1 = "A;B" gives aLogo ten elements instead of nine.
            string cLogo = R1.Text.Trim() + ";" +
                     R2.Text.Trim() + ";" +
                     R3.Text.Trim() + ";" +
                     R4.Text.Trim() + ";" +
                     R5.Text.Trim() + ";" +
                     R6.Text.Trim() + ";" +
                     R7.Text.Trim() + ";" +
                     R8.Text.Trim() + ";" +
                     R9.Text.Trim();

            string[] aLogo = cLogo.Split(';');

            switch (cHD)
            {
                case "H":
                    nErr = Functions.NetEFA.oFP.SetTextLogo(TextLogoType.LogoTypeUpper, aLogo);
                     if (nErr != 0) Functions.NetEfoxMessageBox(nErr, "Horne logo");
                break;
                case "D":
                     nErr = Functions.NetEFA.oFP.SetTextLogo(TextLogoType.LogoTypeBottom, aLogo);
                     if (nErr != 0) Functions.NetEfoxMessageBox(nErr, "Dolne logo");
                break;
            }
            // The window closes whether or not the write succeeded; an error is only shown in the
            // message box.
            this.Close();

        }
    }
}
