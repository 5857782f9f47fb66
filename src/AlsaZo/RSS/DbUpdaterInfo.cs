namespace AlsaZo.RSS
{
    using System;

    /// <summary>
    /// 更新情報フィードの1項目（更新ファイル1つ）
    /// </summary>
    public class DbUpdaterInfo
    {
        /// <summary>
        /// 更新ファイルの識別子
        /// </summary>
        public string UpdaterId { get; set; }

        /// <summary>
        /// 更新フォルダに保存するファイル名
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 適用後のバージョン（x.y.z）
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// ファイルサイズ（バイト）
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 公開日時
        /// </summary>
        public DateTime PublishedDate { get; set; }

        /// <summary>
        /// ダウンロード元のURL
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// ファイルのMD5（Hex）
        /// </summary>
        public string MD5 { get; set; }
    }
}
