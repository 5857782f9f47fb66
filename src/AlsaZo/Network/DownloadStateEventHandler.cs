namespace AlsaZo.Network
{
    /// <summary>
    /// DownloadStateEventHandlerの実装クラス
    /// </summary>
    /// <param name="downloadId">downloadId</param>
    /// <param name="state">state</param>
    /// <param name="eventValue">eventValue</param>
    public delegate void DownloadStateEventHandler(string downloadId, DownloadState state, object eventValue);
}
