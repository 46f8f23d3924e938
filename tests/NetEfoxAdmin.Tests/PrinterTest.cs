using System.Data;
using System.Globalization;
using Elcom.FiscalPrinterComm;
using NetEFox22;
using Xunit;

// the stand-in printer keeps one state for the whole process: the tests take it in turn
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetEfoxAdmin.Tests
{
    // connects the stand-in and hands it to the program as NetEFox.ConnectFP would (Functions.NetEFA)
    public abstract class PrinterTest
    {
        protected readonly FiscalPrinter oFP;

        protected PrinterTest()
        {
            // Both the current and the default thread culture are set, so work on other threads
            // formats and parses numbers under the same culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("sk-SK");
            FiscalPrinter.TryConnectTcp("127.0.0.1:49999", out oFP, out int nErr, out string cMess1, out string cMess2);
            // xUnit builds a new instance for each test, so every test starts from a reset
            // printer, with no receipt left open by the previous one.
            oFP.SendSimpleCommand(SimpleCommand.Reset);
            Functions.NetEFA = new NetEFox { oFP = oFP, FPConnect = true };
        }

        // the receipt table as EfoxSaleWin builds it: rows of name, price, quantity and VAT
        protected static DataTable Items(params object[][] aRows)
        {
            DataTable oRec = new DataTable("ITEMS");
            oRec.Columns.Add(new DataColumn("NAZOV", typeof(string)));
            oRec.Columns.Add(new DataColumn("PREDAJ", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("MNOZ", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("DAKO", typeof(decimal)));
            oRec.Columns.Add(new DataColumn("MJ", typeof(string)));
            oRec.Columns.Add(new DataColumn("SPOLU", typeof(decimal)));
            foreach (object[] aRow in aRows)
            {
                // The casts need decimal prices and quantities (the m suffix), or unboxing throws.
                // SPOLU is price times quantity, e.g. 1.99 × 2 = 3.98.
                oRec.Rows.Add(aRow[0], aRow[1], aRow[2], aRow[3], "ks", (decimal)aRow[1] * (decimal)aRow[2]);
            }
            return oRec;
        }

        protected decimal DailyCash()
        {
            // Tests read this before and after a receipt and compare, so they do not depend on the
            // totalizer's starting value.
            oFP.GetTotalizer(EFoxCounterType.efcCashDrowner, EFoxTotalizerName.eftDailyCash, 0, out decimal nCash);
            return nCash;
        }

        protected int UnsentDocuments()
        {
            oFP.GetProperty(EFoxProperty.NumUnsentDocuments, out int nCount);
            return nCount;
        }
    }
}
