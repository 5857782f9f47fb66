/*
 * Enforces a single running instance per product name. Main creates a named mutex and tries to
 * take it without waiting. The process that gets it applies any /lang= argument as the UI culture,
 * runs MainForm, logs and reports any exception that escapes, and releases the mutex on exit. A
 * process that fails to get it looks for the earlier instance by name and executable path and
 * brings that instance's main window to the front, then closes its own mutex handle.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Diagnostics;


using AlsaZo.Properties;
using AlsaZo.Utility;
using AlsaZo.Win32;

namespace AlsaZo
{
    static class Program
    {
        /// <summary>
        /// Kept for the whole of Main so that the named mutex stays owned while the form runs.
        /// </summary>
        private static Mutex mutexObject = null;

        /// <summary>
        /// エントリ関数
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //--既存プロセスチェック
            mutexObject = CreateMutexObject();
            // Null means the Mutex constructor threw, and CreateMutexObject has already shown the
            // error.
            if (mutexObject == null)
            {
                return;
            }

            // A zero timeout tests ownership without blocking: true means this process now owns
            // the mutex and becomes the running instance.
            if (mutexObject.WaitOne(0, false) == true)
            {
                try
                {
                    //コマンドラインオプションによるロケール変更
                    try
                    {
                        // Group 1 captures everything after "/lang=", so "/lang=ja-JP" yields
                        // "ja-JP"; the loop keeps going, so a later match overrides an earlier
                        // one.
                        Regex r = new Regex(@"/lang=(.+)", RegexOptions.IgnoreCase);
                        foreach (String arg in args)
                        {
                            Match m = r.Match(arg);
                            if (m.Success)
                            {
                                String cultrueName = m.Groups[1].Value;
                                // CreateSpecificCulture turns a neutral name such as "ja" into a
                                // specific culture; an unknown name throws and lands in the catch
                                // below.
                                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(cultrueName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Returning from inside the outer try still runs its finally, so the mutex
                        // is released even though no window was opened.
                        return;
                    }

                    Application.EnableVisualStyles();
                    // Both calls must come before the first window is created;
                    // SetCompatibleTextRenderingDefault throws if a window already exists.
                    Application.SetCompatibleTextRenderingDefault(false);
                    try
                    {
                        Application.Run(new MainForm());
                    }
                    catch (Exception ex)
                    {
                        ExceptionLog.Write(ex, "Exception Exit");
                        // The message is the error text and the termination text on one line, then
                        // a blank line, then the exception message.
                        StringWriter w = new StringWriter();
                        w.Write(Resources.String_Message_ErrorHasOccurred);
                        w.WriteLine(Resources.String_Message_ApplicationWillBeTerminated);
                        w.WriteLine();
                        w.WriteLine(ex.Message);
                        w.Flush();

                        String message = w.ToString();
                        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // ReleaseMutex is called only in this branch because only the thread that owns
                    // the mutex may release it.
                    mutexObject.ReleaseMutex();
                }
            }
            else
            {
                try
                {
                    //--既存ウィンドウを起動する
                    Process process = GetPreviousProcess();
                    // Null when no other process with the same name runs the same executable file.
                    if (process != null)
                    {
                        // The handle is zero when the other process has no main window yet, and
                        // then nothing is activated.
                        if (process.MainWindowHandle != IntPtr.Zero)
                        {
                            WakeupAlreadyStartedWindow(process.MainWindowHandle);
                        }
                    }
                }
                finally
                {
                    // This process never acquired the mutex, so it closes the handle instead of
                    // releasing it.
                    mutexObject.Close();
                }
            }
        }

        /// <summary>
        /// Mutexオブジェクトを作る
        /// </summary>
        /// <returns>Mutexオブジェクト</returns>
        public static Mutex CreateMutexObject()
        {
            Mutex mutexObject = null;
            try
            {
                // The mutex is not owned at creation; ownership comes from WaitOne in Main. Every
                // process started with the same product name opens the same mutex.
                mutexObject = new Mutex(false, Application.ProductName);
            }
            catch (ApplicationException ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName);
            }

            return mutexObject;
        }

        /// <summary>
        /// すでに起動していたプロセスを返す
        /// </summary>
        /// <returns>すでに起動していたプロセス</returns>
        public static Process GetPreviousProcess()
        {
            // A process counts as the earlier instance only if it has the same process name, a
            // different Id and the same MainModule path, compared case-insensitively.
            Process currentProcess = Process.GetCurrentProcess();

            //同じ名前のプロセスをすべて取得する
            Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
            foreach (Process process in processes)
            {
                //自分自身のプロセスのIDは無視する
                if (process.Id != currentProcess.Id)
                {
                    //プロセスのフルパスを比較して、同じなら実行中のプロセスと判断する
                    if (string.Compare(
                        process.MainModule.FileName,
                        currentProcess.MainModule.FileName, true) == 0)
                    {
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 起動中のプログラムのウィンドウをアクティブにする
        /// </summary>
        /// <param name="hWnd">アクティブにするプログラムのウィンドウハンドル</param>
        public static void WakeupAlreadyStartedWindow(IntPtr hWnd)
        {
            // A minimized window is restored first, since bringing it to the foreground does not
            // un-minimize it.
            if (Win32API.IsIconic(hWnd))
            {
                Win32API.ShowWindowAsync(hWnd, (int)ShowWindowConst.SW_RESTORE);
            }
            Win32API.SetForegroundWindow(hWnd);
        }
    }
}
