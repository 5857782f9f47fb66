/*
 * Appends each exception, with a timestamp and heading, to exception.log in the application base
 * folder. The folder is created first if needed, and earlier entries are kept.
 */
namespace AlsaZo.Utility
{
    using System;
    using System.IO;

    /// <summary>
    /// 例外をログファイルに書き出すクラス
    /// </summary>
    public static class ExceptionLog
    {
        /// <summary>
        /// ログファイル名
        /// </summary>
        private const string LOG_FILE_NAME = "exception.log";

        /// <summary>
        /// 例外をアプリケーション基底フォルダのログファイルに追記します
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="title">見出し</param>
        public static void Write(Exception ex, string title)
        {
            // The folder is ensured first because File.AppendAllText creates a missing file but
            // not a missing directory.
            CommonFolderPath.CreateFolder(CommonFolderPath.GetAppBaseFolder());
            string path = Path.Combine(CommonFolderPath.GetAppBaseFolder(), LOG_FILE_NAME);
            // Each entry is written as "[yyyy-MM-dd HH:mm:ss] title", then the exception text,
            // then a blank line separating it from the next entry.
            File.AppendAllText(path, String.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}{2}{2}", DateTime.Now, title, Environment.NewLine, ex));
        }
    }
}
