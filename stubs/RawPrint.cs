// Stand-in for the RawPrint.NetStd library, which no registry here serves: only the member that
// MainWindow's RAW_PRINT calls. It talks to the Windows print spooler and runs on Windows only.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace RawPrint.NetStd
{
    public class Printer
    {
        private const int JOB_CONTROL_PAUSE = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DOC_INFO_1
        {
            public string pDocName;
            public string pOutputFile;
            public string pDatatype;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr hPrinter, int Level, ref DOC_INFO_1 pDocInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBuf, int cbBuf, out int pcWritten);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "SetJobW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetJob(IntPtr hPrinter, int JobId, int Level, IntPtr pJob, int Command);

        /// <summary>
        /// Sends the file's bytes unchanged, as one RAW job named after the file, to the queue
        /// printer; paused holds the job in the queue. A failing spooler call throws.
        /// </summary>
        public void PrintRawFile(string printer, string path, bool paused)
        {
            byte[] data = File.ReadAllBytes(path);
            Check(OpenPrinter(printer, out IntPtr handle, IntPtr.Zero));
            try
            {
                DOC_INFO_1 info = new DOC_INFO_1 { pDocName = Path.GetFileName(path), pDatatype = "RAW" };
                int job = StartDocPrinter(handle, 1, ref info);
                Check(job != 0);
                if (paused)
                {
                    Check(SetJob(handle, job, 0, IntPtr.Zero, JOB_CONTROL_PAUSE));
                }
                Check(StartPagePrinter(handle));
                Check(WritePrinter(handle, data, data.Length, out _));
                Check(EndPagePrinter(handle));
                Check(EndDocPrinter(handle));
            }
            finally
            {
                ClosePrinter(handle);
            }
        }

        private static void Check(bool succeeded)
        {
            if (!succeeded)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
