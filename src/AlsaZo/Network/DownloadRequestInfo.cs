/*
 * Holds one download request: an id, a parsed target URI, the local file name and an MD5 string.
 * All four are fixed at construction and exposed read-only.
 */
namespace AlsaZo.Network
{
    using System;

    /// <summary>
    /// ダウンロードリクエスト情報格納クラス
    /// </summary>
    public class DownloadRequestInfo
    {
        /// <summary>
        /// FileDownload passes this id to WebClient as the user state, so the same id comes back
        /// with every progress and completion notification.
        /// </summary>
        private string _downloadId;
        private Uri _uri;
        private string _fileName;
        private string _md5;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="downloadId">downloadId</param>
        /// <param name="url">url</param>
        /// <param name="fileName">fileName</param>
        public DownloadRequestInfo(string downloadId, string url, string fileName, string md5)
        {
            _downloadId = downloadId;
            // The url is parsed here, so a null or malformed string makes the constructor throw
            // before the request can ever be queued.
            _uri = new Uri(url);
            _fileName = fileName;
            _md5 = md5;
        }

        /// <summary>
        /// ダウンロードIDを取得します
        /// </summary>
        public string DownloadId
        {
            get { return _downloadId; }
        }

        /// <summary>
        /// URIを取得します
        /// </summary>
        public Uri URI
        {
            get { return _uri; }
        }

        /// <summary>
        /// ローカル保存ファイル名
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }


        /// <summary>
        /// MD5
        /// </summary>
        public string MD5
        {
            get { return _md5; }
        }
    }
}
