namespace AlsaZo.Utility
{
    using System;
    using System.IO;

    /// <summary>
    /// アプリケーション間共有のフォルダパスにアクセスするクラス
    /// </summary>
    public class CommonFolderPath
    {

        /// <summary>
        /// MASTERデータベースファイル名
        /// </summary>
        public const string MASTER_DB_FILE_NAME = "MASTER.DB";
        /// <summary>
        /// EXPORT先を示すパスのCDRom認識時の表記
        /// </summary>
        public const string MASTER_DATABASE_FILE_NAME_IN_CDROM = "NORDEVEX\\MASTER.DB";

        /// <summary>
        /// Feedファイル名
        /// </summary>
        public const string RSS_FILE_NAME = "rss.xml";

        /// <summary>
        /// アプリケーション基底フォルダ名
        /// </summary>
        private const string APP_BASE_FOLDER_NAME = "Zalnodor Corporation\\NordevexLassoDbUpdateSoftware";

        /// <summary>
        /// MASTER_DBフォルダ名
        /// </summary>
        private const string MASTER_DB_FOLDER_NAME = "MASTER_DB";

        /// <summary>
        /// 更新ファイルフォルダ名
        /// </summary>
        private const string UPDATE_FILE_FOLDER_NAME = "UPDATE_DB";

        /// <summary>
        /// EXPORT先のフォルダ名
        /// </summary>
        private const string EXPORT_FOLDER_NAME = "NORDEVEX";

        /// <summary>
        /// Rss.xmlファイルのURL
        /// </summary>
        private static string _rssUrl = string.Empty;

        /// <summary>
        /// アプリケーションの基底パスを取得します
        /// </summary>
        /// <returns>フォルダパス</returns>
        public static string GetAppBaseFolder()
        {
            // CommonApplicationData is shared by all users of the PC, so every account sees one
            // master database and one update folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), APP_BASE_FOLDER_NAME);
        }

        /// <summary>
        /// MASTERデータベースを保存するフォルダのパスを取得します
        /// </summary>
        /// <returns>フォルダパス</returns>
        public static string GetMasterDbFolder()
        {
            // Every other local path is derived from the base folder, so changing the base moves
            // the master database, the updates and the local feed together.
            return Path.Combine(GetAppBaseFolder(), MASTER_DB_FOLDER_NAME);
        }

        /// <summary>
        /// 更新ファイルを保存するフォルダのパスを取得します
        /// </summary>
        /// <returns>フォルダパス</returns>
        public static string GetUpdateFileFolder()
        {
            return Path.Combine(GetAppBaseFolder(), UPDATE_FILE_FOLDER_NAME);
        }

        /// <summary>
        /// MASTERデータベースのパスを取得します
        /// </summary>
        /// <returns>ファイルパス</returns>
        public static string GetMasterDbFilePath()
        {
            // For example, this yields "<CommonApplicationData>\\Zalnodor
            // Corporation\\NordevexLassoDbUpdateSoftware\\MASTER_DB\\MASTER.DB".
            return Path.Combine(GetMasterDbFolder(), MASTER_DB_FILE_NAME);
        }

        /// <summary>
        /// MASTER DBファイルのパスを取得します
        /// </summary>
        /// <param name="driveLetter">ドライブレター</param>
        /// <returns>ファイルパス</returns>
        public static string GetExportDbFilePath(string driveLetter)
        {
            // The drive letter must carry its trailing separator: "E:\\" gives
            // "E:\\NORDEVEX\\MASTER.DB", while a bare "E:" makes Path.Combine produce the
            // drive-relative "E:NORDEVEX\\MASTER.DB".
            return Path.Combine(driveLetter, MASTER_DATABASE_FILE_NAME_IN_CDROM);
        }

        /// <summary>
        /// EXPORT DB格納先のパスを取得します
        /// </summary>
        /// <param name="driveLetter">ドライブレター</param>
        /// <returns>フォルダパス</returns>
        public static string GetExportDbFolderPath(string driveLetter)
        {
            // This must name the same folder as the directory part of
            // MASTER_DATABASE_FILE_NAME_IN_CDROM, or the exported file would land outside the
            // folder this returns.
            return Path.Combine(driveLetter, EXPORT_FOLDER_NAME);
        }

        /// <summary>
        /// Rss.xmlを格納するパスを取得します
        /// </summary>
        /// <returns>ファイルパス</returns>
        public static string GetLocalRssFilePath()
        {
            // The local feed sits directly in the base folder, not in the master or update
            // subfolder.
            return Path.Combine(GetAppBaseFolder(), RSS_FILE_NAME);
        }

        /// <summary>
        /// Accessing the RSS file path.
        /// </summary>
        /// <returns>ファイルパス</returns>
        public static string GetRssFilePath()
        {
            // Returns an empty string until SetRssFileInfo has been called.
            return _rssUrl;
        }

        /// <summary>
        /// Rss.xmlファイルのURLをセットします
        /// </summary>
        /// <param name="url">Rss.xmlファイルのURL</param>
        public static void SetRssFileInfo(string url)
        {
            // Process-wide static state; the last caller to set it wins for all later reads.
            _rssUrl = url;
        }

        /// <summary>
        /// フォルダがない時はフォルダを作成します。
        /// </summary>
        /// <param name="folderPath">作成したいフォルダパス</param>
        public static void CreateFolder(string folderPath)
        {
            // Directory.CreateDirectory also builds any missing parent folders and does nothing if
            // the folder already exists.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        /// <summary>
        /// 指定したファイルの読み取り専用属性を外す
        /// </summary>
        /// <param name="fileName">属性を外したいファイルパス</param>
        public static void RemoveReadOnlyFileAttribute(string fileName)
        {
            // A missing file is silently ignored rather than reported.
            if (File.Exists(fileName))
            {
                FileInfo fileInfo = new FileInfo(fileName);
                FileAttributes fileAttributes = fileInfo.Attributes;
                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Only the ReadOnly bit is cleared; Hidden, System and the other attributes
                    // are written back unchanged.
                    fileAttributes &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(fileName, fileAttributes);
                }
            }
        }
    }
}
