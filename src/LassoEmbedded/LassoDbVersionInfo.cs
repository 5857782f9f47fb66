namespace LassoEmbedded
{
    using System;

    /// <summary>
    /// CDディクショナリのバージョン情報
    /// </summary>
    public class LassoDbVersionInfo
    {
        private int _major;
        private int _minor;
        private int _revision;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="major">メジャーバージョン</param>
        /// <param name="minor">マイナーバージョン</param>
        /// <param name="revision">リビジョン</param>
        public LassoDbVersionInfo(int major, int minor, int revision)
        {
            _major = major;
            _minor = minor;
            _revision = revision;
        }

        /// <summary>
        /// "major.minor.revision" の形式で返します
        /// </summary>
        public string ToVersionString()
        {
            return String.Format("{0}.{1}.{2}", _major, _minor, _revision);
        }
    }
}
