/*
 * Reads the feed location from the application settings under the RssUrl key and wraps it in an
 * RssFileAllocationInfo. When the key is absent, the wrapped URL is null.
 */
namespace AlsaZo
{
    using System.Configuration;
    using AlsaZo.RSS;

    /// <summary>
    /// 設定ファイル（App.config）の値を読むクラス
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// 更新情報フィードのURLを設定するキー
        /// </summary>
        private const string RSS_URL_KEY = "RssUrl";

        /// <summary>
        /// 更新情報フィードの配置先を取得します
        /// </summary>
        public RssFileAllocationInfo GetRssInfo()
        {
            return new RssFileAllocationInfo(ConfigurationManager.AppSettings[RSS_URL_KEY]);
        }
    }
}
