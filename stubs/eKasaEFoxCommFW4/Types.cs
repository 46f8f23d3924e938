// Stand-in for Elcom's eKasaEFoxCommFW4.dll (namespace Elcom.FiscalPrinterComm), which cannot be had here:
// the enums and data classes that NetEfoxAdmin names, with only the members it uses.
using System;

namespace Elcom.FiscalPrinterComm
{
    public enum EFoxProperty { FpState, EndingTotal, NumVatRates, NumPayments, NumUnsentDocuments }
    public enum TaxType { Vat, SimpleInvoice }
    public enum PaymentType { Undefined, Cash, Card }
    public enum SpecialRegulationType { Undefined }
    public enum FiscalReceiptType { Day, Refund, Cashin, Cashout }
    public enum FiscalReceiptSettings { Nothing, VATAnalysis }
    public enum ReceiptItemType { Sale }
    public enum EFoxCounterType { PeriodicalPrintAMounts, efcCashDrowner }
    public enum EFoxTotalizerName { NetTotalizer, eftDailyCash }
    public enum MessageLanguage { Slovak }
    public enum SimpleCommand { Beep, ReportX, ReportZ, Reset, Diagnostics, PrintUnsentDocuments }
    public enum EFoxData { efdBegin, efdSumaIN, efdSumaOUT }
    public enum TextLogoType { LogoTypeUpper, LogoTypeBottom }
    public enum EFoxDate { EFoxDateFiscalPrinter }
    public enum InspectionRequestType { Indication, Inspection }
    // Offline: the document is stored in the printer and not yet sent to the eKasa server; Online: registered there
    public enum TransactionState { Unknown, Offline, Online }

    public class EFoxItemValues
    {
        public EFoxItemValues(string name, decimal amount, int taxIndex)
        {
            Name = name;
            Amount = amount;
            TaxIndex = taxIndex;
        }

        public string Name { get; set; }
        public decimal Amount { get; set; }
        public int TaxIndex { get; set; }
        public decimal Quantity { get; set; }
        public SpecialRegulationType SpecialRegulation { get; set; }
        public decimal UnitPrice { get; set; }
        public string UnitName { get; set; }
        public string OriginalDocumentReference { get; set; }
    }

    public class EFoxTransactionInfo
    {
        public TransactionState State { get; set; }
    }

    public class EFoxRegisteredReceiptInfo
    {
        public int MonthlyNumber { get; set; }
        public string Uid { get; set; }
        public string Okp { get; set; }
        public string Pkp { get; set; }
    }

    public class RegisteredDocumentInfo
    {
        public int ServerErrorCode { get; set; }
        public string ServerErrorMessage { get; set; }
    }

    public class EFoxServiceEventInfo
    {
        public DateTime? ScheduledTime { get; set; }
        public int? BatteryRemainingDays { get; set; }
    }
}
