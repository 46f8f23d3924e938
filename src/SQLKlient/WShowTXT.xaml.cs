/*
 * Shows the contents of a text file, whose path is given to the constructor, in a window with a
 * print button. Printing copies the file to a printer, either through a port name or through
 * RawPrinterHelper.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SQLKlient
{
    /// <summary>
    /// Interaction logic for WShowTXT.xaml
    /// </summary>
   
    public partial class WShowTXT : Window
    {
		protected string cFileName;
        public WShowTXT(string xFilePath )
        {
             InitializeComponent();
		  // The path is only stored here and read when the window loads.
		  cFileName = xFilePath;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A missing file leaves the text box empty. The file is decoded with the system
            // default encoding.
            if (File.Exists(cFileName)) RE.Text = File.ReadAllText(cFileName, System.Text.Encoding.Default);
            string PrinterName = "";
            // The print button is disabled whenever no printer name is set.
            if (PrinterName == string.Empty)
                PBTL.IsEnabled = false;
        }

        private void PBTL_Click(object sender, RoutedEventArgs e)
        {
            string PrinterName = "";

            // A name beginning with LPT or COM is treated as a device. The fixed control and text
            // files are copied to it one after another, in this order.
            if (PrinterName.Substring(0, 3).ToUpper() == "LPT" || PrinterName.Substring(0, 3).ToUpper() == "COM")
            {
				File.Copy(Functions.gWD + "NORMAL.TXT", PrinterName);
				File.Copy(Functions.gWD + "Latin2.TXT", PrinterName);
				File.Copy(Functions.gWD + "BOLDON.TXT", PrinterName);
				File.Copy(Functions.gWD + "DENNAUZ.TXT", PrinterName);
				File.Copy(Functions.gWD + "STRIH.TXT", PrinterName);
            }
            else
            {
				// Any other name goes to RawPrinterHelper: first the shown file, then STRIH.TXT
				// from the current directory.
				RawPrinterHelper.SendFileToPrinter(PrinterName, cFileName);
				RawPrinterHelper.SendFileToPrinter(PrinterName, Directory.GetCurrentDirectory() + "\\STRIH.TXT");
			};
			

        }

    }
}
