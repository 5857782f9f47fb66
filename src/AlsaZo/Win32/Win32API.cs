/*
 * Declares three user32 imports: one tells whether a window is minimised, one sets a window's show
 * state without waiting, one brings it forward.
 */
namespace AlsaZo.Win32
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// user32のウィンドウ操作API
    /// </summary>
    public static class Win32API
    {
        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
