using System;
using System.Windows;
using System.Windows.Controls;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for EfoxSetDL.xaml
    /// </summary>
    public partial class EFoxSetDL : Window
    {
        protected int nHan;
        protected int nErr;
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

            Functions.NetEFA.oFP.GetTextLogo(TextLogoType.LogoTypeUpper, out oText);

           int i = 1;
            R1.Text = oText[i-1]; 
            R2.Text = oText[i+1-1];
            R3.Text = oText[i+2-1];
            R4.Text = oText[i+3-1];
            R5.Text = oText[i+4-1];
            R6.Text = oText[i+5-1];
            R7.Text = oText[i+6-1];
            R8.Text= oText[i+7-1];
            R9.Text = oText[i+8-1];
        }

        private void GETDL()
        {
            string[] oText;

            Functions.NetEFA.oFP.GetTextLogo(TextLogoType.LogoTypeBottom, out oText);
           int i = 1;
            R1.Text = oText[i - 1];
            R2.Text = oText[i + 1 - 1];
            R3.Text = oText[i + 2 - 1];
            R4.Text = oText[i + 3 - 1];
            R5.Text = oText[i + 4 - 1];
            R6.Text = oText[i + 5 - 1];
            R7.Text = oText[i + 6 - 1];
            R8.Text = oText[i + 7 - 1];
            R9.Text = oText[i + 8 - 1];
        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            string cLogo="";
            cLogo = cLogo + R1.Text.Trim() + ";" +
                     R2.Text.Trim() + ";" +
                     R3.Text.Trim() + ";" +
                     R4.Text.Trim() + ";" +
                     R5.Text.Trim() + ";" +
                     R6.Text.Trim() + ";" +
                     R7.Text.Trim() + ";" +
                     R8.Text.Trim() + ";" +
                     R9.Text.Trim();

            string[] aLogo = cLogo.Split(Convert.ToChar(";")); 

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
            this.Close();

        }
    }
}
