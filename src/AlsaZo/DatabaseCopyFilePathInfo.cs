namespace AlsaZo
{
    /// <summary>
    /// DB Copy時のパス情報格納クラス
    /// </summary>
    public class DatabaseCopyFilePathInfo
    {
        /// <summary>
        /// Both paths are stored exactly as given; nothing here checks them for null, existence or
        /// that they differ.
        /// </summary>
        private string _srcPath;
        private string _destPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="src">コピー元ファイルパス</param>
        /// <param name="dest">コピー先ファイルパス</param>
        public DatabaseCopyFilePathInfo(string src, string dest)
        {
            this._srcPath = src;
            this._destPath = dest;
        }

        /// <summary>
        /// コピー元ファイルパス取得
        /// </summary>
        public string SrcPath
        {
            // Read-only after construction, so a copy job cannot be redirected once it is queued.
            get
            {
                return _srcPath;
            }
        }

        /// <summary>
        /// コピー先ファイルパス取得
        /// </summary>
        public string DestPath
        {
            get
            {
                return _destPath;
            }
        }
    }
}
