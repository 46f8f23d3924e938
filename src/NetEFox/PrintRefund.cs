/*
 * Prints a refund receipt on the fiscal printer from a DataTable of items, following the same
 * steps as PrintReceipt: VAT matching into an added VATID column, then begin, items, net total,
 * payment and end. It differs in three ways. It opens a Refund receipt and passes the UID given to
 * the constructor with every item. It skips the subtotal and always pays with code 1 an amount
 * rounded by NetEkasaRoundRefund. Outcomes are reported through PrintState, PrintError and
 * LastRecInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Elcom.FiscalPrinterComm;

namespace NetEFox22
    {
    public class PrintRefund
        {
        protected FiscalPrinter oFP;
        protected DataTable oDt;

        public String PrintState;
        public int PrintError;

        protected String POZ;
        protected String TCID;

        protected String rUID;

        public EFoxLRInfo LastRecInfo;

        /// <summary>
        /// Adds VATID to the caller's table in place, so the table must not already hold that
        /// column.
        /// </summary>
        public PrintRefund(FiscalPrinter xFp, DataTable xData, String xUID)
            {
            this.oFP = xFp;
            this.oDt = xData;
            this.rUID = xUID;

            oDt.Columns.Add(new DataColumn("VATID", typeof(Int32)));
            }



        /// <summary>
        /// Works as in the sale. Rates between 0 and 2 become percent, so 1.2 becomes 20. A
        /// non-numeric or negative DAKO stops the check, and an empty table fails. The first row
        /// without a matching printer rate ends the loop, with POZ naming it.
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



                if ((TaxRate > 0) && (TaxRate < 2))
                    {
                    TaxRate = (TaxRate * 100) - 100;
                    }
                lOk = false;
                foreach (EFoxVR oVAT in aVATRate)
                    {
                    if (oVAT.VATRATE != null)
                        {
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



        public void PritRefund()
            {
            int ErrCode;

            // A failed rate check returns code 217 before the printer is touched.
            Boolean lrate = CheckTaxRate();
            if (!lrate)
                {
                PrintState = "Zla DPH " + POZ;
                PrintError = 217;
                return;
                }

            TCID = Functions.NetEfoxGetCTID();
            ErrCode = oFP.BeginFiscalReceipt(FiscalReceiptType.Refund, FiscalReceiptSettings.Nothing, TCID);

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
                Decimal qSum = Convert.ToDecimal(oRow["MNOZ"]) * Convert.ToDecimal(oRow["PREDAJ"]);

                if (oDt.Columns.Count > 5)
                    {
                    qMJ = oRow["MJ"].ToString().Trim();
                    }
                else
                    {
                    qMJ = "";
                    }

                SpecialRegulationType qsrc = SpecialRegulationType.Undefined;

                // rUID goes as the last item argument, where the sale passes an empty string.
                EFoxItemValues oItem = Functions.MEFoxItems
                    (
                    qNaz,
                    qSum,
                    Convert.ToInt16(oRow["VATID"]),
                    Convert.ToDecimal(oRow["MNOZ"]),
                    qsrc,
                    Convert.ToDecimal(oRow["PREDAJ"]),
                    qMJ,
                    rUID
                    );

                ErrCode = oFP.SaleItem(ReceiptItemType.Sale, oItem);

                // A failed item closes the receipt before returning, as in the sale.
                if (ErrCode != 0)
                    {
                    PrintState = "printRecItem Error" + ErrCode.ToString() + " cNaz";
                    PrintError = ErrCode;
                    oFP.EndFiscalReceipt(true);
                    return;
                    }
                }
            Decimal refSuma = 0;
            // The net totalizer, not the row sum, gives the refund total used by the payment.
            ErrCode = oFP.GetTotalizer(EFoxCounterType.PeriodicalPrintAMounts,
                EFoxTotalizerName.NetTotalizer, 0, out refSuma);
            if (ErrCode != 0)
                {
                PrintState = "getTotalizet\tERROR " + ErrCode.ToString();
                PrintError = ErrCode;
                return;
                }

            // The payment amount is negative and rounded to a multiple of 0.05 by
            // NetEkasaRoundRefund, while the first argument keeps the totalizer value as read.
            Decimal PaymentSum = NetEkasaRoundRefund(refSuma);
            ErrCode = oFP.Payment(refSuma, PaymentSum, 1);
            if (ErrCode != 0)
                {
                this.PrintState = "Payment ERROR ";
                Functions.NetEfoxMessageBox(ErrCode, "Payment Error " + refSuma.ToString("F2") + " / " + PaymentSum.ToString("F2"));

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

            this.LastRecInfo = GetLastRecInfo(refSuma);
            // State 2 means OK; any other state number goes into PrintState, with PrintError left
            // at 0.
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
        /// Rounds the absolute value to two places, then to the nearest 0.05 by its last cent
        /// digit, and returns it negated. For 12.34 the digit is 4, so (1234 + 5 − 4) / 100 = 12.35
        /// and the result is −12.35. Likewise 12.32 drops to 12.30, 12.37 drops to 12.35 and 12.38
        /// rises to 12.40. Values such as 12.35 or 12.30 return at once as −12.35 or −12.30, and
        /// zero gives 0.
        /// </summary>
        public Decimal NetEkasaRoundRefund(Decimal yDec)
            {
            Decimal xyDec = Math.Round(Math.Abs(yDec), 2, MidpointRounding.AwayFromZero);
            Decimal RetDec;
            RetDec = 0;

            // The absolute value formatted with F2 ends in the cent digit, whatever the culture's
            // decimal separator.
            String yy = xyDec.ToString("F2").Trim();
            Int32 l = yy.Length - 1;
            Int32 cE = Convert.ToInt16(yy.Substring(l));
            if ((cE == 5) || (cE == 0))
                {
                return xyDec * -1;
                }

            if (cE < 3)
                {
                RetDec = (xyDec * 100 - cE) / 100;
                }
            else if ((cE > 2) && (cE < 5))
                {
                RetDec = (xyDec * 100 + 5 - cE) / 100;
                }
            else if ((cE > 5) && (cE < 8))
                {
                RetDec = (xyDec * 100 - (cE - 5)) / 100;
                }
            else if (cE > 7)
                {
                RetDec = (xyDec * 100 + (10 - cE)) / 100;
                }
            else
                {
                RetDec = xyDec;
                }
            RetDec *= -1;

            return RetDec;
            }



        /// <summary>
        /// Collects the same data as the sale receipt: the last registered receipt, the location
        /// result and the status of TCID. DATUM is taken from the local clock.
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
