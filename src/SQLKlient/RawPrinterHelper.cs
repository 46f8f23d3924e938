/*
 * Copies a file's bytes to a named Windows printer as one raw document with one page, so the
 * printer receives them without any rendering. The file is read first, then the printer, document
 * and page are opened in that order, the bytes go out in a single write, and each level is closed
 * in reverse order. The result is true only when that write succeeds and takes every byte.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SQLKlient
{
    /// <summary>
    /// Sends a file's bytes unchanged to a Windows printer through winspool (for WShowTXT).
    /// </summary>
    public static class RawPrinterHelper
    {
        /// <summary>
        /// Sequential Unicode layout matches the level-1 document info that StartDocPrinter reads,
        /// so field order matters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO pDocInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        public static bool SendFileToPrinter(string cPrinterName, string cFileName)
        {
            // A missing file throws here, before any printer handle exists.
            byte[] aBytes = File.ReadAllBytes(cFileName);
            IntPtr hPrinter;
            int nWritten = 0;
            bool lOk = false;

            if (!OpenPrinter(cPrinterName, out hPrinter, IntPtr.Zero)) return false;
            DOCINFO oDoc = new DOCINFO();
            oDoc.pDocName = Path.GetFileName(cFileName);
            // RAW makes the spooler pass the bytes through unchanged.
            oDoc.pDataType = "RAW";
            if (StartDocPrinter(hPrinter, 1, oDoc))
            {
                if (StartPagePrinter(hPrinter))
                {
                    // A partial write, such as 800 of 1000 bytes, counts as failure.
                    lOk = WritePrinter(hPrinter, aBytes, aBytes.Length, out nWritten) && nWritten == aBytes.Length;
                    // The page and document are closed even when the write fails, which keeps the
                    // start and end calls paired.
                    EndPagePrinter(hPrinter);
                }
                EndDocPrinter(hPrinter);
            }
            ClosePrinter(hPrinter);
            return lOk;
        }
    }
}
