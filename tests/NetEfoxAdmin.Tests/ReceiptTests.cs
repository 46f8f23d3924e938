/*
 * Runs sales and refunds through PrintReceipt and PrintRefund against the printer from
 * PrinterTest. It checks the error codes and the receipt info read back, how the daily cash and
 * the unsent-document count change, and that the printer ends in the MONITOR state. The last
 * theory checks the five-cent cash rounding of NetEkasaRound and NetEkasaRoundRefund, for positive
 * and negative sums.
 */
using System;
using Elcom.FiscalPrinterComm;
using NetEFox22;
using Xunit;

namespace NetEfoxAdmin.Tests
{
    public class ReceiptTests : PrinterTest
    {
        [Theory]
        [InlineData("H", 4.50)]   // cash: 4,51 is paid rounded to 4,50
        [InlineData("K", 0)]      // card: no cash
        public void Sale_PrintsItemsAtTwoVatRatesAndKeepsTheReceiptInfo(string cPay, double nCash)
        {
            // The first row gives its VAT as 1.23 and the second as 19, and the asserts expect
            // them matched to indexes 1 and 2; the total is 2 x 1.99 + 0.53 = 4.51.
            var oRec = Items(new object[] { "Rohlik", 1.99m, 2m, 1.23m }, new object[] { "Mlieko", 0.53m, 1m, 19m });
            decimal nCashBefore = DailyCash();

            PrintReceipt oPR = new PrintReceipt(oFP, oRec, cPay);
            oPR.PritReceipt();

            Assert.Equal(0, oPR.PrintError);
            Assert.Equal(1, oRec.Rows[0]["VATID"]);
            Assert.Equal(2, oRec.Rows[1]["VATID"]);
            Assert.Equal(4.51m, oPR.LastRecInfo.SUMA);
            Assert.Equal((decimal)nCash, DailyCash() - nCashBefore);
            Assert.Equal("1", oPR.PrintState);   // stored in the printer, not registered by eKasa
            Assert.Equal(1, oPR.LastRecInfo.REGSTATUS);
            Assert.True(oPR.LastRecInfo.DOKLAD > 0);
            Assert.NotEmpty(oPR.LastRecInfo.OKP);
            Assert.Equal(12, oPR.LastRecInfo.IDTRANSAC.Length);
            Assert.Equal("Offline", Functions.EFoxLastTStatus());
            Assert.Equal("MONITOR", Functions.NetEfoxGetFPState());
        }

        [Fact]
        public void SaleAndRefund_WithAnUnknownOrMissingVatRate_PrintNothing()
        {
            int nDocuments = UnsentDocuments();

            // 7 matches no rate in the printer's table, so PritReceipt stops with error 217 and a
            // state text starting with the row's name.
            PrintReceipt oPR = new PrintReceipt(oFP, Items(new object[] { "Rohlik", 1.99m, 2m, 7m }), "H");
            oPR.PritReceipt();

            Assert.StartsWith("Zla DPH Rohlik", oPR.PrintState);
            Assert.Equal(217, oPR.PrintError);
            Assert.Equal(0, oPR.LastRecInfo.REGSTATUS);

            // a later row without a VAT rate stops the receipt before it is opened, as the first row would
            var oRec = Items(new object[] { "Rohlik", 1.99m, 2m, 23m }, new object[] { "Mlieko", 0.53m, 1m, DBNull.Value });
            // The sale gets a copy, so the refund below starts from the same table and not from
            // rows PritReceipt may have written VATID into.
            oPR = new PrintReceipt(oFP, oRec.Copy(), "H");
            oPR.PritReceipt();
            Assert.Equal(217, oPR.PrintError);
            PrintRefund oPRR = new PrintRefund(oFP, oRec, "O-0123456789ABCDEF");
            oPRR.PritRefund();
            Assert.Equal(217, oPRR.PrintError);

            // No receipt was opened by any of the three calls, so the count of documents the
            // printer holds is unchanged.
            Assert.Equal(nDocuments, UnsentDocuments());
            Assert.Equal("MONITOR", Functions.NetEfoxGetFPState());
        }

        [Fact]
        public void Sale_WhileAReceiptIsOpen_StopsAtBegin()
        {
            // The open receipt makes PritReceipt's own begin fail; the PrinterTest constructor
            // sends Reset before the next test, which clears it.
            oFP.BeginFiscalReceipt(FiscalReceiptType.Day, FiscalReceiptSettings.Nothing, "1");

            PrintReceipt oPR = new PrintReceipt(oFP, Items(new object[] { "Rohlik", 1.99m, 2m, 23m }), "K");
            oPR.PritReceipt();

            Assert.Equal("BeginReceipt Error", oPR.PrintState);
            Assert.NotEqual(0, oPR.PrintError);
        }

        [Fact]
        public void Refund_PrintsANegativeReceiptPaidInRoundedCash()
        {
            var oRec = Items(new object[] { "Rohlik", 1.99m, 2m, 23m });
            decimal nCashBefore = DailyCash();

            PrintRefund oPR = new PrintRefund(oFP, oRec, "O-0123456789ABCDEF");
            oPR.PritRefund();

            Assert.Equal(0, oPR.PrintError);
            Assert.Equal("1", oPR.PrintState);
            // The refund of 2 x 1.99 is booked as -3.98, and the cash paid out is the rounded
            // -4.00, since 3.98 ends in 8 and rounds up to 4.00.
            Assert.Equal(-3.98m, oPR.LastRecInfo.SUMA);
            Assert.Equal(-4.00m, DailyCash() - nCashBefore);
        }

        [Theory]
        [InlineData(4.55, 4.55)]   // ends in 0 or 5: kept
        [InlineData(4.52, 4.50)]   // 1, 2: down to 0
        [InlineData(4.53, 4.55)]   // 3, 4: up to 5
        [InlineData(4.57, 4.55)]   // 6, 7: down to 5
        [InlineData(4.58, 4.60)]   // 8, 9: up to 0
        [InlineData(4.534, 4.55)]  // quantity times price: rounded to cents first
        public void CashRounding_GoesToTheNearestFiveCents(double nSum, double nRounded)
        {
            // A refund on an empty item table is built only to reach NetEkasaRoundRefund, which
            // must give the same negated result as NetEkasaRound on a negative sum.
            PrintRefund oPR = new PrintRefund(oFP, Items(), "");

            Assert.Equal((decimal)nRounded, Functions.NetEkasaRound((decimal)nSum));
            Assert.Equal(-(decimal)nRounded, Functions.NetEkasaRound(-(decimal)nSum));
            Assert.Equal(-(decimal)nRounded, oPR.NetEkasaRoundRefund(-(decimal)nSum));
        }
    }
}
