/*
 * Downloads files one at a time through a single WebClient, taking requests from a first-in,
 * first-out queue. Callers enqueue requests with SetRequest and then call StartNextDownload. That
 * call dequeues one request, raises a Start notification and begins an asynchronous download keyed
 * by the request's DownloadId. The WebClient's progress and completion events become Downloading
 * and Completed notifications that carry the same id through DownloadStateChanged. Nothing here
 * starts the next request on its own, so the caller must call StartNextDownload again to continue.
 */
namespace AlsaZo.Network
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net;
    using System.Net.NetworkInformation;

    /// <summary>
    /// ファイルダウンロード
    /// </summary>
    public class FileDownload
    {
        private WebClient _webClient = new WebClient();
        private Queue<DownloadRequestInfo> _requestQueue = new Queue<DownloadRequestInfo>();

        /// <summary>
        /// ダウンロードの状態が変化した際に発生します
        /// </summary>
        public event DownloadStateEventHandler DownloadStateChanged;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileDownload()
        {
            _webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
        }

        /// <summary>
        /// インターネット接続状態を取得します
        /// </summary>
        public bool IsNetworkAvailable
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        /// <summary>
        /// 非同期ダウンロードをキャンセルします
        /// </summary>
        public void CancelAsync()
        {
            _webClient.CancelAsync();
        }

        /// <summary>
        /// リクエストをクリアします
        /// </summary>
        public void ClearRequest()
        {
            // Clearing removes only the queued requests. A download already running continues
            // until it completes or CancelAsync is called.
            _requestQueue.Clear();
        }

        /// <summary>
        /// ダウンロードリクエスト情報を登録します
        /// </summary>
        /// <param name="request">DownloadRequestInfo</param>
        public void SetRequest(DownloadRequestInfo request)
        {
            // A null request is silently ignored rather than queued.
            if (request != null)
            {
                _requestQueue.Enqueue(request);
            }
        }

        /// <summary>
        /// 次のダウンロードリクエストがあればダウンロードを行います
        /// </summary>
        /// <returns>ダウンロードを行う場合にはtrue、行わない場合はfalseを返却します</returns>
        public bool StartNextDownload()
        {
            if (_requestQueue.Count > 0)
            {
                var request = _requestQueue.Dequeue();
                // Start is raised before the download begins, so listeners see it ahead of any
                // Downloading event for this id.
                DownloadStateChangedEvent(request.DownloadId, DownloadState.Start, null);
                // The DownloadId is passed as the user state, and the handlers cast e.UserState
                // back to a string to tag their notifications. WebClient throws if this is called
                // while IsBusy is true, so the previous download must finish first.
                _webClient.DownloadFileAsync(request.URI, request.FileName, request.DownloadId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 非同期ダウンロードが実行中かを取得します
        /// </summary>
        public bool IsBusy
        {
            get { return _webClient.IsBusy; }
        }

        #region WebClient Download Event Handler

        /// <summary>
        /// DownloadProgressChanged event handler.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">DownloadProgressChangedEventArgs</param>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadStateChangedEvent((string)e.UserState, DownloadState.Downloading, e);
        }

        /// <summary>
        /// DownloadFileCompleted event handler.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">AsyncCompletedEventArgs</param>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Completed is also raised for cancelled or failed downloads. The
            // AsyncCompletedEventArgs passed as eventValue carries Cancelled and Error, which tell
            // these cases apart.
            DownloadStateChangedEvent((string)e.UserState, DownloadState.Completed, e);
        }

        /// <summary>
        /// Notifying a Status change.
        /// </summary>
        /// <param name="downloadId">downloadId</param>
        /// <param name="state">state</param>
        /// <param name="eventValue">eventValue</param>
        private void DownloadStateChangedEvent(string downloadId, DownloadState state, object eventValue)
        {
            // With no subscribers, the notification is simply dropped.
            if (DownloadStateChanged != null)
            {
                this.DownloadStateChanged(downloadId, state, eventValue);
            }
        }

        #endregion

    }
}
