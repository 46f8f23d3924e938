// Stand-in for Elcom's eKasaEFoxCommFW4.dll (namespace Elcom.FiscalPrinterComm), which cannot be had here.
// Written from NetEfoxAdmin's calls alone. A fiscal printer is a device, so this is a plain stand-in: one printer's
// state kept in memory and shared by every connection in the process; it opens no port or socket, and appends
// all that the printer would print to EFOXPAPER.TXT in the working directory. No eKasa server is stood in:
// every document it closes stays unsent (no Uid, state Offline).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Elcom.FiscalPrinterComm
{
    public class FiscalPrinter
    {
        const int ErrConnection = 1, ErrReceiptOpen = 2, ErrNoReceipt = 3, ErrVatIndex = 4, ErrPaymentIndex = 5,
            ErrReceiptType = 6, ErrTransaction = 7, ErrParameter = 8;

        static readonly string[] ErrorTexts =
        {
            "Bez chyby.",
            "Neplatné parametre pripojenia.",
            "Doklad je už otvorený.",
            "Nie je otvorený žiadny doklad.",
            "Neznámy index sadzby DPH.",
            "Neznámy index platby.",
            "Operácia nie je povolená v tomto type dokladu.",
            "Neznáma transakcia.",
            "Nepodporovaný parameter."
        };

        const string Separator = "----------------------------------------";
        static readonly string[] ReceiptTitles = { "POKLADNIČNÝ DOKLAD", "VRÁTENIE", "VKLAD", "VÝBER" };

        // the printer's tables: VAT rates as text with a dot, the SimpleInvoice entry last; payments, slot 2 unused
        static readonly string[] VatRates = { "23.00", "19.00", "5.00", "0.00", "0.00" };
        static readonly string[] PaymentNames = { "Hotovosť", "", "Karta" };
        static readonly PaymentType[] PaymentTypes = { PaymentType.Cash, PaymentType.Undefined, PaymentType.Card };

        class Document
        {
            public int Number;
            public DateTime Date;
            public string TransactionId, Okp, Pkp;
            public decimal Sum;
        }

        // the device: logos (upper, bottom), clock, display, the day's figures and every document it closed,
        // none of which is ever sent; it is inspected yearly and its battery lasts five years from the day it was made
        static readonly string[][] Logos = { Enumerable.Repeat("", 9).ToArray(), Enumerable.Repeat("", 9).ToArray() };
        static TimeSpan clockOffset;
        static readonly DateTime madeOn = DateTime.Today;
        static string displayText = "";
        static decimal dayBegin, dayIn, dayOut, dayCash;
        static readonly List<Document> documents = new List<Document>();

        // the open receipt: its type (null when none is open), state 2..4 (1 outside a receipt), total and cash paid
        static FiscalReceiptType? receiptType;
        static int receiptState = 1;
        static string receiptTransactionId;
        static decimal receiptTotal, receiptCash;

        static DateTime Now { get { return DateTime.Now + clockOffset; } }
        static decimal Drawer { get { return dayBegin + dayIn - dayOut + dayCash; } }

        public static bool TryConnectTcp(string address, out FiscalPrinter printer, out int errorCode, out string libraryMessage, out string systemMessage)
        {
            string[] parts = (address ?? "").Split(':');
            bool usable = parts.Length == 2 && parts[0].Trim() != "" && int.TryParse(parts[1], out int port) && port > 0 && port < 65536;
            return Connect(usable, out printer, out errorCode, out libraryMessage, out systemMessage);
        }

        public static bool TryConnectUsb(string port, out FiscalPrinter printer, out int errorCode, out string libraryMessage, out string systemMessage)
        {
            return Connect(IsPort(port), out printer, out errorCode, out libraryMessage, out systemMessage);
        }

        public static bool TryConnectRS232(string port, int baudRate, byte linkAddress, out FiscalPrinter printer, out int errorCode, out string libraryMessage, out string systemMessage)
        {
            return Connect(IsPort(port) && baudRate > 0, out printer, out errorCode, out libraryMessage, out systemMessage);
        }

        static bool IsPort(string port)
        {
            return Regex.IsMatch(port ?? "", "^COM[0-9]+$", RegexOptions.IgnoreCase);
        }

        static bool Connect(bool usable, out FiscalPrinter printer, out int errorCode, out string libraryMessage, out string systemMessage)
        {
            printer = usable ? new FiscalPrinter() : null;
            errorCode = usable ? 0 : ErrConnection;
            GetErrorMessage(MessageLanguage.Slovak, errorCode, out libraryMessage);
            systemMessage = "";
            return usable;
        }

        public static void GetErrorMessage(MessageLanguage language, int errorCode, out string message)
        {
            message = errorCode >= 0 && errorCode < ErrorTexts.Length ? ErrorTexts[errorCode] : "Neznáma chyba " + errorCode + ".";
        }

        public void CloseConnection()
        {
            // no port or socket was opened
        }

        public int GetProperty(EFoxProperty property, out int value)
        {
            switch (property)
            {
                case EFoxProperty.FpState:
                case EFoxProperty.EndingTotal: value = receiptState; break;
                case EFoxProperty.NumVatRates: value = VatRates.Length; break;
                case EFoxProperty.NumPayments: value = PaymentNames.Length; break;
                case EFoxProperty.NumUnsentDocuments: value = documents.Count; break;
                default: value = 0; return ErrParameter;
            }
            return 0;
        }

        public int GetProperty(EFoxProperty property, out string value)
        {
            int ret = GetProperty(property, out int number);
            value = number.ToString();
            return ret;
        }

        public int GetVatEntry(int index, out TaxType type, out string description)
        {
            type = index == VatRates.Length ? TaxType.SimpleInvoice : TaxType.Vat;
            description = index >= 1 && index <= VatRates.Length ? VatRates[index - 1] : "";
            return description == "" ? ErrVatIndex : 0;
        }

        public int GetPaymentEntry(int index, out PaymentType type, out string name)
        {
            bool known = index >= 1 && index <= PaymentNames.Length;
            type = known ? PaymentTypes[index - 1] : PaymentType.Undefined;
            name = known ? PaymentNames[index - 1] : "";
            return known ? 0 : ErrPaymentIndex;
        }

        public int BeginFiscalReceipt(FiscalReceiptType type, FiscalReceiptSettings settings, string transactionId = "")
        {
            if (receiptType != null) return ErrReceiptOpen;
            receiptType = type;
            receiptState = 2;
            receiptTransactionId = transactionId;
            receiptTotal = receiptCash = 0;
            Print(Logos[(int)TextLogoType.LogoTypeUpper].Where(l => l != "").ToArray());
            Print(ReceiptTitles[(int)type]);
            return 0;
        }

        public int SaleItem(ReceiptItemType type, EFoxItemValues item)
        {
            if (receiptType == null) return ErrNoReceipt;
            if (receiptType != FiscalReceiptType.Day && receiptType != FiscalReceiptType.Refund) return ErrReceiptType;
            if (item.TaxIndex < 1 || item.TaxIndex > VatRates.Length) return ErrVatIndex;
            decimal amount = receiptType == FiscalReceiptType.Refund ? -Math.Abs(item.Amount) : item.Amount;
            receiptTotal += amount;
            Print(item.Name + (string.IsNullOrEmpty(item.OriginalDocumentReference) ? "" : "  (" + item.OriginalDocumentReference + ")"),
                "  " + item.Quantity.ToString(CultureInfo.InvariantCulture) + " " + item.UnitName + " x " + Amount(item.UnitPrice)
                + "  " + Amount(amount) + "  DPH " + VatRates[item.TaxIndex - 1] + " %");
            return 0;
        }

        public int GetTotalizer(EFoxCounterType counter, EFoxTotalizerName name, int index, out decimal value)
        {
            value = 0;
            if (counter == EFoxCounterType.efcCashDrowner && name == EFoxTotalizerName.eftDailyCash) value = dayCash;
            else if (counter != EFoxCounterType.PeriodicalPrintAMounts || name != EFoxTotalizerName.NetTotalizer) return ErrParameter;
            else if (receiptType == null) return ErrNoReceipt;
            else value = receiptTotal;
            return 0;
        }

        public int PrintReceiptSubtotal(decimal subtotal, string text)
        {
            if (receiptType == null) return ErrNoReceipt;
            receiptState = 3;
            Print("MEDZISÚČET  " + Amount(receiptTotal) + " " + text);
            return 0;
        }

        static bool IsPayment(int index)
        {
            return index >= 1 && index <= PaymentNames.Length && PaymentNames[index - 1] != "";
        }

        public int Payment(decimal amount, decimal paid, int paymentIndex)
        {
            if (receiptType == null) return ErrNoReceipt;
            if (!IsPayment(paymentIndex)) return ErrPaymentIndex;
            if (PaymentTypes[paymentIndex - 1] == PaymentType.Cash) receiptCash += paid;
            receiptState = 4;
            if (paid != amount) Print("Zaokrúhlenie  " + Amount(paid - amount));
            Print(PaymentNames[paymentIndex - 1] + "  " + Amount(paid));
            return 0;
        }

        public int PrintRecCash(decimal amount, int paymentIndex)
        {
            if (receiptType == null) return ErrNoReceipt;
            if (receiptType != FiscalReceiptType.Cashin && receiptType != FiscalReceiptType.Cashout) return ErrReceiptType;
            if (!IsPayment(paymentIndex)) return ErrPaymentIndex;
            receiptTotal += amount;
            Print(ReceiptTitles[(int)receiptType] + "  " + PaymentNames[paymentIndex - 1] + "  " + Amount(amount));
            return 0;
        }

        public int EndFiscalReceipt(bool force)
        {
            if (receiptType == null) return ErrNoReceipt;
            DateTime now = Now;
            Document doc = new Document
            {
                Number = documents.Count(d => d.Date.Year == now.Year && d.Date.Month == now.Month) + 1,
                Date = now,
                TransactionId = receiptTransactionId,
                Sum = receiptTotal
            };
            doc.Pkp = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(
                doc.Number + "|" + now.ToString("s") + "|" + Amount(doc.Sum) + "|" + doc.TransactionId)));
            string hex = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(doc.Pkp))).Replace("-", "");
            doc.Okp = string.Join("-", Enumerable.Range(0, 5).Select(i => hex.Substring(i * 8, 8)));
            documents.Add(doc);

            if (receiptType == FiscalReceiptType.Cashin) dayIn += receiptTotal;
            if (receiptType == FiscalReceiptType.Cashout) dayOut += receiptTotal;
            dayCash += receiptCash;
            receiptType = null;
            receiptState = 1;

            Print("SPOLU  " + Amount(doc.Sum), "Doklad č. " + doc.Number + "  " + now.ToString("dd.MM.yyyy HH:mm:ss"),
                "OKP: " + doc.Okp, "Doklad nebol odoslaný do systému eKasa.");
            Print(Logos[(int)TextLogoType.LogoTypeBottom].Where(l => l != "").ToArray());
            Print(Separator);
            return 0;
        }

        public int GetTransactionStatus(string transactionId, out EFoxTransactionInfo info)
        {
            Document doc = documents.LastOrDefault(d => transactionId == "" || d.TransactionId == transactionId);
            info = new EFoxTransactionInfo { State = doc == null ? TransactionState.Unknown : TransactionState.Offline };
            return doc == null ? ErrTransaction : 0;
        }

        public int GetLastRegisteredReceiptInfo(out EFoxRegisteredReceiptInfo info)
        {
            Document doc = documents.LastOrDefault();
            info = new EFoxRegisteredReceiptInfo { Uid = "" };
            if (doc == null) return ErrTransaction;
            info.MonthlyNumber = doc.Number;
            info.Okp = doc.Okp;
            info.Pkp = doc.Pkp;
            return 0;
        }

        public int GetLastRegisteredLocationInfo(out RegisteredDocumentInfo info)
        {
            // no eKasa server answered, so there is no server error either
            info = new RegisteredDocumentInfo { ServerErrorMessage = "" };
            return 0;
        }

        public int GetData(EFoxData data, int index, out string value)
        {
            decimal[] figures = { dayBegin, dayIn, dayOut };
            value = Amount(figures[(int)data]);
            return 0;
        }

        public int SendSimpleCommand(SimpleCommand command)
        {
            switch (command)
            {
                case SimpleCommand.ReportX:
                    PrintDay("X UZÁVIERKA");
                    break;
                case SimpleCommand.ReportZ:
                    PrintDay("DENNÁ UZÁVIERKA");
                    dayBegin = Drawer;
                    dayIn = dayOut = dayCash = 0;
                    break;
                case SimpleCommand.Reset:
                    if (receiptType != null) Print("DOKLAD ZRUŠENÝ", Separator);
                    receiptType = null;
                    receiptState = 1;
                    break;
                case SimpleCommand.Diagnostics:
                    Print("DIAGNOSTIKA", "Dátum a čas: " + Now.ToString("dd.MM.yyyy HH:mm:ss"), "Sadzby DPH: " + string.Join("  ", VatRates),
                        "Platby: " + string.Join("  ", PaymentNames.Where(p => p != "")), "Neodoslané doklady: " + documents.Count, Separator);
                    break;
                case SimpleCommand.PrintUnsentDocuments:
                    Print("NEODOSLANÉ DOKLADY: " + documents.Count);
                    Print(documents.Select(d => d.Number + "  " + d.Date.ToString("dd.MM.yyyy HH:mm") + "  " + d.Okp + "  " + Amount(d.Sum)).ToArray());
                    Print(Separator);
                    break;
            }
            return 0;
        }

        static void PrintDay(string title)
        {
            Print(title, Now.ToString("dd.MM.yyyy HH:mm:ss"), "Počiatočný stav  " + Amount(dayBegin), "Vklady  " + Amount(dayIn),
                "Výbery  " + Amount(dayOut), "Hotovosť z dokladov  " + Amount(dayCash), "Stav pokladne  " + Amount(Drawer), Separator);
        }

        public int GetTextLogo(TextLogoType type, out string[] lines)
        {
            lines = Logos[(int)type].ToArray();
            return 0;
        }

        public int SetTextLogo(TextLogoType type, string[] lines)
        {
            Logos[(int)type] = Enumerable.Range(0, 9).Select(i => i < lines.Length ? lines[i] : "").ToArray();
            Print(type == TextLogoType.LogoTypeUpper ? "HLAVIČKA" : "PÄTA");
            Print(Logos[(int)type]);
            Print(Separator);
            return 0;
        }

        public int SetCurrentDate(DateTime date)
        {
            clockOffset = date - DateTime.Now;
            return 0;
        }

        public int GetDate(EFoxDate which, out DateTime? date)
        {
            date = Now;
            return 0;
        }

        public int DisplayTextAt(int column, int row, string text)
        {
            displayText = text;
            return 0;
        }

        public int GetInspectionRequest(InspectionRequestType type, out EFoxServiceEventInfo info)
        {
            info = new EFoxServiceEventInfo();
            if (type == InspectionRequestType.Inspection) info.ScheduledTime = madeOn.AddYears(1);
            else info.BatteryRemainingDays = (madeOn.AddYears(5) - Now.Date).Days;
            return 0;
        }

        static string Amount(decimal value)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture);
        }

        static void Print(params string[] lines)
        {
            File.AppendAllLines(Path.Combine(Directory.GetCurrentDirectory(), "EFOXPAPER.TXT"), lines);
        }
    }
}
