/*
 * Stores settings as section, name and value rows in an XML file written from a DataTable with ID,
 * SEKCIA, NAZOV and OBSAH columns, not as INI text. Each GetString and WriteString call builds a
 * fresh table with CreateDt, reloads the whole file and looks up the row by uppercased section and
 * name. When it adds or changes a row, it writes the whole table back. The constructor creates the
 * file when it is absent, so reads after construction find a file to load.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Data;

namespace NetEFox22
    {
    public class NetEFoxIniFile
        {
        String cFileName;


        public NetEFoxIniFile(String FullFileName)
            {
            this.cFileName = FullFileName;
            GFInit();
            }

        /// <summary>
        /// ID is an auto-increment column starting at 1 and is read-only once a row is stored;
        /// section, name and value are plain strings.
        /// </summary>
        public DataTable CreateDt()
            {
            DataTable oDt = new DataTable("MyINI");
            DataColumn oCol = new DataColumn("ID", typeof(System.Int32));
            oCol.AutoIncrement = true;
            oCol.AutoIncrementSeed = 1;
            oCol.ReadOnly = true;
            oDt.Columns.Add(oCol);


            oCol = new DataColumn("SEKCIA", typeof(System.String));
            oDt.Columns.Add(oCol);
            oCol = new DataColumn("NAZOV", typeof(System.String));
            oDt.Columns.Add(oCol);
            oCol = new DataColumn("OBSAH", typeof(System.String));
            oDt.Columns.Add(oCol);
            return oDt;
            }

        public void GFInit()
            {
            if (!File.Exists(this.cFileName))
                {
                DataTable oDt = CreateDt();
                oDt.WriteXml(this.cFileName);
                }
            }

        public String GetString(String cSekcia, String cNazov, String cHodnota)
            {

            // Section and name are trimmed and uppercased on both read and write, so lookups
            // ignore case, while values keep their spacing and case.
            String cWSekcia = cSekcia.Trim().ToUpper();
            String cWNazov = cNazov.Trim().ToUpper();

            DataRow[] oRows;

            String cRet;
            DataRow oNewRow;
            DataTable oIni = CreateDt();
            oIni.Clear();
            oIni.ReadXml(cFileName);
            cRet = "";
            // Single quotes are doubled so that a name containing one still forms a valid filter
            // expression.
            oRows = oIni.Select("SEKCIA='" + cWSekcia.Replace("'", "''") + "' and NAZOV='" + cWNazov.Replace("'", "''") + "'");

            DataTable oDt = CreateDt();
            // The matches are copied into a scratch table only to be counted; its count equals the
            // number of matched rows.
            foreach (DataRow oRow1 in oRows)
                {
                oDt.Rows.Add(oRow1.ItemArray);
                }

            // A missing key is added with the supplied default and the file is saved. For example,
            // GetString("EFOX", "BAUDRATE", "115200") on a new file returns 115200 and stores it
            // for later reads. More than one match shows a message and returns an empty string.
            if (oDt.Rows.Count == 0)
                {
                oNewRow = oIni.NewRow();
                oNewRow["SEKCIA"] = cWSekcia;
                oNewRow["NAZOV"] = cWNazov;
                oNewRow["OBSAH"] = cHodnota;
                oIni.Rows.Add(oNewRow);
                cRet = cHodnota;
                oIni.WriteXml(cFileName);
                }
            else if (oDt.Rows.Count == 1)
                {
                // Column 3 is OBSAH, the value column.
                cRet = oRows[0][3].ToString();
                }
            else
                {
                System.Windows.MessageBox.Show("Chyba " + cWSekcia + " " + cWNazov + "," + cHodnota.Trim(), "GetString error..");
                cRet = "";
                }

            return cRet;
            }



        public void WriteString(String cSekcia, String cNazov, String cHodnota)
            {

            String cWSekcia = cSekcia.Trim().ToUpper();
            String cWNazov = cNazov.Trim().ToUpper();


            DataRow[] oRows;

            DataRow oRow;
            DataTable oIni = CreateDt();
            oIni.Clear();
            oIni.ReadXml(cFileName);
            oRows = oIni.Select("SEKCIA='" + cWSekcia.Replace("'", "''") + "' and NAZOV='" + cWNazov.Replace("'", "''") + "'");

            DataTable oDt = CreateDt();
            foreach (DataRow oRow1 in oRows)
                {
                oDt.Rows.Add(oRow1.ItemArray);
                }

            if (oDt.Rows.Count == 0)
                {
                oRow = oIni.NewRow();
                oRow["SEKCIA"] = cWSekcia;
                oRow["NAZOV"] = cWNazov;
                oRow["OBSAH"] = cHodnota;
                oIni.Rows.Add(oRow);
                GFSaveXML(oIni);
                }
            else if (oDt.Rows.Count == 1)
                {
                // SeekRowIndex compares exactly, which works because stored sections and names are
                // already uppercased.
                Int32 k = SeekRowIndex(oIni, cWSekcia, cWNazov);
                if (k >= 0)
                    {
                    oIni.Rows[k][3] = cHodnota;
                    oIni.AcceptChanges();
                    GFSaveXML(oIni);
                    }

                }
            else
                {
                System.Windows.MessageBox.Show("Chyba " + cWSekcia + " " + cWNazov + "," + cHodnota.Trim(), "WriteString error...");
                }
            }

        /// <summary>
        /// Rows are copied, sorted by section, into a fresh table before writing. WriteString
        /// therefore leaves the file grouped by section, while GetString's own save keeps the
        /// loaded order.
        /// </summary>
        public void GFSaveXML(DataTable oDt)
            {
            DataRow[] aRow;

            DataTable oRes = CreateDt();
            aRow = oDt.Select("", "SEKCIA");
            foreach (DataRow oNew in aRow)
                {
                oRes.Rows.Add(oNew.ItemArray);
                }
            oRes.WriteXml(this.cFileName);
            }

        /// <summary>
        /// Returns the index of the first row whose section and name equal the given strings
        /// exactly, or -1 when none match or the table is empty.
        /// </summary>
        public int SeekRowIndex(DataTable oDt, String cSek, String cNaz)
            {
            int i;
            int j = oDt.Rows.Count;
            int k = -1;

            for (i = 0; i <= j - 1; i++)
                {
                DataRow dr = oDt.Rows[i];

                String cWSek;
                String cWNaz;
                cWSek = dr["SEKCIA"].ToString();
                cWNaz = dr["NAZOV"].ToString();
                if ((cWSek == cSek) && (cWNaz == cNaz))
                    {
                    k = i;
                    break;
                    }

                }

            return k;
            }
        }
    }
