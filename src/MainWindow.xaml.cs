/*
 * Runs one desktop utility action per launch and then exits. The first command-line argument picks
 * the action, the second set to true plays a confirmation sound, and the third and fourth fill
 * PARA[1] and PARA[2]. MainWindow_Initialized reads these arguments and hands the action code to
 * EXECUTE_EVENT, whose branches may overwrite PARA with input-box answers and usually load the
 * clipboard into SelectedItems first, as text or as a file drop list. The worker methods then read
 * SelectedItems late-bound by count and index, and build output names from the input paths, so
 * they depend on that loading step having run. The window stays minimized unless ERROR_MSG shows
 * it, beeps, waits six seconds and shuts the application down; most catch blocks send failures
 * there.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.Net.Http.Json;
using System.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using Spire.Pdf;
using ImageMagick;
using SysIO = System.IO;
using Clipboard = System.Windows.Forms.Clipboard;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace windows_cockpit
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Attaches the Initialized handler before InitializeComponent, because loading the markup
        /// raises that event and the handler, which runs the whole action, would otherwise never
        /// fire. PARA gets eleven slots, of which the shown code uses indices 1 to 3; index 0 stays
        /// null.
        /// </summary>
        public MainWindow()
        {
            base.Initialized += new System.EventHandler(MainWindow_Initialized);
            PARA = new string[11];
            this.sb2 = new StringBuilder();
            this.InitializeComponent();
        }

        /// <summary>
        /// Only value 9 is declared; passed to DwmGetWindowAttribute it asks for the window's
        /// extended frame bounds, the rectangle the window visibly covers on screen, which
        /// MAKE_SCREENSHOT_FROM_WINDOW captures.
        /// </summary>
        private enum DWMWINDOWATTRIBUTE : int
        {
            DWMWA_EXTENDED_FRAME_BOUNDS = 9
        }

        /// <summary>
        /// Matches the Win32 RECT layout of four 32-bit edges in screen pixels; callers derive size
        /// as Right minus Left and Bottom minus Top, e.g. Left 100 and Right 900 give a width of
        /// 800.
        /// </summary>
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private struct POINTAPI
        {
            public int x;

            public int y;
        }

        /// <summary>
        /// Mirrors the Win32 WINDOWPLACEMENT layout field by field, so the field order must not
        /// change; SET_ALL_WINDOWS_TO_FULLSCREEN reads only showCmd from it.
        /// </summary>
        private struct WINDOWPLACEMENT
        {
            public int Length;

            public int flags;

            public int showCmd;

            public MainWindow.POINTAPI ptMinPosition;

            public MainWindow.POINTAPI ptMaxPosition;

            public MainWindow.RECT rcNormalPosition;
        }

        /// <summary>
        /// Sequential Unicode layout matching the shell's file-operation structure, paired with the
        /// Unicode SHFileOperation import below. pFrom and pTo are lists of paths, each ended by a
        /// null character and the whole list by a second null; the copy and move methods build
        /// those strings by hand.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEOPSTRUCT
        {
            public nint hwnd;

            public uint wFunc;

            public string pFrom;

            public string pTo;

            public ushort fFlags;

            public bool fAnyOperationsAborted;

            public nint hNameMappings;

            public string lpszProgressTitle;
        }

        /// <summary>
        /// Operation codes for wFunc: the two copy methods use 2 and MOVE_FILES_TO uses 1.
        /// </summary>
        private const uint FO_COPY = 2u;

        private const uint FO_MOVE = 1u;

        /// <summary>
        /// The three flags are OR-ed into fFlags: allow undo, answer every shell prompt with yes,
        /// and show a progress dialog without per-file names.
        /// </summary>
        private const ushort FOF_ALLOWUNDO = 64;

        private const ushort FOF_NOCONFIRMATION = 16;

        private const ushort FOF_SIMPLEPROGRESS = 256;

        /// <summary>
        /// Milliseconds CHECK_PROCESS_OPEN waits after each of its three scans of the process list,
        /// so a missing process is reported after about 900 ms.
        /// </summary>
        private const int INPUT_SLEEP = 300;

        [DllImport("user32", EntryPoint = "GetDesktopWindow", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetDesktopWindow();

        /// <summary>
        /// Declared as returning int; callers cast the result to IntPtr before passing it to the
        /// IntPtr-based imports.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetForegroundWindow();

        [DllImport("user32", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SendMessage(int hWnd, int wMsg, int wParam, ref int lParam);

        [DllImport("user32", EntryPoint = "ShowCursor", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int ShowCursor(int bShow);

        [DllImport("user32", EntryPoint = "GetWindow", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetWindow(long hWnd, long wCmd);

        [DllImport("user32", EntryPoint = "FindWindowA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long FindWindow([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClassName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpWindowName);

        [DllImport("user32", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long SendMessage(long hWnd, long wMsg, long wParam, long lParam);

        [DllImport("user32", EntryPoint = "GetWindowRect", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetWindowRect(long hwnd, RECT lpRect);

        [DllImport("user32", EntryPoint = "GetSystemMetrics", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary>
        /// lpszRemoteName receives the network path into the caller's buffer and cbRemoteName
        /// carries that buffer's size; GetUNCPath passes a buffer of 160 spaces.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetGetConnectionA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszLocalName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszRemoteName, ref int cbRemoteName);

        /// <summary>
        /// VBByRefStr marshals each string as a writable ANSI buffer passed by reference, which is
        /// why every string argument here is a ref local in SHELL_EXECUTE. hWnd and nShowCmd are
        /// declared long; the caller passes 0 and 1.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long ShellExecute(long hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, long nShowCmd);

        [DllImport("user32", EntryPoint = "SetCursorPos", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SetCursorPos(int x, int y);

        /// <summary>
        /// Takes the struct by reference so the shell can write fAnyOperationsAborted back; a
        /// return of zero means success.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation([In][Out] ref SHFILEOPSTRUCT lpFileOp);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, ref RECT lpRect);

        [DllImport("dwmapi.dll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int dwAttribute, ref int pvAttribute, int cbAttribute);

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Returns an HRESULT, zero meaning success; MAKE_SCREENSHOT_FROM_WINDOW treats any other
        /// value as failure.
        /// </summary>
        [DllImport("dwmapi.dll")]
        private static extern int DwmGetWindowAttribute(IntPtr hWnd, DWMWINDOWATTRIBUTE dwAttribute, ref RECT pvAttribute, int cbAttribute);

        /// <summary>
        /// Fills lpdwProcessId with the id of the process that owns hWnd; the thread id it returns
        /// is not used.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// With HWND_TOPMOST as hWndInsertAfter and SWP_NOMOVE with SWP_NOSIZE, only the Z-order
        /// changes and X, Y, cx and cy are ignored.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Copies at most nMaxCount minus 1 characters plus a terminating null into lpString.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int GetWindowText(IntPtr hWnd, [Out][MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Marks the whole process DPI-aware from the first call on, so later Win32 coordinate
        /// calls return physical pixels instead of scaled ones.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// The value -1 as hWndInsertAfter places a window above all non-topmost windows and keeps
        /// it there.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        /// <summary>
        /// SET_FOREGROUND_TO_TOP ORs all three flags: 64 | 2 | 1 = 67, keeping position and size
        /// while showing the window.
        /// </summary>
        private const uint SWP_NOSIZE = 1u;

        private const uint SWP_NOMOVE = 2u;

        private const uint SWP_SHOWWINDOW = 64u;

        /// <summary>
        /// Holds the string[] from Environment.GetCommandLineArgs after startup: index 0 is the
        /// executable, 1 the action code, 2 the sound flag, 3 and 4 the two parameters. ERROR_MSG
        /// casts it back to string[].
        /// </summary>
        public object INPUT_ARGS;

        /// <summary>
        /// Set by KILL_PROCESS to whether any matching process was found; the KILL_CMD branch reads
        /// it right after that call.
        /// </summary>
        public bool CHECK_PROCESS;

        /// <summary>
        /// The application's base directory, set once at startup.
        /// </summary>
        public string PUBLIC_APP_PATH;

        /// <summary>
        /// Text listing built by the MAKE_FILE_LIST methods: one line per selected path, a dashed
        /// rule and a FOLDERS/FILES count line.
        /// </summary>
        public string FILE_LIST_CACHE;

        /// <summary>
        /// Shared parameter slots: 1 and 2 start as command-line arguments 3 and 4, and branches of
        /// EXECUTE_EVENT overwrite them with input-box answers before the worker methods read them;
        /// slot 3 holds a date in MAKE_TEXTFILE.
        /// </summary>
        private string[] PARA;

        private object listProcess;

        /// <summary>
        /// Holds the clipboard payload: a string after GET_SELECTED_CLIPBOARD_TEXT or a
        /// StringCollection after GET_SELECTED_CLIPBOARD_FILES. Workers reach it late-bound through
        /// count and an index, so they need the file-list form.
        /// </summary>
        public object SelectedItems;

        /// <summary>
        /// One client shared by every translation call for the life of the process; the static
        /// Dispose method releases it.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        private StringBuilder sb2;

        /// <summary>
        /// Runs the whole launch inside the Initialized event: checks the arguments, performs the
        /// action through EXECUTE_EVENT, optionally plays the confirmation sound and shuts the
        /// application down.
        /// </summary>
        private void MainWindow_Initialized(object sender, System.EventArgs e)
        {
            // A first argument of FIRSTBOOT ends the process at once. ElementAtOrDefault yields
            // null when no argument is given, which does not match, so the launch continues and
            // fails at the indexed read below.
            if (Operators.CompareString(System.Environment.GetCommandLineArgs().ElementAtOrDefault(1), "FIRSTBOOT", false) == 0)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }
            // Minimized keeps the window out of sight while the action runs; only ERROR_MSG
            // restores it.
            this.WindowState = System.Windows.WindowState.Minimized;
            try
            {
                this.PUBLIC_APP_PATH = System.AppDomain.CurrentDomain.BaseDirectory;
                this.INPUT_ARGS = "";
                this.INPUT_ARGS = System.Environment.GetCommandLineArgs();
                // Reading index 1 throws when no action code was passed; the exception lands in
                // the catch below, which reports it.
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateIndexGet(this.INPUT_ARGS, new object[] { 1 }, null), "", false))
                {
                    this.ERROR_MSG("Wrong Input Parameter");
                    System.Windows.Application.Current.Shutdown();
                }
                // Indices 3 and 4 are read unconditionally, so a launch needs all four arguments
                // after the executable, empty strings allowed; with fewer the read throws and the
                // catch reports it. Example: COPY_FILES_TO, false, D:\Backup and an empty fourth
                // argument set PARA[1] to D:\Backup and PARA[2] to empty.
                this.PARA[1] = Conversions.ToString(NewLateBinding.LateIndexGet(this.INPUT_ARGS, new object[] { 3 }, null));
                this.PARA[2] = Conversions.ToString(NewLateBinding.LateIndexGet(this.INPUT_ARGS, new object[] { 4 }, null));
                // EXECUTE_EVENT runs the whole action before it returns, so an exception from it
                // ends in the catch below.
                this.EXECUTE_EVENT(Conversions.ToString(NewLateBinding.LateIndexGet(this.INPUT_ARGS, new object[] { 1 }, null)));
                // The comparison is binary and case-sensitive, so only the exact text true plays
                // the sound; True or 1 do not.
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateIndexGet(this.INPUT_ARGS, new object[] { 2 }, null), "true", false))
                {
                    this.CONFIRM_SOUND();
                }
                System.Windows.Application.Current.Shutdown();
            }
            catch (System.Exception ex)
            {
                // SetProjectError and ClearProjectError keep the Visual Basic Err state in step
                // with the caught exception; the same pair frames every catch block in this class.
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Execute");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Shows the minimized window in the taskbar with the action code and message, centred on
        /// the work area, beeps, blocks the UI thread for six seconds and calls Shutdown. Control
        /// then returns to the caller, so statements after an ERROR_MSG call still run.
        /// </summary>
        public void ERROR_MSG(string EX_MSG)
        {
            this.ERROR_TEXT_A.Text = "ERROR " + ((string[])this.INPUT_ARGS).ElementAtOrDefault(1);
            this.ERROR_TEXT_B.Text = EX_MSG;
            this.ShowInTaskbar = true;
            double height = System.Windows.SystemParameters.WorkArea.Height;
            double width = System.Windows.SystemParameters.WorkArea.Width;
            // Half the height minus 130 and half the width minus 300: on a 1920 by 1040 work area
            // the window lands at Top 390, Left 660, centring a 600 by 260 area.
            double top = height / 2.0 - 130.0;
            double left = width / 2.0 - 300.0;
            this.Top = top;
            this.Left = left;
            this.WindowState = System.Windows.WindowState.Normal;
            this.Show();
            // Lets the dispatcher lay out and render the window once; Thread.Sleep then blocks it
            // for the wait.
            this.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
            System.Media.SystemSounds.Beep.Play();
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(6.0));
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Matches the action code with a chain of independent if blocks; the codes are distinct,
        /// so at most one block runs, and several blocks return early when a prompt is left empty
        /// or the clipboard is empty. Most file actions load the clipboard file list into
        /// SelectedItems first and their worker methods read it from there.
        /// </summary>
        public void EXECUTE_EVENT(string INPUT_CODE)
        {

            if (INPUT_CODE == "TO_FULLSCREEN")
            {
                this.SET_ALL_WINDOWS_TO_FULLSCREEN(true);
            }

            if (INPUT_CODE == "FROM_FULLSCREEN")
            {
                this.SET_ALL_WINDOWS_TO_FULLSCREEN(false);
            }

            if (INPUT_CODE == "EXECUTE_CMD")
            {
                // Starts PARA[1] with arguments PARA[2], hidden (mode 0), and returns without
                // waiting for it.
                this.EXECUTE_CMD(PARA[1], PARA[2], 0, false);
            }

            if (INPUT_CODE == "EMAIL_CLIENT")
            {
                // PARA[1] becomes the mail subject and PARA[2] the body.
                this.CreateEmailWithDefaultContent();
            }

            if (INPUT_CODE == "MIRROR_TEXT")
            {
                this.GET_SELECTED_CLIPBOARD_TEXT();
                string inputText = Conversions.ToString(this.SelectedItems);
                PARA[1] = this.MIRROR_TEXT(inputText);
                // The flipped text is offered in an input box so it can be copied; whatever is
                // typed back is not used.
                Interaction.InputBox("Mirrored Text", "Mirrored Text", PARA[1], 270, 270);
            }

            if (INPUT_CODE == "TRANSLATE_GOOGLE")
            {
                this.GET_SELECTED_CLIPBOARD_TEXT();
                {
                    string inputText = Conversions.ToString(this.SelectedItems);
                    // The lambda reads PARA[1] as the target language before the result is
                    // assigned back, e.g. PARA[1] = de is sent as the target and then replaced by
                    // the translation. Result blocks until the request finishes.
                    PARA[1] = Task.Run(() => GOOGLE_TRANSLATE(inputText, PARA[1])).Result;
                }
                Interaction.InputBox("Google Translate", "Google Translate", PARA[1]);
            }

            if (INPUT_CODE == "PDF_SPLIT_PAGES")
            {
                // The loader shows its own message on an empty list but its result is not checked
                // here, so SPLIT_PDF then runs on an empty collection and its loops do nothing.
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.SPLIT_PDF();
            }

            if (INPUT_CODE == "PDF_MERGE")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.MERGE_PDF();
            }

            if (INPUT_CODE == "CLIPBOARD_PRINT")
            {
                // Printing is skipped when no files are on the clipboard.
                if (!this.GET_SELECTED_CLIPBOARD_FILES())
                {
                    return;
                }
                this.RAW_PRINT();
            }

            if (INPUT_CODE == "COPY_FILES_TO")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.COPY_FILES_TO();
            }

            if (INPUT_CODE == "COPY_FILES_BACKUP_TO")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.COPY_FILES_BACKUP_TO();
            }

            if (INPUT_CODE == "MOVE_FILES_TO")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.MOVE_FILES_TO();
            }

            if (INPUT_CODE == "SEARCH_GOOGLE")
            {
                if (!this.GET_SELECTED_CLIPBOARD_TEXT())
                {
                    return;
                }
                // The # in the template is replaced by the escaped selection, e.g. the text a b
                // becomes the query a%20b.
                this.PARA[1] = "https://www.google.com/search?q=#&client=firefox-b-d";
                this.PARA[2] = Uri.EscapeDataString(Conversions.ToString(this.SelectedItems));
                this.SHELL_EXECUTE(this.PARA[1].Replace("#", this.PARA[2]), "");
            }

            // The replacement is empty, so every match of the typed pattern is deleted from the
            // clipboard text and the result is shown in an input box. The branch returns in every
            // case.
            if (INPUT_CODE == "REG_EX")
            {
                this.GET_SELECTED_CLIPBOARD_TEXT();
                this.PARA[1] = Conversions.ToString(this.SelectedItems);
                this.PARA[2] = Interaction.InputBox("Input Pattern:", "Pattern Replace", "", -1, -1);
                try
                {
                    if (Operators.CompareString(this.PARA[2], "", false) == 0)
                    {
                        return;
                    }
                    this.SelectedItems = this.REG_EX(this.PARA[1], this.PARA[2], "");
                    PARA[1] = Interaction.InputBox("Replaced Text:", "Pattern Replace", Conversions.ToString(this.SelectedItems), -1, -1);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.ERROR_MSG(ex.Message + "\r\nWrong Input/Pattern\r\n" + PARA[2]);
                    ProjectData.ClearProjectError();
                }
                return;
            }

            if (INPUT_CODE == "REG_EX_FILES_FOLDERS")
            {
                // Only the pattern must be non-empty; an empty replacement deletes the matched
                // parts of each name.
                this.PARA[1] = Interaction.InputBox("Input Pattern (e.g. [0-9]+):", "Pattern Replace", "[0-9]+", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.PARA[2] = Interaction.InputBox("Replace with (e.g. XXX):", "Pattern Replace", "XXX", -1, -1);
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.RENAME_FILE_FOLDER_NAMES();
            }

            if (INPUT_CODE == "ZIP_FILES_FOLDERS")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.ZIP_FILES_FOLDERS();
            }

            if (INPUT_CODE == "EXTRACT_ZIP_FILES_FOLDERS")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.EXTRACT_ZIP_FILES_FOLDERS();
            }

            if (INPUT_CODE == "IMAGE_RESIZE_SMALL")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                // The numeric codes are target heights in pixels, handled by the final else branch
                // of IMAGE_RESIZE, and name the output with _small, _medium or _large.
                this.IMAGE_RESIZE("480");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_MEDIUM")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("768");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_LARGE")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("1080");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_HALFSIZE")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                // 50% halves the height and lets the width follow the aspect ratio.
                this.IMAGE_RESIZE("50%");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_HEIGHT")
            {
                // Input-box answers overwrite the command-line value in PARA[1], which
                // IMAGE_RESIZE reads for the HEIGHT, WIDTH, PERCENT, CROP, EXTEND and ROTATE
                // modes.
                this.PARA[1] = Interaction.InputBox("Input Height in Pixel:", "Image Height", "1080", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("HEIGHT");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_WIDTH")
            {
                this.PARA[1] = Interaction.InputBox("Input Width in Pixel:", "Image Width", "1080", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("WIDTH");
            }

            if (INPUT_CODE == "IMAGE_RESIZE_PERCENT")
            {
                this.PARA[1] = Interaction.InputBox("Input Resize Percentage:", "Image Resize Percentage", "50", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("PERCENT");
            }

            if (INPUT_CODE == "IMAGE_AVATAR")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("AVATAR");
            }

            if (INPUT_CODE == "IMAGE_CROP")
            {
                // The four comma-separated numbers are the pixels cut from the left, top, right
                // and bottom edges.
                this.PARA[1] = Interaction.InputBox("Input Crop Offest here: left, top, right, bottom", "Image Crop", "100, 100, 100, 100", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("CROP");
            }

            if (INPUT_CODE == "IMAGE_EXTEND_COLOR")
            {
                // The colour goes to PARA[2] and the size and offset list to PARA[1]; an empty
                // answer to either cancels.
                this.PARA[2] = Interaction.InputBox("Insert Color for Extending:", "Extend Color", "#FFFFFF", -1, -1);
                if (Operators.CompareString(this.PARA[2], "", false) == 0)
                {
                    return;
                }
                this.PARA[1] = Interaction.InputBox("Input Extent Offest here: width, height, pos-x, pos-y", "Image Extend", "300, 300, 200, 200", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("EXTEND");
            }

            if (INPUT_CODE == "IMAGE_ROTATE")
            {
                this.PARA[1] = Interaction.InputBox("Input rotation degree:", "Image Rotate", "90", -1, -1);
                if (Operators.CompareString(this.PARA[1], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("ROTATE");
            }

            if (INPUT_CODE == "IMAGE_BRIGHT")
            {
                this.PARA[1] = Interaction.InputBox("Input Brightness (-99 to 99):", "Image Brightness", "0", -1, -1);
                PARA[2] = Interaction.InputBox("Input Contrast (-99 to 99):", "Image Contrast", "0", -1, -1);
                // Cancels only when both answers are empty; a single empty answer is read as 0 by
                // the BRIGHT mode.
                if (Operators.CompareString(this.PARA[1], "", false) == 0 & Operators.CompareString(PARA[2], "", false) == 0)
                {
                    return;
                }
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("BRIGHT");
            }

            if (INPUT_CODE == "IMAGE_FLIP")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("FLIP");
            }

            if (INPUT_CODE == "IMAGE_FLOP")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_RESIZE("FLOP");
            }

            if (INPUT_CODE == "CONVERT_WEBP")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_CONVERT("webp");
            }

            if (INPUT_CODE == "CONVERT_PNG")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_CONVERT("png");
            }

            if (INPUT_CODE == "CONVERT_JPG")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_CONVERT("jpg");
            }

            if (INPUT_CODE == "CONVERT_TIF")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.IMAGE_CONVERT("tif");
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_1")
            {
                // The number is a 1-based position in Screen.AllScreens; true puts the capture on
                // the clipboard, so PARA[1] is not used as a folder here.
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 1, true);
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_2")
            {
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 2, true);
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_3")
            {
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 3, true);
            }

            if (INPUT_CODE == "SCREENSHOT_WINDOW_PNG")
            {
                // false saves the window capture as a PNG in the folder PARA[1] instead of putting
                // it on the clipboard.
                this.MAKE_SCREENSHOT_FROM_WINDOW(this.PARA[1], false);
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_1_PNG")
            {
                // The _PNG codes pass false, so the image is saved as a PNG file in PARA[1].
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 1, false);
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_2_PNG")
            {
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 2, false);
            }

            if (INPUT_CODE == "SCREENSHOT_DESKTOP_3_PNG")
            {
                this.MAKE_SCREENSHOT_FROM_DESKTOP(this.PARA[1], 3, false);
            }

            if (INPUT_CODE == "SET_EXPLORER_FULLSCREEN")
            {
                // Pins the foreground window above other windows and outlines it.
                this.SET_FOREGROUND_TO_TOP();
            }

            if (INPUT_CODE == "SHORTCUT")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.CREATE_DESKTOP_SHORTCUT();
            }

            if (INPUT_CODE == "BATCH_EXECUTE")
            {
                // PARA[1] holds the batch text, with lines separated by CRLF.
                this.EXECUTE_BATCH_PROCESS(this.PARA[1]);
            }

            if (INPUT_CODE == "INSTANT_DELETE")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                // Mode 1 sends the selection to the recycle bin; mode 2 below deletes it
                // permanently.
                this.INSTANT_DELETE(1);
            }

            if (INPUT_CODE == "INSTANT_DELETE_FULL")
            {
                this.GET_SELECTED_CLIPBOARD_FILES();
                this.INSTANT_DELETE(2);
            }

            if (INPUT_CODE == "DARK_THEME_SWITCH")
            {
                this.TOGGLE_DARK_THEME();
            }

            if (INPUT_CODE == "CREATE_CD")
            {
                this.PARA[2] = Interaction.InputBox("Input directory name", "Directory Name", "", -1, -1);
                if (Operators.CompareString(this.PARA[2], "", false) == 0)
                {
                    return;
                }
                if (!this.GET_SELECTED_CLIPBOARD_TEXT())
                {
                    return;
                }
                this.PARA[1] = Conversions.ToString(this.SelectedItems);
                // The clipboard text is the parent path and is joined to the name without a
                // separator, so it must end with a backslash: C:\Work\ and New give C:\Work\New.
                // An existing folder is reported and left alone; a new one is created and opened
                // in Explorer.
                this.SelectedItems = this.PARA[1] + this.PARA[2];
                if (System.IO.Directory.Exists(Conversions.ToString(this.SelectedItems)))
                {
                    this.ERROR_MSG(Conversions.ToString(this.SelectedItems) + " exists already");
                    return;
                }
                System.IO.Directory.CreateDirectory(Conversions.ToString(this.SelectedItems));
                this.SHELL_EXECUTE("explorer", Conversions.ToString(this.SelectedItems));
            }

            if (INPUT_CODE == "MAKE_TEXTFILE")
            {
                this.GET_SELECTED_CLIPBOARD_TEXT();
                this.PARA[2] = Interaction.InputBox("Input Textfilename:", "Textfile", "", -1, -1);
                if (Operators.CompareString(this.PARA[2], "", false) == 0)
                {
                    return;
                }
                // An empty format selects GET_DATE_NOW's long default with weekday, day, month
                // name, year and time.
                this.PARA[3] = this.GET_DATE_NOW("");
                // The file text is the clipboard text, a blank line, the date, the file name in
                // angle brackets and then the typed text, each part on its own line.
                this.PARA[1] = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(this.SelectedItems, "\r\n\r\n"), this.PARA[3]), "\r\n<"), this.PARA[2]), ">\r\n"), Interaction.InputBox("Write text here:", "Textfile", "", -1, -1)));
                this.SelectedItems = this.PARA[1];
                // The text is written to temp.txt first and then moved onto the target name,
                // replacing an older file of that name; both files are in the application's base
                // directory.
                this.PARA[1] = System.AppDomain.CurrentDomain.BaseDirectory + "\\temp.txt";
                this.PARA[2] = System.AppDomain.CurrentDomain.BaseDirectory + "\\" + this.PARA[2] + ".txt";
                System.IO.File.WriteAllText(this.PARA[1], Conversions.ToString(this.SelectedItems));
                if (System.IO.File.Exists(this.PARA[2]))
                {
                    System.IO.File.Delete(this.PARA[2]);
                }
                System.IO.File.Move(this.PARA[1], this.PARA[2]);
                this.STANDBYLINE.Content = "Textfile created: " + this.PARA[2];
            }

            if (INPUT_CODE == "KILL_CMD")
            {
                // KILL_PROCESS sets CHECK_PROCESS when it found and killed at least one process
                // named cmd.
                this.KILL_PROCESS("cmd");
                if (this.CHECK_PROCESS)
                {
                    this.STANDBYLINE.Content = "ALL CMD Processes closed!";
                    return;
                }
                this.ERROR_MSG("No CMD Process running!");
            }
        }

        /// <summary>
        /// Opens the default mail handler through a mailto URI with no recipient.
        /// Uri.EscapeDataString encodes spaces, line breaks and ampersands so they cannot split the
        /// subject or body fields, and UseShellExecute lets the shell choose the handler for the
        /// mailto scheme.
        /// </summary>
        public void CreateEmailWithDefaultContent()
        {
            string text = string.Concat(new string[]
            {
                "mailto:?subject=",
                Uri.EscapeDataString(this.PARA[1]),
                "&body=",
                Uri.EscapeDataString(this.PARA[2])
            });
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(text)
            {
                UseShellExecute = true
            };
            try
            {
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG("E-Mail Client Error\r\n" + ex.Message);
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Removes every carriage return and line feed, so a\r\nb\nc becomes abc.
        /// </summary>
        public string REPLACE_LINE_FEEDS(string INPUT_STRING)
        {
            return Strings.Replace(Strings.Replace(Strings.Replace(INPUT_STRING, "\r\n", "", 1, -1, CompareMethod.Binary), "\r", "", 1, -1, CompareMethod.Binary), "\n", "", 1, -1, CompareMethod.Binary);

        }

        /// <summary>
        /// Captures the foreground window by its DWM frame bounds, then either copies the image to
        /// the clipboard or saves it as a PNG in USER_PATH named after the owning process, the
        /// window title and a timestamp. In both cases a MarkWindow is laid over the window for
        /// about 200 ms as a visual cue; any exception is shown through ERROR_MSG.
        /// </summary>
        private void MAKE_SCREENSHOT_FROM_WINDOW(string USER_PATH, bool saveClipboard)
        {
            try
            {
                RECT bounds = default;

                var foregroundWindow = (IntPtr)GetForegroundWindow();

                // A nonzero HRESULT means the bounds could not be read; throwing sends that case
                // to the catch with a readable message.
                if (DwmGetWindowAttribute(foregroundWindow, DWMWINDOWATTRIBUTE.DWMWA_EXTENDED_FRAME_BOUNDS,
                        ref bounds, Marshal.SizeOf(typeof(RECT))) != 0)
                    throw new Exception("Failed to retrieve window bounds!");

                var rect = bounds;
                var width = rect.Right - rect.Left;
                var height = rect.Bottom - rect.Top;

                // A zero width or height makes the Bitmap constructor throw, which also lands in
                // the catch.
                var zoomed = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                using (var zoomGraphic = Graphics.FromImage(zoomed))
                {
                    // Copies the screen pixels under the rectangle, so anything overlapping the
                    // window is captured too.
                    zoomGraphic.CopyFromScreen(rect.Left, rect.Top, 0, 0, new System.Drawing.Size(width, height), CopyPixelOperation.SourceCopy);
                }

                if (saveClipboard)
                {
                    Clipboard.SetImage(zoomed);

                    // From here on the process is DPI-aware, so GetWindowRect returns physical
                    // pixels, which then place the marker.
                    SetProcessDPIAware();

                    GetWindowRect(foregroundWindow, out bounds);

                    // The marker follows GetWindowRect's rectangle, which can be larger than the
                    // DWM bounds captured above.
                    MarkWindow markWindow = new MarkWindow();
                    markWindow.Left = bounds.Left;
                    markWindow.Top = bounds.Top;
                    markWindow.Width = bounds.Right - bounds.Left;
                    markWindow.Height = bounds.Bottom - bounds.Top;
                    markWindow.Topmost = true;
                    markWindow.Activate();
                    markWindow.Show();

                    // Blocks the thread for 200 ms before returning; the startup handler then
                    // shuts the application down.
                    Thread.Sleep(200);

                    return;
                }

                // Either lookup can return null; concatenation turns null into an empty part, e.g.
                // a window without a title gives a name with two underscores in a row before the
                // timestamp.
                string processName = GetProcessNameFromHWND(foregroundWindow);
                string windowTitle = GetWindowTitleFromHWND(foregroundWindow);

                string Datei = processName + "_" + windowTitle + "_" + GET_DATE_NOW("dd-MM-yyyy-HH-mm-ss") + ".png";
                // Window titles may contain characters Windows forbids in file names;
                // FilterFileName removes them before the name is joined to the folder.
                Datei = FilterFileName(Datei);

                string UserPath = USER_PATH + @"\" + Datei;

                // Only an existing folder is written to; otherwise ERROR_MSG reports it and
                // nothing is saved.
                if (System.IO.Directory.Exists(USER_PATH))
                {
                    zoomed.Save(UserPath, System.Drawing.Imaging.ImageFormat.Png);
                    SetProcessDPIAware();

                    GetWindowRect(foregroundWindow, out bounds);

                    MarkWindow markWindow = new MarkWindow();
                    markWindow.Left = bounds.Left;
                    markWindow.Top = bounds.Top;
                    markWindow.Width = bounds.Right - bounds.Left;
                    markWindow.Height = bounds.Bottom - bounds.Top;
                    markWindow.Topmost = true;
                    markWindow.Activate();
                    markWindow.Show();

                    Thread.Sleep(200);

                }

                else
                {
                    this.ERROR_MSG(USER_PATH + " not accessible!");
                }

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG("Screenshot Error\r\n" + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Captures one monitor chosen by its 1-based position in Screen.AllScreens, e.g. ID 2
        /// selects the second entry. The image goes to the clipboard or, if USER_PATH exists, to a
        /// screen-numbered, timestamped .png there, and a translucent MarkWindow covers that screen
        /// for about 200 ms. An ID beyond the screen count falls through the loop to the
        /// not-available message.
        /// </summary>
        public void MAKE_SCREENSHOT_FROM_DESKTOP(string USER_PATH, int ID, bool saveClipboard)
        {
            try
            {
                int CurrentID = 1;
                foreach (Screen oScreen in Screen.AllScreens)
                {
                    if (ID == CurrentID)
                    {
                        Console.WriteLine(oScreen.DeviceName);

                        Bitmap screenShot = new Bitmap(oScreen.Bounds.Width, oScreen.Bounds.Height);

                        using (Graphics g = Graphics.FromImage(screenShot))
                        {
                            // Screen bounds are in virtual-desktop coordinates, so copying from
                            // Bounds.X and Bounds.Y picks the right monitor even when it lies left
                            // of or above the primary one.
                            g.CopyFromScreen(oScreen.Bounds.X, oScreen.Bounds.Y, 0, 0, oScreen.Bounds.Size);
                        }

                        if (saveClipboard)
                        {
                            Clipboard.SetImage(screenShot);

                            MarkWindow markWindow = new MarkWindow();
                            markWindow.Topmost = true;
                            markWindow.AllowsTransparency = true;
                            markWindow.Left = oScreen.Bounds.Left;
                            markWindow.Top = oScreen.Bounds.Top;
                            markWindow.Width = oScreen.Bounds.Width;
                            markWindow.Height = oScreen.Bounds.Height;
                            // Opacity 0.3 together with AllowsTransparency lets the captured
                            // screen show through the marker.
                            markWindow.Opacity = .3;
                            markWindow.Activate();
                            markWindow.Show();

                            Thread.Sleep(200);

                            return;
                        }

                        // The name is screen, the ID, an underscore and
                        // day-month-year-hour-minute-second joined by hyphens; FilterFileName
                        // leaves it unchanged since none of those characters are forbidden.
                        string Datei = FilterFileName("screen" + ID + "_" + GET_DATE_NOW("dd-MM-yyyy-HH-mm-ss") + ".png");
                        string UserPath = USER_PATH + @"\" + Datei;

                        if (System.IO.Directory.Exists(USER_PATH))
                        {
                            screenShot.Save(UserPath);

                            MarkWindow markWindow = new MarkWindow();
                            markWindow.Topmost = true;
                            markWindow.AllowsTransparency = true;
                            markWindow.Left = oScreen.Bounds.Left;
                            markWindow.Top = oScreen.Bounds.Top;
                            markWindow.Width = oScreen.Bounds.Width;
                            markWindow.Height = oScreen.Bounds.Height;
                            markWindow.Opacity = .3;
                            markWindow.Activate();
                            markWindow.Show();

                            Thread.Sleep(200);

                            return;
                        }

                        else
                        {
                            this.ERROR_MSG(USER_PATH + " not accessible!");
                        }

                        // Once the requested screen is handled the method ends, whether or not the
                        // save happened.
                        return;
                    }
                    CurrentID++;
                }
                this.ERROR_MSG("Screenshot Error: Screen [" + Conversions.ToString(ID) + "] not available!");
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG("Screenshot Error\r\n" + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Returns the name of the process that owns hWnd, or null when no process with that id
        /// exists, which GetProcessById signals with ArgumentException.
        /// </summary>
        public static string GetProcessNameFromHWND(IntPtr hWnd)
        {
            int processId = default;
            GetWindowThreadProcessId(hWnd, ref processId);

            string processName;
            try
            {
                Process p = Process.GetProcessById(processId);
                processName = p.ProcessName;
            }
            catch (ArgumentException ex)
            {
                ProjectData.SetProjectError(ex);
                processName = null;
                ProjectData.ClearProjectError();
            }
            return processName;
        }
        public static string GetWindowTitleFromHWND(IntPtr hWnd)
        {
            // A length of 0 means no title or a failed call, and the method returns null.
            int windowTextLength = GetWindowTextLength(hWnd);

            if (windowTextLength > 0)
            {
                // One extra character leaves room for the terminating null GetWindowText writes.
                var stringBuilder = new StringBuilder(windowTextLength + 1);
                GetWindowText(hWnd, stringBuilder, stringBuilder.Capacity);

                var windowTitle = stringBuilder.ToString();

                return windowTitle;
            }

            return null;
        }

        public void MAKE_SCREENSHOT_FROM_WINDOW_TO_PNG()
        {
            string UserPath = "";
            try
            {
                string Datei = "explorer_" + GET_DATE_NOW("dd-MM-YYYY-HH-mm-ss") + ".png";
                UserPath = this.PARA[1] + "\\" + Datei;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nScreenshot Error\r\n" + UserPath);
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Splits every selected PDF into one file per page beside the source, named with _page_
        /// and a 1-based number: report.pdf with three pages gives report_page_1.pdf to
        /// report_page_3.pdf. All selected files are checked for the .pdf extension before any is
        /// processed, so one file of another type cancels the whole run.
        /// </summary>
        public void SPLIT_PDF()
        {
            try
            {
                // count minus 1 is the last index for the inclusive loops below; an empty
                // selection gives -1 and no iterations. The same pattern drives every selection
                // loop in this class.
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));

                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    var sFileext = Strings.LCase(Path.GetExtension(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))));
                    // The extension is lower-cased first, so .PDF passes as well.
                    if (Operators.CompareString(sFileext, ".pdf", false) != 0)
                    {
                        ERROR_MSG(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("File [", NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)), "] is not a valid PDF Format, Operation Canceled")));
                        return;
                    }

                }

                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    var inputStringPDF = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));

                    PdfDocument doc = new PdfDocument();
                    doc.LoadFromFile(inputStringPDF);

                    for (int i = 0; i <= doc.Pages.Count - 1; i = checked(i + 1))
                    {
                        PdfDocument doc2 = new PdfDocument();
                        // Each new page gets the source page's size and zero margins, and the
                        // source page's template is drawn at the origin, reproducing it without
                        // offset.
                        PdfPageBase pdfPageBase = doc2.Pages.Add(doc.Pages[i].Size, new Spire.Pdf.Graphics.PdfMargins(0f));
                        doc.Pages[i].CreateTemplate().Draw(pdfPageBase, new System.Drawing.PointF(0f, 0f));
                        string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(inputStringPDF), "\\"));
                        string Filename = Path.GetFileNameWithoutExtension(inputStringPDF);
                        string sFile = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Filepath, Filename), "_page_"), checked(i + 1)), ".pdf"));
                        doc2.SaveToFile(sFile);
                        // Each single-page document is closed right after saving, so only it and
                        // the source are open at a time.
                        doc2.Close();
                    }

                    doc.Close();
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Execute Error");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Merges the selected PDFs in clipboard order into one file named after the first with
        /// _merge.pdf, in the first file's folder. A single selected file is refused, and every
        /// file must carry the .pdf extension before any is opened. The sources stay open until the
        /// merged file is saved and are closed afterwards.
        /// </summary>
        public void MERGE_PDF()
        {
            try
            {
                // Index 0 is read before the count check, so an empty selection throws here and is
                // reported by the catch.
                string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { 0 }, null))), "\\"));
                string Filename = Path.GetFileNameWithoutExtension(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { 0 }, null)));
                string SaveMergeAs = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Filepath, Filename), "_merge.pdf"));
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1, false))
                {
                    ERROR_MSG("Only one File is selected");
                    return;
                }
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));


                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    var sFileext = Strings.LCase(Path.GetExtension(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))));

                    if (Operators.CompareString(sFileext, ".pdf", false) != 0)
                    {
                        ERROR_MSG(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("File [", NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)), "] is not a valid PDF Format, Operation Canceled")));
                        return;
                    }
                }


                PdfDocument[] docs = new PdfDocument[checked(iBLoop + 1)];

                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    docs[iCount] = new PdfDocument(NewLateBinding.LateIndexGet(SelectedItems, new object[]
                    {
                        iCount
                    }, null).ToString());
                }

                PdfDocument doc = new PdfDocument();
                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    // Pages 0 through Count minus 1, that is every page, are appended after those
                    // already inserted.
                    doc.InsertPageRange(docs[iCount], 0, checked(docs[iCount].Pages.Count - 1));
                }

                doc.SaveToFile(SaveMergeAs);
                doc.Close();
                Array.ForEach(docs, d => d.Close());
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Execute Error");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Sends each selected file in turn to the default print queue as raw data. The queue name
        /// is read outside the try block, so an exception there propagates to the startup handler's
        /// catch.
        /// </summary>
        public void RAW_PRINT()
        {
            RawPrint.NetStd.Printer printer = new RawPrint.NetStd.Printer();
            string FullName = LocalPrintServer.GetDefaultPrintQueue().FullName;

            try
            {
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    printer.PrintRawFile(FullName, Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)), false);
                }

            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nOperation with Printer [" + FullName + "] canceled or not possible");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Moves the clipboard's files and folders into PARA[1] through SHFileOperation, which
        /// shows its own progress dialog and allows undo. The target folder must already exist; the
        /// file list is read from the clipboard again here rather than from SelectedItems.
        /// </summary>
        public void MOVE_FILES_TO()
        {
            // Doubled backslashes are collapsed, so a path passed as "D:\\Backup" on the command
            // line still resolves; the leading "\\" of a UNC path is kept.
            string NewPath = Regex.Replace(this.PARA[1], @"(?<=.)\\+", @"\");
            if (!System.IO.Directory.Exists(NewPath))
            {
                this.ERROR_MSG("Directory [" + NewPath + "] is not available or reachable");
                return;
            }
            // One null is added by hand and the marshaler adds the second, giving the double-null
            // end SHFileOperation needs for pTo.
            string OPERATION_PARA = NewPath + "\0";

            try
            {
                Thread.Sleep(500);
                StringCollection files = Clipboard.GetFileDropList();
                Thread.Sleep(500);
                var selectedFiles = new List<string>();
                selectedFiles = files.Cast<string>().ToList();

                SHFILEOPSTRUCT s = default(SHFILEOPSTRUCT);
                s.wFunc = FO_MOVE;
                s.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SIMPLEPROGRESS;  //336
                s.fAnyOperationsAborted = false;

                string mvFrom = string.Join("\0", selectedFiles.ToArray()) + "\0\0";

                s.pFrom = mvFrom;
                s.pTo = OPERATION_PARA;
                // A nonzero result means the shell operation failed; it is reported through
                // ERROR_MSG instead of thrown.
                if (SHFileOperation(ref s) != 0)
                {
                    this.ERROR_MSG("Operation to [" + OPERATION_PARA + "] canceled or not possible");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nOperation to [" + OPERATION_PARA + "] canceled or not possible");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Copies the clipboard's files into a new folder named by the current time under PARA[1],
        /// using PARA[2] as the .NET date format when it is not empty. The time text is appended
        /// straight to PARA[1], so that path needs a trailing backslash to get a subfolder:
        /// D:\Backup\ gives a folder inside Backup, while D:\Backup gives a sibling whose name
        /// starts with Backup.
        /// </summary>
        public void COPY_FILES_BACKUP_TO()
        {
            string NewPath = Regex.Replace(this.PARA[1], @"(?<=.)\\+", @"\");
            if (!System.IO.Directory.Exists(NewPath))
            {
                this.ERROR_MSG("Directory [" + NewPath + "] is not available or reachable");
                return;
            }
            string OPERATION_PARA = "";
            try
            {
                // H has no leading zero, so the time part reads 90507 at 9:05:07 and 140507 at
                // 14:05:07.
                string timeFormat = @"yyyyMMddHmmss";
                if (Operators.CompareString(this.PARA[2], "", false) != 0)
                {
                    timeFormat = this.PARA[2];
                }

                string name = CultureInfo.CurrentCulture.Name;
                DateTime now = DateTime.Now;
                string text = now.ToString(timeFormat, new CultureInfo(name));
                string folderName = NewPath + text;
                // CreateDirectory also succeeds when the folder exists, so two runs within the
                // same second share one folder.
                FileSystem.CreateDirectory(folderName);
                // The trailing backslash names the folder as the target, and the null plus the
                // marshaler's terminator end the list.
                OPERATION_PARA = folderName + "\\\0";
                Thread.Sleep(500);
                StringCollection files = Clipboard.GetFileDropList();
                Thread.Sleep(500);
                var selectedFiles = new List<string>();
                selectedFiles = files.Cast<string>().ToList();
                SHFILEOPSTRUCT s = default(SHFILEOPSTRUCT);
                s.wFunc = FO_COPY;
                s.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SIMPLEPROGRESS; //336
                s.fAnyOperationsAborted = false;

                string mvFrom = string.Join("\0", selectedFiles.ToArray()) + "\0\0";

                s.pFrom = mvFrom;
                s.pTo = OPERATION_PARA;
                if (SHFileOperation(ref s) != 0)
                {
                    this.ERROR_MSG("Operation to [" + OPERATION_PARA + "] canceled or not possible");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nOperation to [" + OPERATION_PARA + "] canceled or not possible");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Works like MOVE_FILES_TO but with FO_COPY: the clipboard's files are copied into the
        /// existing folder PARA[1], with doubled backslashes collapsed first.
        /// </summary>
        public void COPY_FILES_TO()
        {
            string NewPath = Regex.Replace(this.PARA[1], @"(?<=.)\\+", @"\");
            if (!System.IO.Directory.Exists(NewPath))
            {
                this.ERROR_MSG("Directory [" + NewPath + "] is not available or reachable");
                return;
            }

            string OPERATION_PARA = NewPath + "\0";
            try
            {
                Thread.Sleep(500);
                StringCollection files = Clipboard.GetFileDropList();
                Thread.Sleep(500);
                var selectedFiles = new List<string>();
                selectedFiles = files.Cast<string>().ToList();

                SHFILEOPSTRUCT s = default(SHFILEOPSTRUCT);
                s.wFunc = FO_COPY;
                s.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SIMPLEPROGRESS; //336
                s.fAnyOperationsAborted = false;

                string mvFrom = string.Join("\0", selectedFiles.ToArray()) + "\0\0";

                s.pFrom = mvFrom;
                s.pTo = OPERATION_PARA;
                if (SHFileOperation(ref s) != 0)
                {
                    this.ERROR_MSG("Operation to [" + OPERATION_PARA + "] canceled or not possible");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nOperation to [" + OPERATION_PARA + "] canceled or not possible");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Max is exclusive, so GET_RANDOM(1, 6) returns 1 to 5; a new Random is created on each
        /// call.
        /// </summary>
        public int GET_RANDOM(int Min, int Max)
        {
            return new Random().Next(Min, Max);
        }

        /// <summary>
        /// Shapes the JSON the translate endpoint returns when asked with dj=1; property names
        /// match the response keys, and only sentences with their trans text are read.
        /// </summary>
        public class TranslationResponse
        {
            public class Rootobject
            {
                public List<Sentence> sentences { get; set; }
                public List<Dict> dict { get; set; }
                public string src { get; set; }
                public float confidence { get; set; }
                public Spell spell { get; set; }
                public Ld_Result ld_result { get; set; }
            }

            public class Spell
            {
            }

            public class Ld_Result
            {
                public List<string> srclangs { get; set; }
                public List<float> srclangs_confidences { get; set; }
                public List<string> extended_srclangs { get; set; }
            }

            public class Sentence
            {
                public string trans { get; set; }
                public string orig { get; set; }
                public int backend { get; set; }
            }

            public class Dict
            {
                public string pos { get; set; }
                public List<string> terms { get; set; }
                public List<Entry> entry { get; set; }
                public string base_form { get; set; }
                public int pos_enum { get; set; }
            }

            public class Entry
            {
                public string word { get; set; }
                public List<string> reverse_translation { get; set; }
                public float score { get; set; }
            }
        }

        /// <summary>
        /// Sends the text to the public translate endpoint and joins the trans field of every
        /// returned sentence, so a multi-sentence input comes back as one string; sourceLang
        /// defaults to automatic detection. Both awaits are replaced by Result, so the call blocks,
        /// and any exception from network, body or JSON yields the text ERROR TRANSLATE instead of
        /// throwing.
        /// </summary>
        public static string GOOGLE_TRANSLATE(string inputtext, string targetLang, string sourceLang = "auto")
        {
            string result;
            try
            {
                // UrlEncode turns spaces into + and escapes &, = and non-ASCII characters, so the
                // text stays one q value in the query.
                inputtext = HttpUtility.UrlEncode(inputtext);

                var response = HttpClient.GetAsync(string.Format("https://translate.googleapis.com/translate_a/single?client=gtx&sl={0}&tl={1}&dt=t&dj=1&q={2}", sourceLang, targetLang, inputtext)).Result;
                var content = response.Content.ReadFromJsonAsync<TranslationResponse.Rootobject>().Result;

                var sentences = content.sentences;

                // A null sentences list makes Select throw, which the catch turns into the error
                // text.
                result = string.Concat(sentences.Select(sentence => sentence.trans));
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = "ERROR TRANSLATE";
                ProjectData.ClearProjectError();
            }
            return result;
        }

        /// <summary>
        /// Releases the shared client; GOOGLE_TRANSLATE calls made after this fail and return the
        /// error text.
        /// </summary>
        public static void Dispose()
        {
            HttpClient.Dispose();
        }


        /// <summary>
        /// Applies Regex.Replace with PATTERN and replacement REPLACEC, e.g. a1b22 with [0-9]+ and
        /// X gives aXbX. An empty input or pattern, or an invalid pattern, is reported through
        /// ERROR_MSG and the method returns an empty string.
        /// </summary>
        public string REG_EX(string INPUT_STRING, string PATTERN, string REPLACEC)
        {
            string r = "";

            try
            {
                // The non-short-circuit | evaluates both comparisons; either value being empty
                // takes the error branch.
                if (Operators.CompareString(INPUT_STRING, "", false) == 0 | Operators.CompareString(PATTERN, "", false) == 0)
                {
                    this.ERROR_MSG("Empty Input");
                }
                else
                {
                    // $ sequences in REPLACEC act as group references, e.g. pattern (\d+) with
                    // replacement [$1] wraps each number in brackets.
                    r = Regex.Replace(INPUT_STRING, PATTERN, REPLACEC);
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nWrong Input/Pattern\r\n" + PATTERN);
                ProjectData.ClearProjectError();
            }
            return r;
        }

        /// <summary>
        /// Extracts each selected ZIP into a folder beside it named after the archive without
        /// extension, e.g. C:\in\data.zip into C:\in\data. CreateDirectory is harmless when the
        /// folder exists, but extraction throws when a target file is already there; the first
        /// exception stops the loop and is reported.
        /// </summary>
        public void EXTRACT_ZIP_FILES_FOLDERS()
        {
            try
            {
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));

                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))), "\\"));
                    string Filename = Path.GetFileNameWithoutExtension(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)));
                    string EXTRACT_PATH = Conversions.ToString(Operators.ConcatenateObject(Filepath, Filename));
                    System.IO.Directory.CreateDirectory(EXTRACT_PATH);
                    System.IO.Compression.ZipFile.ExtractToDirectory(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)), EXTRACT_PATH);
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Extract Zip File");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
            return;
        }

        /// <summary>
        /// Packs all selected items into one ZIP next to the first item and named after it:
        /// C:\in\a.txt and C:\in\pics give C:\in\a.zip. Files go to the archive root and each
        /// folder becomes a top-level entry under its own name. The archive is saved before ACTIV
        /// is checked.
        /// </summary>
        public void ZIP_FILES_FOLDERS()
        {
            string OUTPUT = "";
            bool ACTIV = false;

            try
            {
                var zipFile = new Ionic.Zip.ZipFile();

                string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { 0 }, null))), "\\"));
                string Filename = Path.GetFileNameWithoutExtension(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { 0 }, null)));
                OUTPUT = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Filepath, Filename), ".zip"));

                bool _IsDirectory;
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    _IsDirectory = System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)));
                    if (!_IsDirectory)
                    {
                        // The directory path \ places the file at the root of the archive.
                        zipFile.AddFile(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), @"\");
                        ACTIV = true;
                    }
                    if (_IsDirectory)
                    {
                        string[] foldernamesplit = Strings.Split(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), @"\", -1, CompareMethod.Binary);
                        // The last segment after splitting on backslashes is the folder's own
                        // name, e.g. pics from C:\in\pics.
                        string foldername = foldernamesplit[Information.UBound(foldernamesplit, 1)];
                        zipFile.AddDirectory(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), foldername);
                        ACTIV = true;
                    }

                }
                zipFile.Save(OUTPUT);
                if (!ACTIV)
                {
                    ERROR_MSG("No supported Files/Folders selected!");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Make Zip File\r\n" + OUTPUT);
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
            return;
        }

        /// <summary>
        /// Renames each selected file or folder by applying the pattern in PARA[1] with replacement
        /// PARA[2] to its last path segment only, keeping the parent path. For files the extension
        /// belongs to that segment, so report2023.txt with [0-9]+ and XXX becomes reportXXX.txt,
        /// and a pattern can also change the extension.
        /// </summary>
        public void RENAME_FILE_FOLDER_NAMES()
        {
            bool ACTIV = false;

            try
            {
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));

                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                    {
                        string[] foldernamesplit = Strings.Split(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), @"\", -1, CompareMethod.Binary);
                        string foldername = foldernamesplit[Information.UBound(foldernamesplit, 1)];
                        string ReplaceFoldername = this.REG_EX(foldername, this.PARA[1], this.PARA[2]);
                        string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))), "\\"));
                        // Directory.Move refuses an unchanged name, so such a folder is left as it is.
                        if (Operators.CompareString(ReplaceFoldername, foldername, false) != 0)
                        {
                            System.IO.Directory.Move(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), Conversions.ToString(Operators.ConcatenateObject(Filepath, ReplaceFoldername)));
                        }
                        ACTIV = true;
                    }
                    else
                    {
                        string[] filenamesplit = Strings.Split(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), @"\", -1, CompareMethod.Binary);
                        string Filename = filenamesplit[Information.UBound(filenamesplit, 1)];
                        string ReplaceFilename = this.REG_EX(Filename, this.PARA[1], this.PARA[2]);
                        string Filepath = Conversions.ToString(Operators.ConcatenateObject(Path.GetDirectoryName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))), "\\"));
                        // A target that already exists makes File.Move throw; the catch reports it
                        // and the remaining items keep their names.
                        System.IO.File.Move(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), Conversions.ToString(Operators.ConcatenateObject(Filepath, ReplaceFilename)));
                        ACTIV = true;
                    }
                }
                if (!ACTIV)
                {
                    ERROR_MSG("No supported Files/Folders selected!");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Execute");
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
            return;
        }

        /// <summary>
        /// Flips the app and system theme values together, based only on SystemUsesLightTheme: 1
        /// sets both to 0, 0 sets both to 1. The value is read once before writing, so the second
        /// test still sees the old value and only one branch runs. A missing value reads as the
        /// default 0 and switches both to 1; a missing key yields null and changes nothing.
        /// </summary>
        public void TOGGLE_DARK_THEME()
        {
            object value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "SystemUsesLightTheme", 0);
            if (Operators.ConditionalCompareObjectEqual(value, 1, false))
            {
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "AppsUseLightTheme", 0, RegistryValueKind.DWord);
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "SystemUsesLightTheme", 0, RegistryValueKind.DWord);
            }
            if (Operators.ConditionalCompareObjectEqual(value, 0, false))
            {
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "AppsUseLightTheme", 1, RegistryValueKind.DWord);
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "SystemUsesLightTheme", 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Formats the current time with the given .NET format under the current culture; an empty
        /// format selects a long default of weekday name, day, month name, year and hour:minute. An
        /// invalid format is reported and an empty string returned.
        /// </summary>
        public string GET_DATE_NOW(string DATE_FORMAT)
        {
            string r = "";

            try
            {
                if (Operators.CompareString(DATE_FORMAT, "", false) == 0)
                {
                    DATE_FORMAT = "dddd, dd. MMMM yyyy H:mm";
                }
                string name = CultureInfo.CurrentCulture.Name;
                r = DateTime.Now.ToString(DATE_FORMAT, new CultureInfo(name));
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nWrong Date Format: " + DATE_FORMAT);
                ProjectData.ClearProjectError();
            }
            return r;
        }

        /// <summary>
        /// Lists each selected full path, folders prefixed with &lt;DIR&gt;, then a dashed rule and
        /// the counts. Anything that is not an existing folder counts as a file, including paths
        /// that no longer exist: one folder and two files end with FOLDERS: 1 | FILES: 2.
        /// </summary>
        public void MAKE_FILE_LIST_FULL()
        {
            this.FILE_LIST_CACHE = "";
            int Asum = default;
            int Bsum = default;
            int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
            for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
            {
                if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                {
                    Bsum = checked(Bsum + 1);
                    this.FILE_LIST_CACHE = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(this.FILE_LIST_CACHE + "<DIR> ", NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), "\r\n"));
                }
                else
                {
                    Asum = checked(Asum + 1);
                    this.FILE_LIST_CACHE = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(this.FILE_LIST_CACHE, NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), "\r\n"));
                }
            }
            FILE_LIST_CACHE = this.FILE_LIST_CACHE + "--------------------------\r\n";
            this.FILE_LIST_CACHE = this.FILE_LIST_CACHE + "FOLDERS: " + Conversions.ToString(Bsum) + " | FILES: " + Conversions.ToString(Asum) + "\r\n";
        }

        /// <summary>
        /// Same listing with only the last path segment, e.g. a.txt for C:\in\a.txt.
        /// </summary>
        public void MAKE_FILE_LIST_SMALL()
        {
            FILE_LIST_CACHE = "";
            int Asum = default;
            int Bsum = default;
            int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
            for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
            {
                if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))))
                {
                    Bsum = checked(Bsum + 1);
                    FILE_LIST_CACHE = FILE_LIST_CACHE + "<DIR> " + Path.GetFileName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))) + "\r\n";
                }
                else
                {
                    Asum = checked(Asum + 1);
                    FILE_LIST_CACHE = FILE_LIST_CACHE + Path.GetFileName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))) + "\r\n";
                }
            }
            FILE_LIST_CACHE = FILE_LIST_CACHE + "--------------------------\r\n";
            FILE_LIST_CACHE = FILE_LIST_CACHE + "FOLDERS: " + Conversions.ToString(Bsum) + " | FILES: " + Conversions.ToString(Asum) + "\r\n";
        }

        /// <summary>
        /// Same listing with each path passed through GetUNCPath, so paths on mapped network drives
        /// show their share path.
        /// </summary>
        public void MAKE_FILE_LIST_UNC()
        {
            this.FILE_LIST_CACHE = "";
            int Asum = default;
            int Bsum = default;
            int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
            for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
            {
                if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                {
                    Bsum = checked(Bsum + 1);
                    FILE_LIST_CACHE = FILE_LIST_CACHE + "<DIR> " + this.GetUNCPath(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))) + "\r\n";
                }
                else
                {
                    Asum = checked(Asum + 1);
                    FILE_LIST_CACHE = FILE_LIST_CACHE + this.GetUNCPath(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))) + "\r\n";
                }
            }
            FILE_LIST_CACHE = FILE_LIST_CACHE + "--------------------------\r\n";
            FILE_LIST_CACHE = FILE_LIST_CACHE + "FOLDERS: " + Conversions.ToString(Bsum) + " | FILES: " + Conversions.ToString(Asum) + "\r\n";
        }

        /// <summary>
        /// Reads clipboard text into SelectedItems after a half-second pause and returns true when
        /// it is non-empty. An empty clipboard is reported and returns false; an exception during
        /// the read returns false without a message.
        /// </summary>
        public bool GET_SELECTED_CLIPBOARD_TEXT()
        {
            bool flag;
            try
            {
                Thread.Sleep(500);
                this.SelectedItems = Clipboard.GetText();

                if (Operators.ConditionalCompareObjectEqual(this.SelectedItems, "", false))
                {
                    this.ERROR_MSG("No Text selected!");
                    flag = false;
                    return flag;
                }

                flag = true;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                flag = false;
                ProjectData.ClearProjectError();
            }
            return flag;
        }

        /// <summary>
        /// Reads the clipboard file drop list into SelectedItems after a half-second pause;
        /// GetFileDropList yields an empty collection when the clipboard holds no files, which is
        /// reported and returns false.
        /// </summary>
        public bool GET_SELECTED_CLIPBOARD_FILES()
        {
            bool flag;
            try
            {
                Thread.Sleep(500);
                this.SelectedItems = Clipboard.GetFileDropList();
                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 0, false))
                {
                    this.ERROR_MSG("No Files selected!");
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                flag = false;
                ProjectData.ClearProjectError();
            }
            return flag;
        }

        /// <summary>
        /// SoundPlayer.Play returns at once and plays on another thread, so the one-second sleep
        /// gives the sound time to play before the startup handler shuts down.
        /// </summary>
        public void CONFIRM_SOUND()
        {
            UnmanagedMemoryStream stream = windows_cockpit.My.Resources.Resources.interface_confirm;
            new SoundPlayer(stream).Play();
            Thread.Sleep(1000);
        }


        /// <summary>
        /// Deletes every selected path that exists through the Visual Basic FileSystem helpers:
        /// MODE 1 to the recycle bin, MODE 2 permanently, any other value does nothing.
        /// OnlyErrorDialogs skips confirmation and progress dialogs but still shows errors. There
        /// is no catch, so an exception ends the loop and reaches the startup handler.
        /// </summary>
        public void INSTANT_DELETE(int MODE)
        {
            int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
            for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
            {
                if (MODE == 1)
                {
                    if (System.IO.File.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                    {
                        FileSystem.DeleteFile(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    }
                    if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                    {
                        FileSystem.DeleteDirectory(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    }
                }

                if (MODE == 2)
                {
                    if (System.IO.File.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                    {
                        FileSystem.DeleteFile(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null)), UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
                    }
                    if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null))))
                    {
                        FileSystem.DeleteDirectory(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)), UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one image operation chosen by INPUT_SIZE to every selected image with extension
        /// jpg, jpeg, png, bmp, tif, tiff or webp, compared case-insensitively, and writes the
        /// result beside the source with a suffix before the extension, e.g. C:\p\cat.jpg with 480
        /// gives C:\p\cat_small.jpg. Modes read their numbers from PARA[1] and PARA[2]; other files
        /// are skipped, and if none was processed ERROR_MSG reports it.
        /// </summary>
        public void IMAGE_RESIZE(string INPUT_SIZE)
        {
            string resizeID = "";
            string OPERATION_PARA = "";
            try
            {
                if (Operators.CompareString(INPUT_SIZE, "480", false) == 0)
                {
                    resizeID = "_small";
                }
                if (Operators.CompareString(INPUT_SIZE, "768", false) == 0)
                {
                    resizeID = "_medium";
                }
                if (Operators.CompareString(INPUT_SIZE, "1080", false) == 0)
                {
                    resizeID = "_large";
                }
                if (Operators.CompareString(INPUT_SIZE, "50%", false) == 0)
                {
                    resizeID = "_50percent";
                }
                if (Operators.CompareString(INPUT_SIZE, "AVATAR", false) == 0)
                {
                    resizeID = "_avatar";
                }
                if (Operators.CompareString(INPUT_SIZE, "CROP", false) == 0)
                {
                    resizeID = "_crop";
                }
                if (Operators.CompareString(INPUT_SIZE, "BRIGHT", false) == 0)
                {
                    resizeID = "_bright";
                }
                if (Operators.CompareString(INPUT_SIZE, "ROTATE", false) == 0)
                {
                    // Suffixes that embed PARA[1] record the value entered, e.g. ROTATE with 90
                    // gives _90_rotate.
                    resizeID = "_" + this.PARA[1] + "_rotate";
                }
                if (Operators.CompareString(INPUT_SIZE, "PERCENT", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_percent";
                }
                if (Operators.CompareString(INPUT_SIZE, "WIDTH", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_width";
                }
                if (Operators.CompareString(INPUT_SIZE, "HEIGHT", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_height";
                }
                if (Operators.CompareString(INPUT_SIZE, "EXTEND", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_extend";
                }
                if (Operators.CompareString(INPUT_SIZE, "FLIP", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_flip";
                }
                if (Operators.CompareString(INPUT_SIZE, "FLOP", false) == 0)
                {
                    resizeID = "_" + this.PARA[1] + "_flop";
                }

                int iHeight;

                // Set once any image was written; checked after all branches.
                bool TaskComplete = false;

                if (Operators.CompareString(INPUT_SIZE, "AVATAR", false) == 0)
                {
                    //RESIZE AVATAR
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(this.SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            // The source's dimensions are read separately, so the comparisons
                            // below use the original size, not the size after the first resize.
                            MagickImageInfo QResize = new MagickImageInfo();
                            QResize.Read(OPERATION_PARA);
                            int iWidth2 = (int)QResize.Width;
                            int iHeight2 = (int)QResize.Height;

                            // Resize(512, 512) keeps the aspect ratio and fits the image inside
                            // 512 by 512; the next step enlarges the short side to 512 and Crop
                            // keeps the centre. Example: 2000x1000 becomes 512x256, then 1024x512,
                            // then the middle 512x512. A square image is already 512x512 after the
                            // first step.
                            image.Resize(512, 512);

                            if (iWidth2 > iHeight2)
                            {
                                image.Resize(0, 512);
                            }
                            if (iWidth2 < iHeight2)
                            {
                                image.Resize(512, 0);
                            }

                            image.Crop(512, 512, Gravity.Center);
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "50%", false) == 0)
                {
                    //RESIZE BY 50% WIDTH/HEIGHT
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            MagickImageInfo QResize2 = new MagickImageInfo();
                            QResize2.Read(OPERATION_PARA);

                            // Math.Round rounds halves to even: a 1001 px high image gives 500.5,
                            // rounded to 500. Width 0 lets ImageMagick keep the aspect ratio.
                            iHeight = checked((int)Math.Round(QResize2.Height / 2.0));

                            image.Resize(0, (uint)iHeight);

                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "CROP", false) == 0)
                {
                    //RESIZE BY CROP OFFSET LEFT/TOP/RIGHT/BOTTOM
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);

                            MagickImageInfo QResize = new MagickImageInfo();
                            QResize.Read(OPERATION_PARA);

                            int OriginalWidth = (int)QResize.Width;
                            int OriginalHeight = (int)QResize.Height;

                            string[] offsetCrop = Strings.Split(this.PARA[1], ",", -1, CompareMethod.Binary);
                            // The count is checked per image, so a wrong matrix stops the whole
                            // run at the first supported image.
                            if (offsetCrop.Length != 4)
                            {
                                ERROR_MSG("Incorrect Offset Matrix! is needed: Left,Top,Right,Bottom");
                                return;
                            }

                            // Keeps the rectangle starting at left, top whose width is the
                            // original minus left and right and whose height is the original minus
                            // top and bottom: 1000x800 with 100, 100, 100, 100 keeps 800x600 at
                            // (100, 100). Offsets that add up beyond the size make the checked
                            // uint cast overflow, which the catch reports.
                            var geometry = checked(new MagickGeometry(Conversions.ToInteger(offsetCrop[0]), Conversions.ToInteger(offsetCrop[1]), (uint)(OriginalWidth - (Conversions.ToInteger(offsetCrop[2]) + Conversions.ToInteger(offsetCrop[0]))), (uint)(OriginalHeight - (Conversions.ToInteger(offsetCrop[3]) + Conversions.ToInteger(offsetCrop[1])))));

                            image.Crop(geometry);

                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "PERCENT", false) == 0)
                {
                    // RESIZE BY PERCENTAGE XXX PERCENT
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            MagickImageInfo QResize2 = new MagickImageInfo();
                            QResize2.Read(OPERATION_PARA);

                            // The percentage is validated per image after the file is loaded; 25
                            // on a 1200 px high image gives 300.
                            int iPercent = Conversions.ToInteger(this.PARA[1]);
                            if ((iPercent < 1) | (iPercent > 99))
                            {
                                this.ERROR_MSG("Incorrect percentage Size! allowed is: 1-99");
                                return;
                            }
                            iHeight = checked((int)Math.Round(QResize2.Height * iPercent / 100.0));

                            image.Resize(0, (uint)iHeight);
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "WIDTH", false) == 0)
                {
                    // In this branch iHeight holds the requested width, which Resize(width, 0)
                    // applies while the height follows the aspect ratio.
                    iHeight = Conversions.ToInteger(this.PARA[1]);
                    if (iHeight <= 0)
                    {
                        this.ERROR_MSG("Incorrect Size! allowed is: >1");
                        return;
                    }
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));

                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);

                            image.Resize((uint)iHeight, 0);
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "HEIGHT", false) == 0)
                {
                    iHeight = Conversions.ToInteger(this.PARA[1]);
                    if (iHeight <= 0)
                    {
                        this.ERROR_MSG("Incorrect Size! allowed is: >1");
                        return;
                    }
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));

                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);

                            image.Resize(0, (uint)iHeight);
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "EXTEND", false) == 0)
                {
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));

                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);

                            //read width height
                            MagickImageInfo QResize = new MagickImageInfo();
                            QResize.Read(OPERATION_PARA);
                            int OriginalWidth = (int)QResize.Width;
                            int OriginalHeight = (int)QResize.Height;

                            string[] offsetExtend = Strings.Split(this.PARA[1], ",", -1, CompareMethod.Binary);
                            if (offsetExtend.Length != 4)
                            {
                                ERROR_MSG("Incorrect Offset Matrix! is needed: +Width, +Height xOffset, yOffset");
                                return;
                            }
                            // Falls back to black when no colour was given.
                            if (Operators.CompareString(this.PARA[2], "", false) == 0)
                            {
                                this.PARA[2] = "#000000";
                            }
                            // The canvas is the original size plus the first two values, filled
                            // with the colour, and the image is drawn at the last two: 1000x800
                            // with 300, 300, 200, 200 gives 1300x1100 with 200 px of colour left
                            // and top and 100 px right and bottom.
                            using var canvas = checked(new MagickImage(new MagickColor(this.PARA[2]), (uint)(OriginalWidth + Conversions.ToInteger(offsetExtend[0])), (uint)(OriginalHeight + Conversions.ToInteger(offsetExtend[1]))));
                            canvas.Composite(image, Conversions.ToInteger(offsetExtend[2]), Conversions.ToInteger(offsetExtend[3]), CompositeOperator.SrcOver);

                            canvas.Write(outImage);

                            TaskComplete = true;

                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "ROTATE", false) == 0)
                {
                    // IsNumeric rejects non-numeric text before any file is touched; the value is
                    // passed to Rotate as degrees.
                    if (!Versioned.IsNumeric(this.PARA[1]))
                    {
                        this.ERROR_MSG("Incorrect Rotate Value! > " + this.PARA[1]);
                        return;
                    }
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));

                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            image.Rotate(Conversions.ToDouble(this.PARA[1]));
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "FLIP", false) == 0)
                {
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            // Flip mirrors top to bottom; FLOP below mirrors left to right.
                            image.Flip();
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "FLOP", false) == 0)
                {
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            image.Flop();
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else if (Operators.CompareString(INPUT_SIZE, "BRIGHT", false) == 0)
                {
                    double valBright = 0;
                    double valContrast = 0;

                    if (Operators.CompareString(this.PARA[1], "", false) != 0)
                    {
                        valBright = Conversions.ToDouble(this.PARA[1]);
                    }
                    if (Operators.CompareString(this.PARA[2], "", false) != 0)
                    {
                        valContrast = Conversions.ToDouble(this.PARA[2]);
                    }

                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(this.SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            // Both values are percentages for ImageMagick's brightness-contrast
                            // operation; an empty answer stays 0, which leaves that aspect
                            // unchanged.
                            image.BrightnessContrast((Percentage)valBright, (Percentage)valContrast);
                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }
                else
                {
                    //RESIZE BY WIDTH/HEIGHT OPTIMIZER = XXX PIXEL
                    iHeight = Conversions.ToInteger(INPUT_SIZE);
                    long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                    for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                    {
                        OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);

                        if (Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tiff", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0)
                        {
                            string outImage = Strings.Replace(OPERATION_PARA, fileExt, resizeID + fileExt, 1, -1, CompareMethod.Binary);

                            using var image = new MagickImage(OPERATION_PARA);
                            image.Resize(0, (uint)iHeight);

                            image.Write(outImage);

                            TaskComplete = true;
                        }
                    }
                }

                if (!TaskComplete)
                {
                    ERROR_MSG("No supported Image-Files selected!");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG("Cannot Execute Image Operation (Wrong Parameter)\r\n" + ex.Message);
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
            return;
        }

        /// <summary>
        /// Converts each selected jpg, jpeg, png, bmp, tif or webp image to TARGET_FORMAT beside
        /// the source, skipping files whose lower-cased extension already equals the target, so
        /// .JPG is skipped for jpg while .jpeg is converted. The output keeps the name with the new
        /// extension: cat.png to webp gives cat.webp.
        /// </summary>
        public void IMAGE_CONVERT(string TARGET_FORMAT)
        {
            string OPERATION_PARA = "";
            try
            {
                bool TaskComplete = false;
                long iBLoop = Conversions.ToLong(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                for (long iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1L))
                {
                    OPERATION_PARA = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                    string fileExt = System.IO.Path.GetExtension(OPERATION_PARA);
                    if ((Operators.CompareString(Strings.LCase(fileExt), ".jpg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".jpeg", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".png", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".bmp", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".tif", false) == 0 | Operators.CompareString(Strings.LCase(fileExt), ".webp", false) == 0) && Operators.CompareString(Strings.LCase(fileExt), Strings.LCase("." + TARGET_FORMAT), false) != 0)
                    {
                        string outImage = Strings.Replace(OPERATION_PARA, fileExt, "." + TARGET_FORMAT, 1, -1, CompareMethod.Binary);

                        using var image = new MagickImage(OPERATION_PARA);
                        // Quality starts at 100 for every format and is lowered to 90 for WebP
                        // further down.
                        image.Quality = 100;

                        if (Operators.CompareString(TARGET_FORMAT, "png", false) == 0)
                        {
                            image.Format = MagickFormat.Png;
                        }
                        if (Operators.CompareString(TARGET_FORMAT, "tif", false) == 0)
                        {
                            image.Format = MagickFormat.Tif;
                        }
                        if (Operators.CompareString(TARGET_FORMAT, "webp", false) == 0)
                        {
                            image.Format = MagickFormat.WebP;
                        }

                        if (Operators.CompareString(TARGET_FORMAT, "jpg", false) == 0)
                        {
                            image.Format = MagickFormat.Jpg;
                            // JPEG has no alpha channel, so transparent areas are filled with
                            // white before encoding.
                            image.BackgroundColor = MagickColors.White;
                            image.ColorAlpha(MagickColors.White);
                        }

                        if (Operators.CompareString(TARGET_FORMAT, "webp", false) == 0)
                        {
                            image.Quality = 90;
                        }

                        image.Write(outImage);
                        TaskComplete = true;
                    }
                }
                if (!TaskComplete)
                {
                    ERROR_MSG("No supported Image-Files selected!");
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot Execute Image Convert\r\n" + OPERATION_PARA);
                System.Windows.Application.Current.Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Scans the process list up to three times, 300 ms apart, for a process whose name equals
        /// PROCESS_NAME exactly and case-sensitively, without .exe. Returns true at the first hit
        /// and false after about 900 ms.
        /// </summary>
        public bool CHECK_PROCESS_OPEN(string PROCESS_NAME)
        {
            int Checker = 1;
            do
            {
                System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();

                foreach (System.Diagnostics.Process theprocess in processlist)
                {
                    if (Operators.CompareString(theprocess.ProcessName, PROCESS_NAME, false) == 0)
                    {
                        return true;
                    }
                }
                Thread.Sleep(INPUT_SLEEP);

                Checker = checked(Checker + 1);
            }
            while (Checker <= 3);

            return false;
        }

        /// <summary>
        /// Starts a new instance from the executable file of every running process with that name,
        /// so two running copies start two new ones. Reading Modules can throw for a process that
        /// cannot be inspected, and that exception propagates.
        /// </summary>
        public void START_OPEN_PROCESS(string PROCESS_NAME)
        {
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process theprocess in processlist)
            {
                if (Operators.CompareString(theprocess.ProcessName, PROCESS_NAME, false) == 0)
                {
                    System.Diagnostics.Process.Start(theprocess.Modules[0].FileName);
                }
            }
        }

        /// <summary>
        /// Maximizes the main window of every process that has a window title, using ShowWindow
        /// command 3. With true all of them are maximized; with false windows whose showCmd is 2,
        /// i.e. minimized, are left as they are. Only each process's main window is touched.
        /// </summary>
        public void SET_ALL_WINDOWS_TO_FULLSCREEN(bool MINIMIZED)
        {
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process theprocess in processlist)
            {
                if (Operators.CompareString(theprocess.MainWindowTitle, "", false) != 0)
                {
                    // GetWindowPlacement expects Length set to the struct size.
                    WINDOWPLACEMENT placement = default(WINDOWPLACEMENT);
                    placement.Length = Marshal.SizeOf(placement);
                    GetWindowPlacement(theprocess.MainWindowHandle, ref placement);
                    if (MINIMIZED == true)
                    {
                        ShowWindow(theprocess.MainWindowHandle, 3);
                    }
                    else if (placement.showCmd != 2)
                    {
                        ShowWindow(theprocess.MainWindowHandle, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the main window title of the first process with that exact name, or an empty
        /// string when none is running.
        /// </summary>
        public string GET_PROCESS_WINDOW_TITLE(string PROCESS_NAME)
        {
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process theprocess in processlist)
            {
                if (Operators.CompareString(theprocess.ProcessName, PROCESS_NAME, false) == 0)
                {
                    return theprocess.MainWindowTitle;
                }
            }

            return "";
        }

        /// <summary>
        /// Opens INPUT_EXE with the shell's open verb, passing INPUT_PARAMETER, no working
        /// directory and show command 1 for a normal window. It serves executables, folders and
        /// URLs alike, e.g. explorer with C:\Work opens that folder.
        /// </summary>
        public void SHELL_EXECUTE(string INPUT_EXE, string INPUT_PARAMETER)
        {
            long HANDLER = 0L;
            string operation = "open";
            string directory = null;
            ShellExecute(HANDLER, ref operation, ref INPUT_EXE, ref INPUT_PARAMETER, ref directory, 1L);
        }

        /// <summary>
        /// Kills every process named PROCESS_NAME and records in CHECK_PROCESS whether there was
        /// any. Kill throws for a process it cannot end, which stops the loop and propagates.
        /// </summary>
        public void KILL_PROCESS(string PROCESS_NAME)
        {
            this.CHECK_PROCESS = false;
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process theprocess in processlist)
            {
                if (Operators.CompareString(theprocess.ProcessName, PROCESS_NAME, false) == 0)
                {
                    CHECK_PROCESS = true;
                    theprocess.Kill();
                }
            }
        }

        /// <summary>
        /// Turns text upside down: lower-cases it, swaps each character found in reverseSearch for
        /// the character at the same position in reverseReplacer, and builds the result by
        /// prepending, which reverses the order. Characters not in the list, such as digits and
        /// spaces, pass through unchanged. Example: ab yields the second replacement character
        /// followed by the first.
        /// </summary>
        public string MIRROR_TEXT(string INPUT_TEXT)
        {
            // Both strings hold 28 single UTF-16 characters and Mid indexes them by position, so
            // they must keep the same length and order.
            string reverseSearch = "abcdefghijklmnopqrstuvwxyz?!";
            string reverseReplacer = "ɐqɔpǝɟƃɥıɾʞlɯuodbɹsʇnʌʍxʎz¿¡";
            string replaceChar = "";
            string sReverse = "";
            string LC_IN_TEXT = Strings.LCase(INPUT_TEXT);
            int LOOP01_MAX = Strings.Len(LC_IN_TEXT);
            int LOOP01_COUNT = 1;
            while (LOOP01_COUNT <= LOOP01_MAX)
            {
                replaceChar = Strings.Mid(LC_IN_TEXT, LOOP01_COUNT, 1);
                int LOOP02_MAX = Strings.Len(reverseSearch);
                int LOOP02_COUNT = 1;
                while (LOOP02_COUNT <= LOOP02_MAX)
                {
                    if (Operators.CompareString(replaceChar, Strings.Mid(reverseSearch, LOOP02_COUNT, 1), false) == 0)
                    {
                        replaceChar = Strings.Mid(reverseReplacer, LOOP02_COUNT, 1);
                        break;
                    }
                    LOOP02_COUNT = checked(LOOP02_COUNT + 1);
                }
                sReverse = replaceChar + sReverse;
                LOOP01_COUNT = checked(LOOP01_COUNT + 1);
            }
            return sReverse;
        }

        /// <summary>
        /// Makes the foreground window topmost without moving or resizing it, then lays a topmost
        /// MarkWindow over it as a visual cue.
        /// </summary>
        public void SET_FOREGROUND_TO_TOP()
        {
            RECT rec1 = default(RECT);
            var win_hwnd = (IntPtr)GetForegroundWindow();

            SetWindowPos(win_hwnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOMOVE | SWP_NOSIZE);

            SetProcessDPIAware();

            GetWindowRect(win_hwnd, out rec1);

            MarkWindow markWindow = new MarkWindow();

            // The offsets pull the marker inside the rectangle GetWindowRect reports, which
            // includes the frame margin: a window at 100,50 to 900,650 gets a marker at 107,50
            // sized 786 by 593.
            markWindow.Left = rec1.Left + 8 - 1;
            markWindow.Top = rec1.Top;
            markWindow.Width = rec1.Right - rec1.Left - 16 + 2;
            markWindow.Height = rec1.Bottom - rec1.Top - 8 + 1;
            markWindow.Topmost = true;
            markWindow.Activate();
            markWindow.Show();

            // Waits half a second so the marker is seen before the process ends.
            Task.Delay(TimeSpan.FromSeconds(0.5)).Wait();
        }

        /// <summary>
        /// Runs the script text in a new cmd window: CRLF line breaks become &amp;, so the lines
        /// run in order as one command line, and /K keeps the window open afterwards. Example: cd
        /// C:\Work and dir on two lines give /K cd C:\Work &amp; dir. An empty script is reported
        /// instead.
        /// </summary>
        public void EXECUTE_BATCH_PROCESS(string EXECUTE)
        {
            try
            {
                if (Operators.CompareString(EXECUTE, "", false) == 0)
                {
                    this.ERROR_MSG("Empty Batch Script!");
                }
                else
                {
                    string BatchStatement = Strings.Replace(EXECUTE, "\r\n", " & ", 1, -1, CompareMethod.Binary);

                    var processInfo = new ProcessStartInfo("cmd.exe")
                    {
                        Arguments = "/K " + BatchStatement
                    };

                    Process.Start(processInfo);
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nShortcut Error");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Starts EXECUTE with PARAMETER directly, not through the shell, and returns at once
        /// without waiting. WINDOW_MODE 0 to 3 selects hidden, minimized, normal or maximized,
        /// other values keep the default; CreateNoWindow suppresses a console window for console
        /// programs.
        /// </summary>
        public void EXECUTE_CMD(string EXECUTE, string PARAMETER, int WINDOW_MODE, bool IDLE)
        {
            {

                System.Diagnostics.Process oProcess = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo oStartInfo = new System.Diagnostics.ProcessStartInfo(EXECUTE);

                oProcess.StartInfo = oStartInfo;
                oStartInfo.Arguments = PARAMETER;

                if (WINDOW_MODE == 0)
                {
                    oProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                }

                if (WINDOW_MODE == 1)
                {
                    oProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                }

                if (WINDOW_MODE == 2)
                {
                    oProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                }

                if (WINDOW_MODE == 3)
                {
                    oProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                }


                oProcess.StartInfo.UseShellExecute = false;
                oProcess.StartInfo.CreateNoWindow = true;

                oProcess.Start();

                return;
            }
        }

        /// <summary>
        /// Creates a desktop .lnk for each selected item: a folder's shortcut takes the folder name
        /// and a file's shortcut the file name without extension, so C:\docs\report.pdf gives
        /// report.lnk and C:\docs\photos gives photos.lnk. The first exception stops the loop and
        /// is reported.
        /// </summary>
        private void CREATE_DESKTOP_SHORTCUT()
        {
            try
            {
                FILE_LIST_CACHE = "";
                int iBLoop = Conversions.ToInteger(Operators.SubtractObject(NewLateBinding.LateGet(SelectedItems, null, "count", new object[0], null, null, null), 1));
                for (var iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                {
                    if (System.IO.Directory.Exists(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null))))
                    {
                        WindowsShortcutFactory.WindowsShortcut QLink = new WindowsShortcutFactory.WindowsShortcut();
                        QLink.Path = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        QLink.Save(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\", Path.GetFileName(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)))), ".lnk")));
                    }
                    else
                    {
                        WindowsShortcutFactory.WindowsShortcut QLink = new WindowsShortcutFactory.WindowsShortcut();
                        QLink.Path = Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null));
                        QLink.Save(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\", Path.GetFileNameWithoutExtension(Conversions.ToString(NewLateBinding.LateIndexGet(SelectedItems, new object[] { iCount }, null)))), ".lnk")));
                    }

                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nShortcut Error");
                ProjectData.ClearProjectError();
            }
        }


        /// <summary>
        /// Translates a path on a mapped network drive into its UNC form, e.g. Z:\docs\a.txt with
        /// Z: mapped to \\host\share gives \\host\share\docs\a.txt. Paths already starting with \\,
        /// paths on other drive types and drives whose mapping cannot be read come back unchanged;
        /// an exception, such as from a path shorter than three characters, is reported and the
        /// input returned.
        /// </summary>
        public string GetUNCPath(string sFilePath)
        {
            int lDriveType = default;
            string r;

            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();
                StringBuilder sbUnc = new StringBuilder();
                if (sFilePath.StartsWith(@"\\"))
                {
                    return sFilePath;
                }
                // 160 spaces form the receive buffer, and its length is passed as the buffer size.
                string sRemoteName = Strings.Space(160);
                // The first three characters, e.g. Z:\, are compared with each DriveInfo.Name,
                // which has the same form.
                string sDrive = Strings.UCase(sFilePath.Substring(0, 3));
                foreach (DriveInfo QDrive in drives)
                {
                    if (Operators.CompareString(Strings.UCase(QDrive.Name), sDrive, false) == 0)
                    {
                        lDriveType = (int)QDrive.DriveType;
                        break;
                    }
                }
                if (lDriveType == (int)DriveType.Network)
                {
                    string szLocalName = sFilePath.Substring(0, 2);
                    int iLength = sRemoteName.Length;
                    int lReturn = WNetGetConnection(ref szLocalName, ref sRemoteName, ref iLength);
                    // Zero is NO_ERROR; any other result, such as for a drive that is not
                    // connected, returns the path unchanged.
                    if (lReturn == 0)
                    {
                        sRemoteName = sRemoteName.Trim();
                        int iBLoop = sRemoteName.Length - 1;
                        for (int iCount = 0; iCount <= iBLoop; iCount = checked(iCount + 1))
                        {
                            char cChar = sRemoteName[iCount];
                            // Copying stops at the first character with code 0, so a null
                            // terminator left in the buffer does not reach the result.
                            if (Strings.Asc(cChar) <= 0)
                            {
                                break;
                            }
                            sbUnc.Append(cChar);
                        }
                        // The rest of the path after the drive letter and colon, e.g. \docs\a.txt,
                        // is appended to the share path.
                        sbUnc.Append(sFilePath.Substring(2));
                        r = sbUnc.ToString();
                    }
                    else
                    {
                        return sFilePath;
                    }
                }
                else
                {
                    r = sFilePath;
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.ERROR_MSG(ex.Message + "\r\nCannot detect UNC Path: " + sFilePath);
                r = sFilePath;
                ProjectData.ClearProjectError();
            }
            return r;
        }

        /// <summary>
        /// Removes the characters \ / : * ? " &lt; &gt; | that Windows forbids in file names, e.g.
        /// C:\x: y? becomes Cx y.
        /// </summary>
        public static string FilterFileName(string fileName)
        {
            var regex = new Regex("[\\\\/:*?\"<>|]");
            return regex.Replace(fileName, string.Empty);
        }
    }
}
