namespace AlsaZo.RSS
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// 更新情報フィード（RSS 2.0、新しい順）を読むクラス。各itemの guid が識別子、title がファイル名、
    /// version がバージョン、pubDate が公開日時、enclosure の url と length がダウンロード元とサイズ、
    /// md5 がMD5となる
    /// </summary>
    public class RssReader
    {
        private List<DbUpdaterInfo> _items = new List<DbUpdaterInfo>();

        /// <summary>
        /// 読み込んだ項目（フィードの順）
        /// </summary>
        public List<DbUpdaterInfo> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// フィードファイルを読み込みます
        /// </summary>
        /// <param name="fileName">フィードファイルのパス</param>
        /// <returns>読み込めない場合はfalse</returns>
        public bool LoadXml(string fileName)
        {
            List<DbUpdaterInfo> items = new List<DbUpdaterInfo>();
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(fileName);
                foreach (XmlNode node in document.SelectNodes("/rss/channel/item"))
                {
                    XmlElement enclosure = (XmlElement)node.SelectSingleNode("enclosure");
                    DbUpdaterInfo info = new DbUpdaterInfo();
                    info.UpdaterId = node.SelectSingleNode("guid").InnerText;
                    info.Title = node.SelectSingleNode("title").InnerText;
                    info.Version = node.SelectSingleNode("version").InnerText;
                    info.PublishedDate = DateTime.Parse(node.SelectSingleNode("pubDate").InnerText, CultureInfo.InvariantCulture);
                    info.URL = enclosure.GetAttribute("url");
                    info.FileSize = long.Parse(enclosure.GetAttribute("length"), CultureInfo.InvariantCulture);
                    info.MD5 = node.SelectSingleNode("md5").InnerText;
                    items.Add(info);
                }
            }
            catch (Exception)
            {
                // A missing element, a bad number or date, or a file that is not XML.
                return false;
            }

            _items = items;
            return true;
        }
    }
}
