/*
 * Sets the fiscal printer's clock from a date picker and an HH:mm:ss box, prefilled with the PC's
 * current date and time. OK first sends the entered date and time to the printer. It then reads
 * back the printer's hour, derives a corrected hour from the difference, and sends the date and
 * time again, moving back one day when the correction requires it. Finally it calls DisplayTextAt
 * with empty text and closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Elcom.FiscalPrinterComm;
using System.Globalization;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for EFoxSetDate.xaml
    /// </summary>
    public partial class EFoxSetDate : Window
    {
        public EFoxSetDate()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string cTime;

            // Formatted with invariant culture so the box always shows exactly eight characters,
            // matching the format checked on OK.
            cTime=System.DateTime.Now.ToString("HH:mm:ss",System.Globalization.DateTimeFormatInfo.InvariantInfo);
            D1.SelectedDate=DateTime.Today;
            T1.Text=cTime.Substring(0,8);

        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            int nErr;
            DateTime dTime;
            // Both a picked date and a time matching HH:mm:ss exactly are required before anything
            // is sent to the printer.
            if (D1.SelectedDate == null || !DateTime.TryParseExact(T1.Text.Trim(), "HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dTime))
            {
                Functions.NetEfoxMessageBox("Zadajte dátum a čas v tvare HH:mm:ss.", "Set date..");
                return;
            }
            DateTime odat = (DateTime)D1.SelectedDate;
            string cTime = T1.Text.Trim();
            DateTime dFinDate;
            DateTime? dReadDate;
            short nR = 0;
            // The fixed offsets 0, 3 and 6 are valid because TryParseExact has already confirmed
            // the HH:mm:ss layout.
            int nHourPC=Convert.ToInt16(cTime.Substring(0,2)); 
            int nHourR=0;
            short nMinut = Convert.ToInt16(cTime.Substring(3,2));
            short nSeku = Convert.ToInt16(cTime.Substring(6,2));
            nR=(short) odat.Day;

            dFinDate=new DateTime(odat.Year,odat.Month,odat.Day,nHourPC,nMinut,nSeku);

            nErr = Functions.NetEFA.oFP.SetCurrentDate(dFinDate);

            Functions.NetEFA.oFP.GetDate(EFoxDate.EFoxDateFiscalPrinter, out dReadDate);

            int nHourTP = dReadDate.Value.Hour;

            if (nHourPC<=nHourTP) 
            {
                if (nHourPC >= (nHourTP - nHourPC))
                {
                    nHourR = nHourPC - (nHourTP - nHourPC);
                }
                else
                {
                   // Wraps below midnight: sent 1, read 3 gives 24 + 1 − 2 = 23.
                   nHourR = 24 + nHourPC - (nHourTP - nHourPC);
                   if (nHourR < (nHourTP - nHourPC)) nR--;
                }
            }
            else
            {
                nHourR = nHourPC - (nHourTP + 24- nHourPC);
                if (nHourR < 0) nHourR = nHourPC + (nHourPC - nHourTP);
            }

            dFinDate=new DateTime(odat.Year,odat.Month,odat.Day,nHourR,nMinut,nSeku).AddDays(nR-odat.Day);

            nErr = Functions.NetEFA.oFP.SetCurrentDate(dFinDate);

            // nErr here is the code from the second SetCurrentDate; the first call's code has
            // already been overwritten.
            if (nErr!=0) Functions.NetEfoxMessageBox(nErr,"Set date..");
            Functions.NetEFA.oFP.DisplayTextAt(0,0,"");
            this.Close();
        }
    }
}
