/*
 * Download phases reported by FileDownload: Start, then Downloading, then Completed.
 */
namespace AlsaZo.Network
{
    public enum DownloadState
    {
        Start = 0,
        Downloading,
        Completed
    }
}
