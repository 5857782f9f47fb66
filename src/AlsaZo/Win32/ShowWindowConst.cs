namespace AlsaZo.Win32
{
    /// <summary>
    /// ShowWindowAsyncに渡す表示状態
    /// </summary>
    public enum ShowWindowConst
    {
        /// <summary>
        /// 最小化・最大化されたウィンドウを元のサイズと位置に戻す
        /// </summary>
        SW_RESTORE = 9
    }
}
