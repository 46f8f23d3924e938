/*
 * Checks, with the printer connected in PrinterTest, that the program reads the printer's VAT and
 * payment tables into its lists. It also checks that a state check on the connected printer
 * reports MONITOR, and that NetEFoxCloseRec takes an open receipt back to MONITOR.
 */
using Elcom.FiscalPrinterComm;
using Xunit;

namespace NetEfoxAdmin.Tests
{
    public class PrinterInfoTests : PrinterTest
    {
        [Fact]
        public void PrinterTables_AreReadIntoTheInfoLists()
        {
            var aVAT = Functions.NetEFoxGetTaxRate(oFP);

            Assert.Equal(5, aVAT.Count);
            Assert.Equal("23.00", aVAT[0].VATRATE);
            Assert.Equal("SimpleInvoice", aVAT[4].TYPE);
            // The invoice entry is the fifth and last of the VAT table, the one typed
            // SimpleInvoice.
            Assert.Equal(5, Functions.EFoxGetInvoiceID());
            // Payment slot 2 has no name and is left out, so the list goes from index 1 to 3.
            Assert.Equal(new[] { "1 :Hotovosť/Cash", "3 :Karta/Card" }, Functions.NetEfoxGetPaymentsList());
        }

        [Fact]
        public void StateCheck_OnTheConnectedPrinter_ReadsItsState()
        {
            Functions.NetEFA.FPState = "";

            Functions.NetEFA.CheckFPState();

            Assert.True(Functions.NetEFA.FPConnect);
            Assert.Equal("MONITOR", Functions.NetEFA.FPState);
        }

        [Fact]
        public void CloseRec_ClosesAnOpenReceipt()
        {
            oFP.BeginFiscalReceipt(FiscalReceiptType.Day, FiscalReceiptSettings.Nothing, "1");
            Assert.Equal("FISCAL_RECEIPT", Functions.NetEfoxGetFPState());

            Functions.NetEFoxCloseRec();

            Assert.Equal("MONITOR", Functions.NetEfoxGetFPState());
        }
    }
}
