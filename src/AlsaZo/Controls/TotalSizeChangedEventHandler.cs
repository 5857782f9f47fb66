namespace AlsaZo.Controls
{
    /// <summary>
    /// TotalSizeChangedEventHandlerの実装クラス
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">TotalSizeChangedEventArgs</param>
    internal delegate void TotalSizeChangedEventHandler(object sender, TotalSizeChangedEventArgs e);
}
