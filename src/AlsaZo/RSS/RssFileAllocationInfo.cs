/*
 * Holds the update feed's URL, fixed at construction; AppConfiguration.GetRssInfo builds it from
 * the application settings.
 */
namespace AlsaZo.RSS
{
    /// <summary>
    /// 更新情報フィードの配置先
    /// </summary>
    public class RssFileAllocationInfo
    {
        private string _url;

        public RssFileAllocationInfo(string url)
        {
            _url = url;
        }

        /// <summary>
        /// フィードのURL
        /// </summary>
        public string URL
        {
            get { return _url; }
        }
    }
}
