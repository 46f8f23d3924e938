/*
 * A sale window that keeps the pending receipt items in the DataTable oRec. The table is mirrored
 * to EFoxSR.XML in the current directory, so the list survives reopening. Adding, deleting or
 * resetting items writes or removes that file and then calls NacitajB1, which rebuilds oRec from
 * the file and rebinds grid B1 and the total. Sale prints the items through PrintReceipt and
 * stores the outcome in Functions.gEKInfo and gSaleOK. Refund sends the grid's items to
 * PrintRefund together with the entered receipt number or UID.
 */
using Elcom.FiscalPrinterComm;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.IO;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for EfoxSaleWin.xaml
    /// </summary>
    public partial class EfoxSaleWin : Window
    {
        /// <summary>
        /// Item list with six columns; SPOLU holds MNOZ × PREDAJ, computed when a row is added.
        /// </summary>
        protected DataTable oRec;

        public EfoxSaleWin()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            NacitajB1();
            RBHT.IsChecked = true;
        }

        private void InitoRec()
        {
            // Creating a new table discards every row held in memory; only the XML file keeps
            // them.
            oRec = new DataTable("ITEMS");
            oRec.Columns.Add(new DataColumn("NAZOV", typeof(string)));
            oRec.Columns.Add(new DataColumn("PREDAJ", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("MNOZ", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("DAKO", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("MJ", typeof(string)));
            oRec.Columns.Add(new DataColumn("SPOLU", typeof(decimal)));
        }

        private void PBRE_Click(object sender, RoutedEventArgs e)
        {
            // Reset deletes the file, so the reload that follows shows an empty list.
            if (File.Exists(Directory.GetCurrentDirectory()+"\\EFoxSR.XML"))
            {
                File.Delete(Directory.GetCurrentDirectory()+"\\EFoxSR.XML");
            }
            InitoRec();
            NacitajB1();
        }

        private void NacitajB1()
        {
            // Rebuilt from scratch each time, so the grid always shows exactly what the file
            // holds.
            InitoRec();
            if (File.Exists(Directory.GetCurrentDirectory() + "\\EFoxSR.XML"))
            {
                oRec.ReadXml(Directory.GetCurrentDirectory() + "\\EFoxSR.XML");
            }
            B1.ItemsSource = oRec.DefaultView;
            // Columns are addressed by position, so these headers fit NAZOV, PREDAJ, MNOZ, DAKO
            // and MJ only while the grid follows oRec's column order; SPOLU keeps its default
            // header.
            B1.Columns[0].Header = " Nazov"; B1.Columns[0].Width = 200;
            B1.Columns[1].Header = " Cena"; B1.Columns[1].Width = 80;
            B1.Columns[2].Header = " Množ."; B1.Columns[2].Width = 80;
            B1.Columns[3].Header = " DPH"; B1.Columns[3].Width = 60;
            B1.Columns[4].Header = " MJ"; B1.Columns[4].Width = 60;

            // With no rows, SUM returns DBNull, which Convert.ToDecimal cannot convert, so the
            // empty case writes "0.00" directly. Example: items 3 × 1.50 and 1 × 2.00 sum to 6.50.
            if (B1.Items.Count > 0)
            {
                decimal celkom = Convert.ToDecimal(oRec.Compute("SUM(SPOLU)", string.Empty));
                SUMA.Text = celkom.ToString("F2");
            }
            else
            {
                SUMA.Text = "0.00";
            }
            Functions.DoEvents();
        }

        private void PBAD_Click(object sender, RoutedEventArgs e)
        {
            EFoxSaleWinAD oAD = new EFoxSaleWinAD();
            oAD.ShowDialog();
            // Rows are added only when the dialog was confirmed with OK.
            if (oAD.lOK=="A")
            {
                DataRow oRow = oRec.NewRow();
                oRow["NAZOV"] = oAD.NAZOV.Text.Trim();
                // Uses the same dot-to-comma conversion the dialog validated, so these conversions
                // parse what passed its check.
                oRow["PREDAJ"] = Convert.ToDecimal(oAD.PREDAJ.Text.Replace(".", ","));
                oRow["MNOZ"] = Convert.ToDecimal(oAD.MNOZ.Text.Replace(".", ","));
                oRow["DAKO"] = Convert.ToDecimal(oAD.DAKO.Text.Replace(".", ","));
                oRow["MJ"]=oAD.MJ.Text.Trim();
                // Line total without VAT: quantity 3 at price 1.50 gives 4.50.
                oRow["SPOLU"] = Convert.ToDecimal(oRow["MNOZ"]) * Convert.ToDecimal(oRow["PREDAJ"]);

                oRec.Rows.Add(oRow);
                // The file is written before reloading because NacitajB1 reads the list back from
                // it.
                oRec.WriteXml(Directory.GetCurrentDirectory()+"\\EFoxSR.XML");
                
                NacitajB1();
                Functions.DoEvents();
            }

        }

        private void PBDE_Click(object sender, RoutedEventArgs e)
        {
            // NAZOV PREDAJ MNOZ DAKO
            string cNAZOV = Functions.BXSW(this.B1, "NAZOV"); 
            // An empty name is taken to mean no row is selected, and nothing changes.
            if (cNAZOV == string.Empty) return;
            decimal nPREDAJ = Convert.ToDecimal(Functions.BXSW(this.B1, "PREDAJ").Replace(".", ","));
            decimal nMNOZ = Convert.ToDecimal(Functions.BXSW(this.B1, "MNOZ").Replace(".", ","));
            decimal nDAKO =Convert.ToDecimal(Functions.BXSW(this.B1, "DAKO").Replace(".", ",")); 
            bool lZAUHLI = false;
            // A row matches on name, price, quantity and VAT together; MJ and SPOLU are not
            // compared.
            for (int i = 0; i <= oRec.Rows.Count - 1; i++)
            {
                DataRow oRow= oRec.Rows[i];
                if ((oRow["NAZOV"].ToString().Trim() == cNAZOV) && (Convert.ToDecimal(oRow["PREDAJ"]) == nPREDAJ) && (Convert.ToDecimal(oRow["MNOZ"]) == nMNOZ) && (Convert.ToDecimal(oRow["DAKO"]) == nDAKO))
                {
                    oRow.Delete();
                    lZAUHLI = true;
                }
            }
            // Commits the deletions before the table is written and reloaded.
            oRec.AcceptChanges();
            if (lZAUHLI)
            {
                oRec.WriteXml(Directory.GetCurrentDirectory()+"\\EFoxSR.XML");
                NacitajB1();
                Functions.DoEvents();
            }
        }

        private void PBSA_Click(object sender, RoutedEventArgs e)
        {
            string xTyp = "H";
            // "H" is sent unless RBKA is checked, in which case it is "K".
            if (RBKA.IsChecked == true) xTyp = "K";

            // PrintReceipt gets a copy, so changes it makes to its table do not reach oRec.
            PrintReceipt oPR = new PrintReceipt(Functions.NetEFA.oFP, oRec.Copy(), xTyp);
            oPR.PritReceipt();
            Functions.gEKInfo = oPR.LastRecInfo;

            // Only REGSTATUS 1 counts as a successful sale; any other value clears gSaleOK.
            if (Functions.gEKInfo.REGSTATUS == 1) 
                Functions.gSaleOK = true;
            else
                Functions.gSaleOK = false;

            if (Functions.gSaleOK) Save2MDU(oRec, xTyp);
        }

        private void PBST_Click(object sender, RoutedEventArgs e)
        {
            string xUID = OLDUID.Text.Trim();

            // A refund needs at least one item in the grid and a receipt number or UID.
            if (B1.Items.Count == 0) return;
            if (xUID == string.Empty)
            {
                MessageBox.Show("Je potrebné zadať číslo alebo UID bločku, ktorého sa bude stornovať.");
                return;
            }

            DataTable oRec2;
            // The grid's current view is copied into a separate table for the refund.
            oRec2 = ((DataView)B1.ItemsSource).ToTable();

            PrintRefund oPR = new PrintRefund(Functions.NetEFA.oFP, oRec2, xUID);
            oPR.PritRefund();
        }

        private void Save2MDU(DataTable oItems, string cPay)
        {
        }

        private void Write2MDU(string xTyp, string xStm)
        {
        }

        private void PBMDU_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Táto funkcia je momentalne nedostupná.");
        }


    }
}
