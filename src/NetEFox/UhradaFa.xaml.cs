/*
 * Prints a receipt for the payment of an invoice. It checks the typed number and sum, then finds
 * the printer's VAT entry for invoice payment. It then opens a day receipt with the transaction id
 * from NetEfoxGetCTID, sells one item named by the invoice number, pays it at payment index 1 and
 * ends the receipt. Any failure shows the error and leaves the window open. After a failed item or
 * payment, the open receipt is closed through NetEFoxCloseRec.
 */
using System;
using System.Windows;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
{
    /// <summary>
    /// Interaction logic for UhradaFa.xaml
    /// </summary>
    public partial class UhradaFa : Window
    {
        public UhradaFa()
        {
            InitializeComponent();
        }

        private void PBOK_Click(object sender, RoutedEventArgs e)
        {
            string cCislo = CISLO.Text.Trim();
            decimal nSuma;
            // The dot is turned into a comma before parsing in the current culture, so with a
            // comma decimal separator both "12.50" and "12,50" give 12.50; an empty number, an
            // unparsable sum, zero or a negative sum stops here.
            if (cCislo == string.Empty || !decimal.TryParse(SUMA.Text.Trim().Replace(".", ","), out nSuma) || nSuma <= 0)
            {
                Functions.NetEfoxMessageBox("Zadajte číslo faktúry a sumu.", "Úhrada FA...");
                return;
            }

            // A result of 0 is taken to mean the VAT table has no invoice entry, so no receipt is
            // opened.
            int nInvoiceID = Functions.EFoxGetInvoiceID();
            if (nInvoiceID == 0)
            {
                Functions.NetEfoxMessageBox("FP nemá položku DPH pre úhradu faktúry (SimpleInvoice).", "Úhrada FA...");
                return;
            }

            FiscalPrinter oFP = Functions.NetEFA.oFP;
            int ErrCode = oFP.BeginFiscalReceipt(FiscalReceiptType.Day, FiscalReceiptSettings.Nothing, Functions.NetEfoxGetCTID());
            if (ErrCode != 0)
            {
                Functions.NetEfoxMessageBox(ErrCode, "BeginReceipt Error");
                return;
            }

            // The invoice number serves both as the item name and as its last argument, and the
            // sum is given twice, with quantity 1.
            EFoxItemValues oItem = Functions.MEFoxItems(cCislo, nSuma, nInvoiceID, 1, SpecialRegulationType.Undefined, nSuma, "", cCislo);
            ErrCode = oFP.SaleItem(ReceiptItemType.Sale, oItem);
            if (ErrCode != 0)
            {
                Functions.NetEfoxMessageBox(ErrCode, "printRecItem Error");
                // Begin has already succeeded here, so the receipt is closed before returning and
                // a later receipt can begin.
                Functions.NetEFoxCloseRec();
                return;
            }

            decimal PaymentSum = Functions.NetEkasaRound(nSuma);
            // The item is booked at the exact sum, while the amount paid is the sum after
            // NetEkasaRound: an invoice of 4.52 is paid as 4.50, as the rounding tests in
            // ReceiptTests show.
            ErrCode = oFP.Payment(nSuma, PaymentSum, 1);
            if (ErrCode != 0)
            {
                Functions.NetEfoxMessageBox(ErrCode, "Payment Error " + nSuma.ToString("F2") + " / " + PaymentSum.ToString("F2"));
                Functions.NetEFoxCloseRec();
                return;
            }

            ErrCode = oFP.EndFiscalReceipt(true);
            if (ErrCode != 0)
            {
                Functions.NetEfoxMessageBox(ErrCode, "EndReceipt ERROR");
                // A failed end does not call NetEFoxCloseRec and keeps the window open.
                return;
            }
            this.Close();
        }
    }
}
