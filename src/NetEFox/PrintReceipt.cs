/*
 * Prints one sales receipt on the fiscal printer from a DataTable of items. The constructor adds a
 * VATID column, and CheckTaxRate fills it by matching each row's DAKO rate to the printer's VAT
 * table. PritReceipt then opens the receipt, sends every row as an item, reads the net total back
 * from the printer, prints the subtotal, pays it and closes the receipt. Results come back through
 * PrintState, PrintError and LastRecInfo rather than a return value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
    {
    public class PrintReceipt
        {
        protected FiscalPrinter oFP;
        protected DataTable oDt;
        protected String cPay;

        public String PrintState;
        public int PrintError;

        protected String POZ;
        protected String TCID;



        public EFoxLRInfo LastRecInfo;

        /// <summary>
        /// The caller's table is changed in place, so it must not already have a VATID column;
        /// DataColumnCollection.Add throws on a duplicate name.
        /// </summary>
        public PrintReceipt(FiscalPrinter xFp, DataTable xData, String xPayment)
            {
            this.oFP = xFp;
            this.oDt = xData;
            this.cPay = xPayment;
            oDt.Columns.Add(new DataColumn("VATID", typeof(Int32)));
            }



        /// <summary>
        /// Returns true only when every row matched, so an empty table leaves lOk false. A DAKO
        /// value that is not numeric, or is negative, stops the check at once.
        /// </summary>
        public Boolean CheckTaxRate()
            {
            Boolean lOk = false;
            Decimal TaxRate = 1;


            List<EFoxVR> aVATRate = Functions.NetEFoxGetTaxRate(oFP);

            foreach (DataRow oRow in oDt.Rows)
                {
                try
                    {
                    TaxRate = Convert.ToDecimal(oRow["DAKO"]);
                    }
                catch
                    {
                    TaxRate = -1;
                    }


                if (TaxRate < 0)
                    {
                    lOk = false;
                    break;
                    }



                // Rates between 0 and 2 are taken as multipliers and turned into percent. For
                // example, 1.2 gives 1.2 × 100 − 100 = 20, while 20 or 0 pass unchanged.
                if ((TaxRate > 0) && (TaxRate < 2))
                    {
                    TaxRate = (TaxRate * 100) - 100;
                    }
                lOk = false;
                foreach (EFoxVR oVAT in aVATRate)
                    {
                    if (oVAT.VATRATE != null)
                        {
                        // The printer's rate text has its dot swapped for a comma before
                        // Convert.ToDecimal parses it with the current culture. Each mismatch
                        // writes the row name and rate into POZ, so after a failure POZ names the
                        // row that found no rate.
                        String xs = oVAT.VATRATE.Replace(".", ",");
                        if (Convert.ToDecimal(xs) == TaxRate)
                            {
                            oRow["VATID"] = Convert.ToInt16(oVAT.ID);
                            lOk = true;
                            break;
                            }
                        else
                            {
                            POZ = oRow["NAZOV"].ToString() + "  TaxRate=" + TaxRate.ToString();
                            }
                        }

                    }

                if (!lOk)
                    {
                    break;
                    }
                }

            if (lOk) POZ = "";

            return lOk;
            }



        public void PritReceipt()
            {
            int ErrCode;

            // A failed rate check ends before anything reaches the printer, with code 217 and the
            // row from POZ in PrintState.
            Boolean lrate = CheckTaxRate();
            if (!lrate)
                {
                PrintState = "Zla DPH " + POZ;
                PrintError = 217;
                return;
                }

            // The transaction id is kept in TCID so that GetLastRecInfo can ask for this
            // transaction's status later.
            TCID = Functions.NetEfoxGetCTID();
            ErrCode = oFP.BeginFiscalReceipt(FiscalReceiptType.Day, FiscalReceiptSettings.Nothing, TCID);

            if (ErrCode != 0)
                {
                this.PrintState = "BeginReceipt Error";
                this.PrintError = ErrCode;
                return;
                }



            String qMJ = "";


            foreach (DataRow oRow in oDt.Rows)
                {
                String qNaz = oRow["NAZOV"].ToString().Trim();
                // Each item's total is quantity times unit price, for example 3 × 1.50 = 4.50.
                Decimal qSum = Convert.ToDecimal(oRow["MNOZ"]) * Convert.ToDecimal(oRow["PREDAJ"]);
                // The column count includes the VATID column added by the constructor, so more
                // than five columns means an MJ column is expected.
                if (oDt.Columns.Count > 5)
                    {
                    qMJ = oRow["MJ"].ToString().Trim();
                    }
                else
                    {
                    qMJ = "";
                    }

                SpecialRegulationType qsrc = SpecialRegulationType.Undefined;

                EFoxItemValues oItem = Functions.MEFoxItems
                                        (
                                        qNaz,
                                        qSum,
                                        Convert.ToInt16(oRow["VATID"]),
                                        Convert.ToDecimal(oRow["MNOZ"]),
                                        qsrc,
                                        Convert.ToDecimal(oRow["PREDAJ"]),
                                        qMJ,
             ""
                                        );

                ErrCode = oFP.SaleItem(ReceiptItemType.Sale, oItem);

                // A failed item ends the receipt with EndFiscalReceipt(true) before returning.
                if (ErrCode != 0)
                    {
                    PrintState = "printRecItem Error" + ErrCode.ToString() + " cNaz";
                    PrintError = ErrCode;
                    oFP.EndFiscalReceipt(true);
                    return;
                    }
                }
            Decimal recSuma = 0;
            // The receipt total is read back from the printer's net totalizer rather than summed
            // from the rows, and that figure drives both the subtotal and the payment.
            ErrCode = oFP.GetTotalizer(EFoxCounterType.PeriodicalPrintAMounts,
                EFoxTotalizerName.NetTotalizer, 0, out recSuma);
            if (ErrCode != 0)
                {
                PrintState = "getTotalizet\tERROR " + ErrCode.ToString();
                PrintError = ErrCode;
                return;
                }


            ErrCode = oFP.PrintReceiptSubtotal(recSuma, "");
            if (ErrCode != 0)
                {
                PrintState = "printSubtotal\tERROR " + ErrCode.ToString() + "\t" + recSuma.ToString();
                PrintError = ErrCode;
                return;
                }


            // payment
            Decimal PaymentSum;
            PaymentSum = 0;
            // Only cPay "H" pays a rounded amount from NetEkasaRound with code 1. Any other value
            // pays the exact total with code 3, which leaves PaymentSum at 0 in the error text.
            if (cPay == "H")
                {
                PaymentSum = Functions.NetEkasaRound(recSuma);
                ErrCode = oFP.Payment(recSuma, PaymentSum, 1);
                }
            else
                {
                ErrCode = oFP.Payment(recSuma, recSuma, 3);
                }


            if (ErrCode != 0)
                {
                this.PrintState = "Payment ERROR ";
                Functions.NetEfoxMessageBox(ErrCode, "Payment Error " + recSuma.ToString("F2") + " / " + PaymentSum.ToString("F2"));

                this.PrintError = ErrCode;
                oFP.EndFiscalReceipt(true);
                return;
                }


            ErrCode = oFP.EndFiscalReceipt(true);
            if (ErrCode != 0)
                {
                this.PrintState = "EndReceipt ERROR " + ErrCode.ToString();
                this.PrintError = ErrCode;
                return;
                }

            this.LastRecInfo = GetLastRecInfo(recSuma);
            // Transaction state 2 counts as OK. Any other state puts its number in PrintState
            // while PrintError stays 0, so callers must check PrintState as well.
            if (this.LastRecInfo.REGSTATUS == 2)
                {
                this.PrintState = "OK";
                this.PrintError = 0;
                }
            else
                {
                this.PrintState = this.LastRecInfo.REGSTATUS.ToString();
                this.PrintError = 0;
                }
            }

        /// <summary>
        /// Combines the printer's last registered receipt, its location result and this
        /// transaction's status into one EFoxLRInfo. DATUM comes from the local clock, not the
        /// printer.
        /// </summary>
        public EFoxLRInfo GetLastRecInfo(Decimal xSuma)
            {
            EFoxRegisteredReceiptInfo oER;
            oFP.GetLastRegisteredReceiptInfo(out oER);

            RegisteredDocumentInfo oER2;
            oFP.GetLastRegisteredLocationInfo(out oER2);

            EFoxTransactionInfo oER3;
            this.oFP.GetTransactionStatus(this.TCID, out oER3);

            EFoxLRInfo oInfo = new EFoxLRInfo();
            oInfo.DATUM = DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            oInfo.DOKLAD = oER.MonthlyNumber;
            oInfo.REGSTATUS = (int)oER3.State;
            oInfo.RECUID = oER.Uid;
            oInfo.OKP = oER.Okp;
            oInfo.PKP = oER.Pkp;
            oInfo.EKASAERROR = oER2.ServerErrorCode;
            oInfo.EKASAERRORTEXT = oER2.ServerErrorMessage;
            oInfo.IDTRANSAC = this.TCID;
            oInfo.SUMA = xSuma;

            return oInfo;
            }
        }
    }
