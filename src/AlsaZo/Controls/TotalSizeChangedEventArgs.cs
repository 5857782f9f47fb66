namespace AlsaZo.Controls
{
    using System;

    /// <summary>
    /// TotalSizeChangedEventHandler の引数
    /// </summary>
    internal class TotalSizeChangedEventArgs : EventArgs
    {
    }
}
