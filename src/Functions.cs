/*
 * Static helpers for a WPF point-of-sale screen that drives a fiscal printer. The printer helpers
 * call the shared NetEFA.oFP object, which must be assigned before they run. A nonzero return code
 * is shown in a message box (through NetEfoxMessageBox, with Slovak text) and the helper returns a
 * fallback value instead of throwing. A second group copies xBase-style string, date and file-name
 * functions with 1-based positions: InStr, SubStr, SubStr2 and SubStr3 are the building blocks of
 * the GetFile* path splitters. The rest builds DataGrid styles, reads the selected grid row,
 * appends error logs, pumps the dispatcher and starts the App; code that touches WPF objects must
 * run on the thread that owns them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using System.Data;
using Elcom.FiscalPrinterComm;
using System.Globalization;

/// <summary>
/// Stateless apart from the public static fields below, which any caller can read or replace at any
/// time.
/// </summary>
public static class Functions
{
    /// <summary>
    /// Shared printer wrapper whose oFP member is used by every printer helper here except
    /// NetEFoxGetTaxRate, which takes its printer as an argument. It stays null until something
    /// assigns it, so those helpers need it set first.
    /// </summary>
    public static NetEFox22.NetEFox NetEFA;
    public static bool gSaleOK;
    public static EFoxLRInfo gEKInfo;
    public static string NetEFoxcFileName;
    public static string gMessage;

    /// <summary>
    /// Ends the open fiscal receipt on NetEFA.oFP. A failure is only reported in a message box and
    /// is not returned, so callers cannot tell from this method whether the receipt was closed.
    /// </summary>
    public static void NetEFoxCloseRec()
    {
        // Close the receipt, even if something is printed on fiscal journal

        int nErr;
        // The true argument asks the printer to close the receipt, as the comment above says, even
        // if something is already printed on the fiscal journal.
        nErr = NetEFA.oFP.EndFiscalReceipt(true);
        if (nErr != 0)
        {
            NetEfoxMessageBox(nErr, "EndFiscalReceipt");
        }
        return;
    }

    /// <summary>
    /// Returns the state of the last printer transaction as the name of its State value, or a fixed
    /// Slovak fallback text after showing the error.
    /// </summary>
    public static string EFoxLastTStatus()
    {
        //--------------------------------- Emptystring tells to get the status of
        //                                  the last transaction            
        string lastTStatus = "Neznamy STATUS";
        EFoxTransactionInfo transactionInfo;
        Int32 ret = 0;

        // An empty transaction id selects the last transaction, as the comment above says;
        // transactionInfo is only read when ret is 0.
        ret = NetEFA.oFP.GetTransactionStatus("", out transactionInfo);
        if (ret != 0)
        {
            NetEfoxMessageBox(ret, "Trans.status");
            // Replaces the initial fallback with a second fixed text, so the caller gets a
            // non-empty string on failure and no error code.
            lastTStatus = "Neznamy stav";
        }
        else
        {
            lastTStatus = transactionInfo.State.ToString();
        }
        return (lastTStatus);
    }


    /// <summary>
    /// Reads the printer's EndingTotal property and maps it to a state name. It returns an empty
    /// string when the read fails, so callers can tell a read error ("") apart from an unmapped
    /// value ("UNKNOW").
    /// </summary>
    public static string NetEfoxGetFPState()
    {

        int ret;
        string FPState = "";
        Int32 EndingTotal = 0;
        ret = NetEFA.oFP.GetProperty(EFoxProperty.EndingTotal, out EndingTotal);
        if (ret != 0)
        {
            NetEfoxMessageBox(ret, "Get status");
        }
        else
        {
            // Switches on the text of the number, so 1 gives "MONITOR", 4 gives
            // "FISCAL_RECEIPT_ENDING", and 0, 5 or a negative value all give "UNKNOW".
            switch (EndingTotal.ToString())
            {
                case "1":
                    FPState = "MONITOR";
                    break;
                case "2":
                    FPState = "FISCAL_RECEIPT";
                    break;
                case "3":
                    FPState = "FISCAL_RECEIPT_TOTAL";
                    break;
                case "4":
                    FPState = "FISCAL_RECEIPT_ENDING";
                    break;
                default:
                    FPState = "UNKNOW";
                    break;
            }
        }

        return (FPState);
    }

    /// <summary>
    /// Walks the printer's VAT table from index 1 and returns the first index whose TaxType name is
    /// SIMPLEINVOICE in any letter case. It returns 0 when no entry matches, when the table is
    /// empty, or when a read fails before a match is found.
    /// </summary>
    public static int EFoxGetInvoiceID()
    {
        //gets EFox code for the invoice
        int i;
        int nVatRates = GetNumVatRates();
        int ret;
        string Description;
        TaxType Type;

        int nInvoiceID = 0;

        for (i = 1; i <= nVatRates; i++)
        {
            ret = NetEFA.oFP.GetVatEntry(i, out Type, out Description);
            if (ret != 0)
            {
                // A failed read ends the search, so a match at a later index is not reached and 0
                // is returned.
                break;
            }

            // Compares the enum's name after upper-casing. A TaxType member spelled SimpleInvoice
            // therefore matches.
            if (Type.ToString().ToUpper() == "SIMPLEINVOICE")
            {
                nInvoiceID = i;
                break;
            }
        }

        return nInvoiceID;


    }



    /// <summary>
    /// Returns the printer's VAT-rate count. It returns 0 when the read fails, when the text is
    /// null or empty, or when the text is not a valid Int32; no message box is shown.
    /// </summary>
    public static int GetNumVatRates()
    {
        string xStr;
        int ret = NetEFA.oFP.GetProperty(EFoxProperty.NumVatRates, out xStr);
        if (ret != 0 || string.IsNullOrEmpty(xStr))
        {
            return 0;
        }
        int num;
        try
        {
            num = Convert.ToInt32(xStr);
        }
        catch
        {
            return 0;
        }
        return num;
    }

    /// <summary>
    /// Builds one receipt line. The constructor takes the name, line total and tax index, and
    /// quantity, special regulation, unit price, unit name and original document reference are set
    /// afterwards. Callers choose taxIndex, for example from EFoxGetInvoiceID or NetEFoxGetTaxRate.
    /// </summary>
    public static EFoxItemValues MEFoxItems(string cNazov, decimal nSumaCelkom, int taxIndex, decimal nMnoz, SpecialRegulationType specReg, decimal nJednCena, string cMJ, string origDok)
    {
        EFoxItemValues item = new EFoxItemValues(cNazov, nSumaCelkom, taxIndex);
        item.Quantity = nMnoz;
        item.SpecialRegulation = specReg;
        item.UnitPrice = nJednCena;
        item.UnitName = cMJ;
        item.OriginalDocumentReference = origDok;
        return item;
    }

    /// <summary>
    /// Lists the printer's payment entries as display strings. It returns an empty list after
    /// reporting a failed count read.
    /// </summary>
    public static List<string> NetEfoxGetPaymentsList()
    {
        int ret = 0;
        string NumPayments;
        List<string> PaymentsList = new List<string>();
        Int32 i = 0;
        ret = NetEFA.oFP.GetProperty(EFoxProperty.NumPayments, out NumPayments);
        if (ret != 0)
        {
            NetEfoxMessageBox(ret, "NumPayments..");
            return PaymentsList;
        }

        PaymentType PayType;
        string PayName;
        // The count text is converted with Convert.ToInt16 and no try block, unlike the VAT-rate
        // helpers, so text that is not a number throws here.
        if (Convert.ToInt16(NumPayments) > 0)
        {
            Int16 HowMany = Convert.ToInt16(NumPayments);
            for (i = 1; i <= HowMany; i++)
            {
                ret = NetEFA.oFP.GetPaymentEntry(i, out PayType, out PayName);
                if (ret == 0 && PayName != string.Empty)
                {
                    // Each entry reads "index :name/type". For example, entry 2 with name X gives
                    // "2 :X/" followed by the PaymentType name. Entries whose read failed or whose
                    // name is empty are skipped, so list positions need not match printer indices.
                    PaymentsList.Add(i.ToString() + " :" + PayName + "/" + PayType.ToString());
                }
            }
        }
        return PaymentsList;
    }

    /// <summary>
    /// Same walk as EFoxGetInvoiceID, but against the printer passed in and collecting every entry.
    /// Each entry becomes an EFoxVR of (index text, TaxType name, description).
    /// </summary>
    public static List<EFoxVR> NetEFoxGetTaxRate(FiscalPrinter oFP)
    {
        List<EFoxVR> TaxRate = new List<EFoxVR>();
        string NumVatRates = "";
        Int32 ret = 0;
        int i = 0;
        ret = oFP.GetProperty(EFoxProperty.NumVatRates, out NumVatRates);
        if (ret != 0)
        {
            NetEfoxMessageBox(ret, "Num vat rates..");
            return TaxRate;
        }

        int Poc;
        try
        {
            // A count that cannot be parsed becomes 0 and yields an empty list without a message,
            // unlike a failed property read, which is reported.
            Poc = Convert.ToInt16(NumVatRates);
        }
        catch
        {
            Poc = 0;
        }

        if (Poc == 0)
        {
            return TaxRate;
        }

        i = 0;
        TaxType Type;
        string Description = "";
        for (i = 1; i <= Poc; i++)
        {
            // Entries whose read fails are skipped and do not end the loop, so the returned list
            // can have gaps against the printer's 1-based indices.
            ret = oFP.GetVatEntry(i, out Type, out Description);
            if (ret == 0 && Type.ToString() != string.Empty)
            {
                TaxRate.Add(new EFoxVR(i.ToString(), Type.ToString(), Description));

            }
        }

        return TaxRate;
    }


    /// <summary>
    /// Rounds to two decimals, then to the nearest multiple of 0.05 by looking at the last
    /// hundredths digit. A digit of 0 or 5 is kept, 1–2 rounds down to 0, 3–4 up to 5, 6–7 down to
    /// 5, and 8–9 up to the next ten. Worked examples: 1.23 → 1.25, 1.27 → 1.25, 1.28 → 1.30, 1.22
    /// → 1.20.
    /// </summary>
    public static decimal NetEkasaRound(decimal xDec)
    {
        decimal nRes;
        nRes = 0;
        // Negative amounts are rounded as their absolute value and the sign is put back, so −1.23
        // gives −1.25 and rounding is symmetric about zero.
        if (xDec < 0) return -NetEkasaRound(-xDec);
        xDec = Math.Round(xDec, 2, MidpointRounding.AwayFromZero);
        // "F2" always writes exactly two decimals, so the last character is the hundredths digit
        // whatever the culture's decimal separator is.
        string zDec = xDec.ToString("F2").Trim();

        int nPoz = zDec.Length - 1;
        int xDec1 = Convert.ToInt16(zDec.Substring(nPoz));

        if (xDec1 == 5 || xDec1 == 0) return xDec;
        if (xDec1 < 3)   //--- ok
        {
            // Digit 1–2: subtracts the digit in hundredths, e.g. 1.22 → (122 − 2) / 100 = 1.20.
            nRes = ((xDec * 100) - xDec1) / 100;
        }
        else if ((xDec1 > 2) && (xDec1 < 5))   //-- ok
        {
            // Digit 3–4: adds up to the next 5, e.g. 1.23 → (123 + 5 − 3) / 100 = 1.25.
            nRes = ((xDec * 100) + 5 - xDec1) / 100;
        }
        else if ((xDec1 > 5) && (xDec1 < 8))  //--- ok
        {
            // Digit 6–7: steps down to 5, e.g. 1.27 → (127 − 2) / 100 = 1.25.
            nRes = ((xDec * 100) - (xDec1 - 5)) / 100;
        }
        else if (xDec1 > 7)     //-- ok
        {
            // Digit 8–9: steps up to the next ten, e.g. 1.28 → (128 + 2) / 100 = 1.30.
            nRes = ((xDec * 100) + (10 - xDec1)) / 100;

        }
        else nRes = xDec;

        return nRes;
    }


    /// <summary>
    /// Lets queued dispatcher work run inside a long loop on the UI thread. A nested frame is
    /// pushed and a Background-priority callback is queued that ends it. Everything of higher
    /// priority, such as input and rendering, runs first, then PushFrame returns.
    /// </summary>
    public static void DoEvents()
    {
        DispatcherFrame frame = new DispatcherFrame();
        // Background priority is what makes the exit wait until the higher-priority queue is
        // drained; queuing ExitFrames at a higher priority would end the frame before pending work
        // ran.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
        System.Windows.Threading.Dispatcher.PushFrame(frame);






    }

    /// <summary>
    /// Setting Continue to false makes the PushFrame call in DoEvents return once this callback
    /// finishes.
    /// </summary>
    public static object ExitFrames(object f)
    {
        ((DispatcherFrame)f).Continue = false;

        return null;
    }



    //  parameter Header - header of the MessageBox
    public static void NetEfoxMessageBox(string xMessage, string xHeader)
    {
        MessageBox.Show(xMessage, xHeader);
    }
    /// <summary>
    /// Looks up the printer library's Slovak text for the error code and shows it with the given
    /// caption.
    /// </summary>
    public static void NetEfoxMessageBox(int nErr, string xHeader)
    {
        string xMessage = "";

        FiscalPrinter.GetErrorMessage(MessageLanguage.Slovak, nErr, out xMessage);

        MessageBox.Show(xMessage, xHeader);


    }

    //------------------------------------------------------< NetEfoxGetCTID >---
    
	//	Generate CTID - transaction number YYMMDDhhmmss from the current date and time:
	//	two-digit year, two-digit month, two-digit day, two-digit hour,
	//	two-digit minute and two-digit second.
	public static string NetEfoxGetCTID()
    {
        // The time is read once, so all six parts come from the same instant and cannot straddle a
        // second or midnight rollover.
        DateTime date = DateTime.Now;

        string result = "";
        // Invariant culture with "HH" gives a two-digit 24-hour clock, so the Substring offsets 0,
        // 3 and 6 always hit hours, minutes and seconds.
        string gettime = date.ToString("HH:mm:ss", DateTimeFormatInfo.InvariantInfo);

        string mesiac = date.Month.ToString("D2");
        string den = date.Day.ToString("D2");
        string hodina = (gettime.Substring(0, 2));
        string minuta = (gettime.Substring(3, 2));
        string secunda = (gettime.Substring(6, 2));

        // Characters 3–4 of a four-digit year give its last two digits. The result is always 12
        // digits in year, month, day, hour, minute, second order, so two ids made within the same
        // second are equal.
        result = date.Year.ToString().Substring(2, 2) + mesiac + den + hodina + minuta + secunda;

        return result;
    }

    /// <summary>
    /// Asks a yes/no question and returns the Slovak word "Ano" for yes or "Nie" for anything else,
    /// including closing the box. Callers compare against these strings. TextBoxAN does the same
    /// with a warning icon.
    /// </summary>
    public static string NetEfoxTextBoxAN(string xHeader, string xText)
    {
        string TextBoxAN = "Nie";
        if (System.Windows.MessageBox.Show(xText, xHeader, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
        {
            TextBoxAN = "Ano";
        }
        return TextBoxAN;
    }


    public static string gWD;

    /// <summary>
    /// Returns the process's current directory. Any code that changes it changes later results,
    /// including WorkDir.
    /// </summary>
    public static string GetCurrentDir()
    {

        string path = Directory.GetCurrentDirectory();
        return (path);
    }


    //   ==========================================================< GetFileDir >==
    //
    //   <Description>
    //
    //	returns the directory part of the file name without the trailing backslash
    //
    //       file = C:\babipom\efa2.efe	GetFileDir(file)	returns		C:\babipom
    // ===============================================================================
    public static string GetFileDir(string FileName)
    {
        // Scans back from the last character to the nearest '\' or ':', using 1-based positions.
        // For C:\babipom\efa2.efe the scan stops at position 11, the backslash after babipom.
        uint nLen;
        nLen = SLen(FileName);
        while ((nLen > 0) && !(InStr(SubStr3(FileName, nLen, 1), "\\:")))
        {
            nLen = nLen - 1;
        }

        // Drops that backslash unless the character before it is itself '\' or ':'. So
        // C:\babipom\efa2.efe gives C:\babipom, while C:\x.txt keeps the root as C:\.
        if ((nLen > 1) && (SubStr3(FileName, nLen, 1) == "\\") && !(InStr(SubStr3(FileName, nLen - 1, 1), "\\:")))
        {
            nLen = nLen - 1;
        }


        // When no separator is found nLen is 0 and SubStr returns an empty string.
        string cRetVal = SubStr3(FileName, 1, nLen);

        return (cRetVal);
    }

    //	===========================================================< GetFileDrive >==
    //
    //   <Description>
    //
    //	returns the drive (C:) or the UNC share (\\server\share) of the file name
    // ===============================================================================
    public static string GetFileDrive(string FileName)
    {

        uint m, n;
        string RetVal;

        RetVal = "";


        // A drive letter needs at least three characters with ':' second, so "C:\a" gives "C:"
        // (upper-cased) but a bare "C:" gives "".
        if (SLen(FileName) >= 3 && SubStr3(FileName, 2, 1) == ":")
        {
            RetVal = Upper(SubStr3(FileName, 1, 2));
        }

        else if (SLen(FileName) >= 2 && (SubStr3(FileName, 1, 2) == "\\\\"))
        {
            // For a UNC name, m walks from position 3 counting backslashes until the second one.
            // For \\srv\shr\f the counter reaches 2 at position 10, the backslash after shr.
            n = 0; m = 3;
            while (m < SLen(FileName) && n < 2)
            {
                if (SubStr3(FileName, m, 1) == "\\")
                {
                    n = n + 1;
                }
                if (n < 2)
                {
                    m = m + 1;
                }
            }
            // Stepping back past that backslash gives \\srv\shr. If there is no second backslash,
            // the loop ends at the last character and the whole name is returned.
            if (SubStr3(FileName, m, 1) == "\\")
            {
                m = m - 1;
            }
            RetVal = SubStr3(FileName, 1, m);
        }

        return (RetVal);

    }

    //	===========================================================< GetFileExt >==
    //
    //   <Description>
    //
    //           GetFileExt()  - extract .extension
    // ===============================================================================


    public static string GetFileExt(string FileName)
    {
        uint nLen;
        string cRetVal = "";
        nLen = SLen(FileName);
        // Scans back to the nearest '\', ':' or '.'. Only a dot found before any separator counts
        // as an extension, so C:\a.b\file gives "".
        while ((nLen > 0) && !(InStr(SubStr3(FileName, nLen, 1), "\\:.")))
        {
            nLen = nLen - 1;
        }
        if ((nLen > 0) && (SubStr3(FileName, nLen, 1) == "."))
        {
            // SubStr2 is 1-based and keeps the dot, so efa2.efe gives ".efe", and a name ending in
            // a dot gives ".".
            cRetVal = SubStr2(FileName, nLen);
        }

        return cRetVal;

    }

    //	==========================================================< GetFileInfo >=
    //
    //   <Description>
    //
    //       extracts original filename with its extension
    //
    // ===============================================================================

    public static string GettFileInfo(string cPath)
    {

        // Combines GetFileName and GetFileExt. Both split at the last dot, so C:\babipom\efa2.efe
        // gives efa2.efe and a.b.c gives a.b.c again; a path ending in a separator gives "".
        string cFullNameOnly = GetFileName(cPath);
        string cFileExt2 = GetFileExt(cPath);
        string cLocal = cFullNameOnly + cFileExt2;

        return cLocal;

    }

    //	==========================================================< GetFileName >=
    //
    //   <Description>
    //
    //	returns file name without path and extension
    //
    //	file = C:\babipom\efa2.efe		GetFileName(file)	returns efa2
    // ===============================================================================
    public static string GetFileName(string FileName)
    {
        uint nLen;
        nLen = SLen(FileName);
        // Same backward scan as GetFileDir; nLen ends on the last separator or at 0 when there is
        // none.
        while ((nLen > 0) && !(InStr(SubStr3(FileName, nLen, 1), "\\:")))
        {
            nLen = nLen - 1;
        }
        // nLen + 1 is the first character after the separator, so the folder part is dropped; a
        // trailing backslash leaves an empty string.
        string myValue = SubStr2(FileName, nLen + 1);
        // RAt is 1-based and returns 0 when there is no dot. The name is cut just before the last
        // dot, so .hidden gives "" and a.b.c gives a.b.
        nLen = RAt(".", myValue);
        if (nLen != 0)
        {
            myValue = SubStr(myValue, 1, nLen - 1);
        }
        return myValue;
    }

    //	==========================================================< GetFilePath >=
    //
    //   <Description>
    //
    //	returns file path
    //
    //	file = C:\babipom\efa2.efe	GetFilePath(file)	returns		C:\babipom\
    // ===============================================================================
    public static string GetFilePath(string FileName)
    {
        uint nLen;

        nLen = SLen(FileName);

        // Unlike GetFileDir this keeps the trailing separator: C:\babipom\efa2.efe gives
        // C:\babipom\, and a bare file name gives "".
        while ((nLen > 0) && !(InStr(SubStr3(FileName, nLen, 1), "\\:")))
        {
            nLen = nLen - 1;
        }

        string myValue = SubStr3(FileName, 1, nLen);

        return myValue;
    }

    //	==============================================================< InStr >=
    public static bool InStr(string cSearch, string c)
    {
        // Note the order: the result is whether the second argument contains the first. So
        // InStr(ch, "\\:") tests whether ch is a backslash or a colon. An empty first argument
        // always matches, and a null argument returns false.
        if (cSearch == null || c == null) return false;
        return c.Contains(cSearch);
    }

    //	==============================================================< Empty >=
    public static bool Empty(object o)
    {
        // Only null, int, uint and string are handled. Null, 0 and blank strings count as empty,
        // and any other type throws. FabGetTempFile relies on the string case for its default
        // path.
        if (o == null) return true;

        if (o.GetType() == typeof(int))
        {
            return ((int)o == 0);
        }

        else if (o.GetType() == typeof(UInt32))
        {
            return ((UInt32)o == 0);
        }

        else if (o.GetType() == typeof(string))
        {
            return Empty((string)o);
        }

        throw new Exception("FabToys Exception");
    }

    //	==============================================================< Empty >=
    public static bool Empty(string c)
    {
        char ch;
        // A string is empty when it is null, has length 0, or holds only tab, line feed, carriage
        // return or space; other whitespace, such as a non-breaking space, counts as content.
        if (string.IsNullOrEmpty(c)) return true;

        for (int i = 0; i <= c.Length - 1; i++)
        {
            ch = c[i];
            if (ch != '\t' && ch != '\n' && ch != '\r' && ch != ' ') return false;
        }

        return true;
    }

    //	===============================================================< SLen >=
    public static uint SLen(string c)
    {
        // Expects a non-null string. The uint result feeds the 1-based helpers, which cast it back
        // to int.
        return (uint)c.Length;
    }

    //   ============================================================< SubStr2 >=
    public static string SubStr2(string c, UInt32 wLen)
    {
        // 1-based start: SubStr2("abc", 2) gives "bc". A start of 0 throws, and length + 1 gives
        // "".
        return c.Substring((int)wLen - 1);
    }

    //	==========================================================< SubStr3 >=
    public static string SubStr3(string c, UInt32 iStart, UInt32 wLen)
    {
        return SubStr(c, (int)iStart, (int)wLen);
    }

    //   ============================================================< SubStr >=
    public static string SubStr(string c, uint iStart, uint wLen)
    {
        return SubStr(c, (int)iStart, (int)wLen);
    }

    //	=============================================================< SubStr >=
    public static string SubStr(string c, int iStart, int wLen)
    {
        // 1-based xBase substring. A start past the end gives "", a negative length means "to the
        // end", and the length is clipped to what remains: SubStr("abcdef", 5, 10) gives "ef". The
        // start must be at least 1.
        if (iStart > c.Length)
            return "";

        if (wLen < 0)
            wLen = c.Length;

        // c.Length − iStart + 1 is the number of characters from the 1-based start to the end.
        return c.Substring(iStart - 1, Math.Min(c.Length - iStart + 1, wLen));

    }

    //   ============================================================< Upper >=
    public static string Upper(string s)
    {
        return s.ToUpper();
    }
    //   ============================================================< Lower >=
    public static string Lower(string s)
    {
        return s.ToLower();
    }

    //	==============================================================< At >=
    public static uint At(string cSearch, string c)
    {
        // Returns the 1-based position of the first match, or 0 when there is none: −1 cast to
        // uint plus 1 wraps to 0 in the default unchecked context.
        return (uint)c.IndexOf(cSearch) + 1;
    }

    //	===============================================================< RAt >=
    public static uint RAt(string cSearch, string c)
    {
        // The cast is applied after adding 1, so a missing match gives 0 directly and a match
        // gives its 1-based position.
        return (uint)(c.LastIndexOf(cSearch) + 1);
    }

    //	===========================================================< StrTran >=
    public static string StrTran(string c, string cSearch, string cReplace)
    {
        return c.Replace(cSearch, cReplace);
    }

    // ==========================================================< AllTrim >=
    public static string AllTrim(string c)
    {
        return c.Trim();
    }

    //	============================================================< At2 >=

    public static uint At2(String search, string c)
    {
        // Same result as At.
        return (uint)c.IndexOf(search) + 1;
    }

    //   ============================================================< File >=
    public static bool File(string c)
    {
        // File.Exists returns false for directories and for paths that cannot be checked.
        return System.IO.File.Exists(c);
    }
    //	==========================================================< StrZero >=
    public static string StrZero(int nNumber, int nSize)
    {
        // Builds a "D" format with the size, so StrZero(7, 3) gives "007". Longer values are not
        // cut, and a negative number keeps its sign in front of the zeros.
        string f = "D";
        f += nSize.ToString();
        string result = nNumber.ToString(f);
        return result;
    }

    //	==========================================================< NTrim >=
    public static	string NTrim(Int64 nVal)
    {
	    return nVal.ToString();
    }
    //	==========================================================< Max >=
    public static int Max(int n, int m)
    {
        return Math.Max(n, m);
    }

    //	==========================================================< Max >=
    public static Int64 Max(Int64 n, Int64 m)
    {
        return Math.Max(n, m);
    }
    //	==========================================================< Integer >=
    public static int Integer(int nValue)
    {
        return nValue;
    }

    //	==========================================================< Integer >=
    public static int Integer(double nValue)
    {
        // Truncates toward zero: 2.7 gives 2 and −2.7 gives −2. Values outside the int range are
        // not checked before the cast.
        if (nValue > 0)
            return (int)Math.Floor(nValue);
        else if (nValue < 0)
            return (int)Math.Ceiling(nValue);
        else
            return (0);
    }

    //	=============================================================< GetPercent >=
	//	be careful with integer math - returned percent is also integer
    public static Int64 GetPercent(Int64 VALUE, Int64 Maximum)
    {
        Int64 RetVal;

        // Integer division, so 7 of 9 gives 700 / 9 = 77, with no rounding up. A maximum of 0
        // gives 0 instead of throwing.
        if (Maximum == 0)
            RetVal = 0;
        else
            RetVal = VALUE * 100 / Maximum;

        return (RetVal);
    }


    //	===========================================================< GetTempFile >=
    public static bool FabGetTempFile(ref string cTempFile, string cPrefix = "Fab", string cTempPath = "")
    {
        string path;
        string tempFileName;
        bool RetVal = false;

        // An empty or blank path falls back to the user's temp folder.
        if (Empty(cTempPath))
        {
            path = Path.GetTempPath();
        }
        else
        {
            path = cTempPath;
        }

        // The GUID makes each name unique, so no existing file is overwritten; the default name
        // looks like Fab<guid>.tmp.
        tempFileName = cPrefix + Guid.NewGuid().ToString() + ".tmp";
        cTempFile = Path.Combine(path, tempFileName);

        try
        {
            // Creates an empty file to prove the folder is writable. cTempFile is set even when
            // this fails and false is returned.
            StreamWriter writer = new StreamWriter(cTempFile);
            writer.Close();
            RetVal = true;
        }
        catch
        {
            RetVal = false;
        }

        return (RetVal);
    }


    //	===========================================================< InfoBox >=
    public static void InfoBox(string Caption, string Message)
    {
        
        MessageBox.Show(Message, Caption);
    }

    //	==========================================================< TextBoxAN >=
    public static string TextBoxAN(string cCaption, string cMessage)
    {
        string RetVal;

        // Returns the Slovak word "Ano" only for Yes and "Nie" for No, so callers test the text
        // and not a bool.
        if (MessageBox.Show(cMessage, cCaption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
        {
            RetVal = "Ano";
        }
        else
        {
            RetVal = "Nie";
        }

        return (RetVal);
    }



    //   ============================================================< Space >=
    public static string Space(int nPoc)
    {
        return Replicate(" ", nPoc);
    }

    //	===========================================================< Replicate >=
    public static string Replicate(string cZnak, int nPoc)
    {
        // Appends cZnak nPoc times; zero or a negative count gives "". Space(3) gives three
        // spaces.
        int i = 1;
        string cRetVal = "";
        for (i = 1; i <= nPoc; i++)
        {
            cRetVal += cZnak;
        }

        return cRetVal;
    }

    public static int Asc(string xChar)
    {
        // Convert.ToChar(string) requires exactly one character and throws otherwise. The result
        // is that character's UTF-16 code.
        int nRes = Convert.ToChar(xChar);
        return (nRes);
    }

    // ==========================================================< MAllTrim >=
    public static string MAllTrim(string cVal)
    {
        return cVal.Trim();
    }

    // ==========================================================< MUpper >=
    public static string MUpper(string cVal)
    {
        return cVal.ToUpper();
    }

    //   ============================================================< MSubStr >=
    public static string MSubStr(string c, int nStart, int nLength)
    {
        if ((c != null))
        {
            // A start of 0 is treated as 1. A null input is returned as null.
            if ((nStart == 0))
            {
                nStart = 1;
            }

            if ((nStart < 0))
            {
                // A negative start counts from the end: −3 on "abcdef" becomes position 4, so
                // MSubStr("abcdef", −3, −1) gives "def".
                nStart = (c.Length + nStart) + 1;
            }

            if ((nLength < 0))
            {
                nLength = c.Length;
            }

            // A start outside the string after adjustment gives "", and the length is clipped like
            // in SubStr.
            if ((nStart <= c.Length && nStart > 0))
            {
                nLength = Math.Min((c.Length - nStart) + 1, nLength);
                c = c.Substring((nStart - 1), nLength);
            }

            else
            {
                c = "";
            }

        }

        return (c);
    }

    //   ============================================================< xSubstr >=
    public static string xSubstr(string cText, int nStart, int nPoc)

    {
        // Converts a 1-based start to 0-based; 0 is kept as 0. The count is only clipped when it
        // exceeds the whole text length: xSubstr("abcdef", 2, 10) gives "bcdef". A count that fits
        // the text but runs past its end throws.
        if (nStart > 0)
        {
            nStart -= 1;
        }
        if (nPoc > cText.Length)
        {
            nPoc = cText.Length - nStart;
        }
        string cRetVal = cText.Substring(nStart, nPoc);

        return cRetVal;
    }

    //   ============================================================< Right >=
    public static string Right(string cText, int nPoc)

    {
        // Last nPoc characters: Right("abcdef", 2) gives "ef". nPoc must not exceed the length.
        string cRetVal = cText.Substring(cText.Length - nPoc, nPoc);

        return cRetVal;
    }


    //   ============================================================< MAT >=
    public static int MAT(string cSearch, string cTarget)
    {
        // 0-based position, or −1 when not found, unlike At and At2, which are 1-based with 0 for
        // no match.
        return cTarget.IndexOf(cSearch);
    }
    public static string Str(decimal nNum, int nLength, int nDec)
    {
        // xBase-style Str: fixed decimals, then left-padded to the width. Str(3.14159m, 8, 2)
        // gives "    3.14". Wider values are not cut, and the decimal separator follows the
        // current culture.
        string xFormat = nNum.ToString("F" + nDec.ToString().Trim());
        string nRetVal = xFormat.PadLeft(nLength);
        return nRetVal;
    }
    public static string MStrTran(string cTarget, string cSearch, string cReplace)
    {
        return cTarget.Replace(cSearch, cReplace);

    }

    // ==========================================================< WorkDir >=
    public static string WorkDir()
    {
        // Current directory plus a backslash, ready for appending a file name.
        string cRetVal = Directory.GetCurrentDirectory() + "\\";
        return cRetVal;

    }

    // ==========================================================< MemoWrit >=
    public static void MemoWrit(string cPath, string cContent)
    {
        // Creates or overwrites the file with the whole text.
        System.IO.File.WriteAllText(cPath, cContent);
    }

    // ==========================================================< MemoRead >=
    public static string MemoRead(string cPath)
    {
        // Reads the whole file; it throws if the file is missing.
        return System.IO.File.ReadAllText(cPath);
    }

    public static string PadCenter(string cVal, int nDl)
    {
        int i; int w; int w1;
        string c2;
        string myValue = "";

        // The width is measured on the trimmed text, but the untrimmed text is padded with half
        // the spare width on each side (integer division). So "abc" in 6 gives " abc " of length
        // 5.
        if (cVal.Trim().Length <= nDl)
        {
            w = nDl - cVal.Trim().Length;
            w1 = Convert.ToInt16((w / 2).ToString());
            for (i = 1; i <= w1; i++)
            {
                myValue += " ";
            }

            c2 = myValue + cVal + myValue;

            // When surrounding spaces in cVal make the padded text too long, only one leading
            // character is dropped.
            if (c2.Length > nDl)
            {
                c2 = c2.Substring(1);
            }
        }

        else
        {
            // Text longer than the width is cut to its first nDl characters.
            c2 = cVal.Substring(0, nDl);
        }
        return c2;
    }

    public static string Pad(string xText, int nLength)
    {
        // Pads with spaces on the right; text already longer is not shortened.
        return xText.PadRight(nLength, Convert.ToChar(" "));
    }

    // ==========================================================< MStrZero >=
    public static string MStrZero(int nNum, int nLength)
    {
        string xres = nNum.ToString().Trim();
        // Left-pads the decimal text with zeros: MStrZero(42, 5) gives "00042". Longer numbers are
        // not cut.
        return xres.PadLeft(nLength, Convert.ToChar("0"));
    }

    //	===========================================================< MemoWritSr >=
    public static void MemoWritSr(string cPath, string cContent)
    {
        // The writer is disposed, so the file is flushed and closed even if Write throws. An
        // existing file is overwritten.
        using (StreamWriter myFile = new StreamWriter(cPath))
        {
            myFile.Write(cContent);
        }
    }

    //	===========================================================< MemoReadSr >=
    public static string MemoReadSr(string cPath)
    {
        string myValue;
        // StreamReader detects a byte-order mark when present and otherwise reads UTF-8.
        using (StreamReader myFile = new StreamReader(cPath))
        {
            myValue = myFile.ReadToEnd();
        }
        return myValue;

    }

    //	===========================================================< DirMake >=
    public static DirectoryInfo DirMake(string cDir)
    {
        // Creates every missing parent folder, and does not fail if the folder already exists.
        return Directory.CreateDirectory(cDir);
    }

    //   ============================================================< IsFile >=
    public static bool IsFile(string cPath)
    {
        return System.IO.File.Exists(cPath);
    }

    //	==========================================================< TestUA >=
    public static string TestUA(string cVal)
    {

        int i, iCp;
        string myValue = "";

        myValue = "";
        iCp = cVal.Length;
        for (i = 0; i <= iCp - 1; i++)
        {

            string cCl = cVal.Substring(i, 1);
            // Checks each character's ASCII byte. Characters outside ASCII become '?', so they
            // never match and are copied unchanged.
            byte[] asciiBytes = ASCIIEncoding.ASCII.GetBytes(cCl);
            // A double quote (34) and an apostrophe (39) are both replaced by two apostrophes, so
            // a"b gives a''b.
            if (asciiBytes[0] == 34 || asciiBytes[0] == 39)
            {
                myValue += "''";

            }


            else
            {
                myValue += cCl;
            }

        }

        return myValue;

    }

    //	==========================================================< Time >=
    public static string Time()
    {
        // Long time format of the current culture; a one-digit hour such as 9:05:03 gets a leading
        // zero to make 09:05:03.
        string dtCas = System.DateTime.Now.ToLongTimeString();
        if (dtCas.Length < 8) dtCas = "0" + dtCas;
        return dtCas;
    }


    //   ============================================================< Today >=
    public static DateTime ToDay()
    {
        return DateTime.Today;
    }

    //	==========================================================< DTOC >=
    public static string DTOC(DateTime dDat)
    {
        string xDen = "";
        string xMesiac = "";


        xDen = dDat.Day.ToString().Trim();
        // Prepending "00" and skipping as many characters as the number has keeps two digits: "5"
        // gives "05" and "12" stays "12". The result is dd/MM/yyyy.
        xDen = ("00" + xDen).Substring(xDen.Length);

        xMesiac = dDat.Month.ToString().Trim();
        xMesiac = ("00" + xMesiac).Substring(xMesiac.Length);

        string xRok = dDat.Year.ToString();

        string xValue = xDen + "/" + xMesiac + "/" + xRok;

        return xValue;
    }

    //	==========================================================< DTOCW >=
    public static string DTOCW(DateTime dDat)
    {
        // Same dd/MM/yyyy output as DTOC.
        string xDen = "";
        string xMesiac = "";


        xDen = dDat.Day.ToString().Trim();
        xDen = ("00" + xDen).Substring(xDen.Length);

        xMesiac = dDat.Month.ToString().Trim();
        xMesiac = ("00" + xMesiac).Substring(xMesiac.Length);

        string xRok = dDat.Year.ToString();

        string xValue = xDen + "/" + xMesiac + "/" + xRok;

        return xValue;
    }

    public static DateTime CTODW(string cDat)
    {
        int nLn = cDat.Length;
        int x = 0;
        string xB = "";
        DateTime xVals;

        int nDen = 0;
        int nMes = 0;
        int nRok = 0;


        // A 10-character date is read by position as dd?MM?yyyy, so any separator works. Fields
        // that are not numbers or form an invalid date throw.
        if (nLn == 10)   //--- normal format
        {
            nDen = Convert.ToInt16(cDat.Substring(0, 2));
            nMes = Convert.ToInt16(cDat.Substring(3, 2));
            nRok = Convert.ToInt16(cDat.Substring(6, 4));
            xVals = new DateTime(nRok, nMes, nDen);

        }

        else if (nLn > 10)    //--- some other format
        {
            int i;

            // Longer input is read by dots: digits before the first dot give the day, digits
            // before the second give the month, and every later digit is collected.
            for (i = 0; i <= (nLn - 1); i++)
            {
                string kkk = cDat.Substring(i, 1);
                if (kkk == ".")
                {
                    x += 1;
                    if (x == 1)
                    {
                        nDen = Convert.ToInt16(xB);
                        xB = "";
                    }

                    else if (x == 2)
                    {
                        nMes = Convert.ToInt16(xB);
                        xB = "";
                    }
                }

                else
                {
                    // Non-digit characters are skipped, so a space or colon after the year does
                    // not break the parse.
                    if (Char.IsDigit(kkk, (kkk.Length - 1)))
                    {
                        xB += kkk;
                    }
                }
            }



            // Only the first four collected digits make the year, so a time after the year, as in
            // dd.MM.yyyy hh:mm, is ignored.
            nRok = Convert.ToInt16(xB.Substring(0, 4));
            xVals = new DateTime(nRok, nMes, nDen);
        }

        else
        {
            // Input shorter than 10 characters returns the default DateTime value instead of
            // throwing.
            xVals = new DateTime();
        }

        return (xVals);
    }


    //   ============================================================< MTime >=
    public static string MTime()
    {
        string cDateTime;
        // 24-hour time followed by the current culture's AM/PM designator, which may be empty.
        cDateTime = System.DateTime.Now.ToString("HH:mm:ss tt");
        return cDateTime;

    }

    //   ============================================================< Chr >=
    public static string CHR(int nVal)
    {
        string cRetVal = "";


        // Convert.ToByte throws for values outside 0–255. The result is the single character whose
        // UTF-16 code equals nVal.
        byte xB = Convert.ToByte(nVal);
        cRetVal = Convert.ToChar(xB).ToString();

        return cRetVal;
    }


    //   ============================================================< MyChar >=
    public static char MyChar(int nVal)
    {
        char cRetVal;

        // Same conversion as CHR, but returns a char instead of a one-character string.
        byte xB = Convert.ToByte(nVal);
        cRetVal = Convert.ToChar(xB);

        return cRetVal;
    }

    //   ============================================================< Ansi2Lat2 >=
    public static string Ansi2Lat2(string pText)
    {
        //  Replaces standard ANSI characters with standard MSDOS characters
        //         Otherwise the receipt printer won't print diacritic characters
        int x = 0;

        // The input is trimmed first, so surrounding spaces are lost even where no character is
        // mapped.
        string plValue = pText.Trim();
        int nLen = (plValue.Length - 1);

        string plChar;
        string plRetVal = "";

        for (x = 0; x <= nLen; x++)  //--- cyklus
        {
            plChar = plValue.Substring(x, 1);
            // Each character is compared in turn against a fixed list and replaced by CHR of a
            // listed code, so the output's char values are those codes. To reach the printer as
            // the same byte values, the string must be written with an encoding that keeps chars
            // 0–255 unchanged.
            if (plChar == "ü")
            {
                plRetVal += CHR(129);
            }


            else if (plChar == "é")
            {
                plRetVal += CHR(130);
            }

            else if (plChar == "ä")
            {
                plRetVal += CHR(132);
            }


            else if (plChar == "ù")
            {
                plRetVal += CHR(133);
            }

            else if (plChar == "ë")
            {
                plRetVal += CHR(137);
            }

            else if (plChar == "Õ")
            {
                plRetVal += CHR(138);
            }

            else if (plChar == "õ")
            {
                plRetVal += CHR(139);
            }

            else if (plChar == "Ä")
            {
                plRetVal += CHR(142);
            }

            else if (plChar == "É")
            {
                plRetVal += CHR(144);
            }

            else if (plChar == "Å")
            {
                plRetVal += CHR(145);
            }

            else if (plChar == "å")
            {
                plRetVal += CHR(146);
            }

            else if (plChar == "ô")
            {
                plRetVal += CHR(147);
            }

            else if (plChar == "ö")
            {
                plRetVal += CHR(148);
            }

            else if (plChar == "¼")
            {
                plRetVal += CHR(149);
            }

            else if (plChar == "¾")
            {
                plRetVal += CHR(150);
            }

            else if (plChar == "Ö")
            {
                plRetVal += CHR(153);
            }


            else if (plChar == "Ü")
            {
                plRetVal += CHR(154);
            }


            else if (plChar == "\u008D")
            {
                plRetVal += CHR(155);
            }

            else if (plChar == "\u009D")
            {
                plRetVal += CHR(156);
            }

            else if (plChar == "è")
            {
                plRetVal += CHR(159);
            }


            else if (plChar == "á")
            {
                plRetVal += CHR(160);
            }


            else if (plChar == "í")
            {
                plRetVal += CHR(161);
            }

            else if (plChar == "ó")
            {
                plRetVal += CHR(162);
            }

            else if (plChar == "ú")
            {
                plRetVal += CHR(163);
            }

            else if (plChar == "Ž")
            {
                plRetVal += CHR(166);
            }

            else if (plChar == "ž")
            {
                plRetVal += CHR(167);
            }

            else if (plChar == "È")
            {
                plRetVal += CHR(172);
            }

            else if (plChar == "Á")
            {
                plRetVal += CHR(181);
            }

            else if (plChar == "Ì")
            {
                plRetVal += CHR(183);
            }

            else if (plChar == "Ï")
            {
                plRetVal += CHR(210);
            }


            else if (plChar == "Ë")
            {
                plRetVal += CHR(211);
            }

            else if (plChar == "ï")
            {
                plRetVal += CHR(212);
            }

            else if (plChar == "Ò")
            {
                plRetVal += CHR(213);
            }


            else if (plChar == "Í")
            {
                plRetVal += CHR(214);
            }

            else if (plChar == "ì")
            {
                plRetVal += CHR(216);
            }

            else if (plChar == "Ù")
            {
                plRetVal += CHR(222);
            }

            else if (plChar == "Ó")
            {
                plRetVal += CHR(224);
            }


            else if (plChar == "Ô")
            {
                plRetVal += CHR(226);
            }

            else if (plChar == "ò")
            {
                plRetVal += CHR(229);
            }

            else if (plChar == "Š")
            {
                plRetVal += CHR(230);
            }

            else if (plChar == "š")
            {
                plRetVal += CHR(231);
            }

            else if (plChar == "À")
            {
                plRetVal += CHR(232);
            }

            else if (plChar == "Ú")
            {
                plRetVal += CHR(233);
            }

            else if (plChar == "à")
            {
                plRetVal += CHR(234);
            }

            else if (plChar == "ý")
            {
                plRetVal += CHR(236);
            }

            else if (plChar == "Ý")
            {
                plRetVal += CHR(237);
            }

            else if (plChar == "§")
            {
                plRetVal += CHR(245);
            }

            else if (plChar == "Ø")
            {
                plRetVal += CHR(252);
            }

            else if (plChar == "ø")
            {
                plRetVal += CHR(253);
            }

            else

            {
                // Characters not in the list, including plain ASCII, are copied as they are.
                plRetVal += plChar;
            }
        }     //--- end of for

        return plRetVal;
    }


    //   ============================================================< MyCrypt1 >=
    public static string MyCrypt1(string xText)
    {
        return xText;
    }

    //   ============================================================< BXSW >=
    public static string BXSW(DataGrid oDg, string cFieldName)
    {

        // The cast needs the grid to be bound to a DataView; other item types throw here.
        DataRowView x = (DataRowView)oDg.SelectedItem;
        string Val = "";
        DateTime dVal;
        string pp = "";

        // With no row selected, a Slovak message is shown and "" is returned, so callers cannot
        // tell this from an empty field.
        if (x == null)
        {
            MessageBox.Show("Nie je vybrany riadok tabulky.");
        }

        else
        {
            // Dates become dd.MM.yyyy with a zero-padded day and month. Other values are trimmed
            // text, and a DBNull gives "".
            if (x[cFieldName].GetType() == typeof(DateTime))
            {
                dVal = Convert.ToDateTime(x[cFieldName]);
                pp = dVal.Day.ToString().Trim();
                if (pp.Length == 1)
                {
                    Val = "0" + pp;
                }
                else
                {
                    Val = pp;
                }
                pp = dVal.Month.ToString().Trim();
                if (pp.Length == 1)
                {
                    Val = Val + ".0" + pp;
                }
                else
                {
                    Val = Val + "." + pp;
                }
                Val = Val + "." + (dVal.Year.ToString().Trim());
            }
            else
            {
                Val = x[cFieldName].ToString().Trim();
            }
        }
        return Val;
    }

    public static string BXSW(DataGrid oDg, int nIndex)
    {

        // Same as the name-based overload above, but selects the column by its position in the
        // row.
        DataRowView x = (DataRowView)oDg.SelectedItem;
        string Val = "";
        DateTime dVal;
        string pp = "";

        if (x == null)
        {
            MessageBox.Show("Nie je vybrany riadok tabulky.");
        }

        else
        {
            if (x[nIndex].GetType() == typeof(DateTime))
            {
                dVal = Convert.ToDateTime(x[nIndex]);
                pp = dVal.Day.ToString().Trim();
                if (pp.Length == 1)
                {
                    Val = "0" + pp;
                }
                else
                {
                    Val = pp;
                }
                pp = dVal.Month.ToString().Trim();
                if (pp.Length == 1)
                {
                    Val = Val + ".0" + pp;
                }
                else
                {
                    Val = Val + "." + pp;
                }
                Val = Val + "." + (dVal.Year.ToString().Trim());
            }
            else
            {
                Val = x[nIndex].ToString().Trim();
            }
        }
        return Val;
    }

    //   ============================================================< MCompress >=
    public static void MCompress(FileInfo FI)
    {
        // Removes the last four characters of the name, so log.txt writes log.gz next to it; a
        // name with a longer extension keeps part of it.
        string jmeno = FI.Name.Substring(0, (FI.Name.Length - 4));
        string path = FI.DirectoryName;
        string nazev = Path.Combine(path, jmeno + ".gz");

        using (FileStream toCompress = FI.OpenRead())
        {
            // Hidden files and files already ending in .gz are skipped, but the source is opened
            // either way.
            if (!((System.IO.File.GetAttributes(FI.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden) & FI.Extension != ".gz")
            {
                using (FileStream outFile = System.IO.File.Create(nazev))
                {
                    // Disposing the GZip stream before the output stream writes the gzip trailer;
                    // an existing .gz of the same name is overwritten by File.Create.
                    using (System.IO.Compression.GZipStream compressionStream = new System.IO.Compression.GZipStream(outFile, System.IO.Compression.CompressionMode.Compress))
                    {
                        toCompress.CopyTo(compressionStream);
                    }
                }
            }
        }
    }

    public static void SetHeader(DataGrid oDG)
    {
        // Header style with yellow text on gray, applied to every column header of the grid.
        Style headerStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
        headerStyle.Setters.Add(new System.Windows.Setter(DataGrid.ForegroundProperty, Brushes.Yellow));
        headerStyle.Setters.Add(new System.Windows.Setter(DataGrid.BackgroundProperty, Brushes.Gray));
        oDG.ColumnHeaderStyle = headerStyle;

        // Fixed header height in device-independent pixels.
        oDG.ColumnHeaderHeight = 23;

    }

    /// <summary>
    /// Returns the same header colours with right-aligned content, for assigning to single columns;
    /// SetHeader2Center does the same with centred content.
    /// </summary>
    public static Style SetHeader2Right()
    {
        Style headerStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
        headerStyle.Setters.Add(new Setter(DataGrid.ForegroundProperty, Brushes.Yellow));
        headerStyle.Setters.Add(new Setter(DataGrid.BackgroundProperty, Brushes.Gray));
        headerStyle.Setters.Add(new Setter(DataGrid.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
        return headerStyle;
    }

    public static Style SetHeader2Center()
    {
        Style headerStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
        headerStyle.Setters.Add(new Setter(DataGrid.ForegroundProperty, Brushes.Yellow));
        headerStyle.Setters.Add(new Setter(DataGrid.BackgroundProperty, Brushes.Gray));
        headerStyle.Setters.Add(new Setter(DataGrid.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
        return headerStyle;
    }

    /// <summary>
    /// Centres the text in each cell of the grid that uses this style.
    /// </summary>
    public static Style DataGridCellCenter()
    {
        Style cellStyle = new Style(typeof(System.Windows.Controls.DataGridCell));
        cellStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));


        return cellStyle;
    }

    public static Style DataGridCellRight()
    {
        Style cellStyle = new Style(typeof(System.Windows.Controls.DataGridCell));
        cellStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));

        // Besides right-aligned text, also centres the cell vertically and sets a green
        // background.
        cellStyle.Setters.Add(new Setter(DataGridCell.VerticalAlignmentProperty, VerticalAlignment.Center));
        cellStyle.Setters.Add(new Setter(TextBlock.BackgroundProperty, Brushes.Green));

        return cellStyle;
    }
    /// <summary>
    /// Uses the row selector without the gray background; the second overload lets the caller
    /// choose.
    /// </summary>
    public static void SetSelector(DataGrid oDG)
    {
        oDG.RowHeaderStyle = SelectorStyle(false);
    }
    public static void SetSelector(DataGrid oDg, bool lColor)
    {
        oDg.RowHeaderStyle = SelectorStyle(lColor);
    }
    public static Style SelectorStyle(bool lColor)
    {

        // Row-header style that shows a marker only on the selected row, through a trigger on
        // IsRowSelected.
        Style rowSelectorStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridRowHeader));
        if (lColor)
        {
            rowSelectorStyle.Setters.Add(new Setter(DataGridRowHeader.BackgroundProperty, Brushes.Gray));
        }

        // The Wingdings 3 font makes the "u" set below appear as a symbol glyph instead of a
        // letter.
        rowSelectorStyle.Setters.Add(new Setter(DataGridRowHeader.FontFamilyProperty, new FontFamily("Wingdings 3")));
        rowSelectorStyle.Setters.Add(new Setter(DataGridRowHeader.ContentProperty, " "));

        Trigger rowSelectTrigger = new Trigger();

        rowSelectTrigger.Property = DataGridRowHeader.IsRowSelectedProperty;
        rowSelectTrigger.Value = true;
        // The trigger swaps the blank content for "u" while the row is selected, and WPF restores
        // " " when selection leaves.
        rowSelectTrigger.Setters.Add(new Setter(DataGridRowHeader.ContentProperty, "u"));
        rowSelectorStyle.Triggers.Add(rowSelectTrigger);
        return rowSelectorStyle;

    }


    //   ============================================================< CBFind >=
    public static int CBFind(ComboBox oCB, string cItem)
    {
        // Returns the first index whose selected value contains cItem, or −1. An empty cItem
        // matches index 0.
        int nRetVal = -1;

        int i = 0;
        string xVal;
        int ii = oCB.Items.Count;


        for (i = 0; i < (ii); i++)
        {
            // The search moves the combo box's selection, which raises its selection events. The
            // box stays on the matching item, or on the last item when nothing matches.
            oCB.SelectedIndex = i;
            // SelectedValue must be non-null for every item, or ToString throws; the match is a
            // substring test, not equality.
            xVal = oCB.SelectedValue.ToString();
            if (xVal.IndexOf(cItem) > -1)
            {
                nRetVal = i;
                break;
            }
        }
        return (nRetVal);
    }




    public static void WriteErroLog(Exception oException, string xStm)
    {
        // Appends to XSharpError.log next to the executable: a header with the entry assembly path
        // and local time, the exception message and stack trace, then the caller's extra text.
        string xLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSharpError.log");
        System.Text.StringBuilder xOUT = new System.Text.StringBuilder(string.Format("Error occurred in {0} at {1}", System.Reflection.Assembly.GetEntryAssembly().Location, DateTime.Now.ToString()));
        xOUT.AppendLine(" ");
        xOUT.AppendLine("------------------------------------------------------------");
        xOUT.AppendLine(oException.Message);
        xOUT.AppendLine("Callstack:");
        xOUT.AppendLine(oException.StackTrace);
        xOUT.AppendLine("");

        xOUT.AppendLine(xStm);
        xOUT.AppendLine("");
        // AppendAllText creates the file on first use, so entries build up across runs.
        System.IO.File.AppendAllText(xLogFile, xOUT.ToString());

    }


    public static void WriteErroLog1(string xMessage)
    {

        // Same log file and header as WriteErroLog, but only with the caller's message.
        string xLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSharpError.log");
        System.Text.StringBuilder xOUT = new System.Text.StringBuilder(string.Format("Error occurred in {0} at {1}", System.Reflection.Assembly.GetEntryAssembly().Location, DateTime.Now.ToString()));
        xOUT.AppendLine(" ");
        xOUT.AppendLine("------------------------------------------------------------");
        xOUT.AppendLine(xMessage);
        xOUT.AppendLine("");

        System.IO.File.AppendAllText(xLogFile, xOUT.ToString());

    }


    public static void Start()
    {
        // Creates the WPF application object; InitializeComponent loads what the App markup
        // defines before Run.
        MivoTec.App app = new MivoTec.App();
        app.InitializeComponent();
        // Run blocks the calling thread until the application shuts down. WPF requires that thread
        // to be STA.
        app.Run();
    }





}
