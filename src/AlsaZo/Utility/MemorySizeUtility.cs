/*
 * Formats byte counts with binary units (1 KB = 1024 bytes) and two decimals. The unit words come
 * from Initialize, so it should run before ToDisplayString; until then the unit prints as empty
 * text.
 */
namespace AlsaZo.Utility
{
    using System;

    /// <summary>
    /// バイト数を表示用の文字列にするクラス
    /// </summary>
    public static class MemorySizeUtility
    {
        private const long KILOBYTE = 1024;
        private const long MEGABYTE = KILOBYTE * 1024;
        private const long GIGABYTE = MEGABYTE * 1024;

        private static string _gigabyte;
        private static string _megabyte;
        private static string _kilobyte;

        /// <summary>
        /// 単位の表記を設定します
        /// </summary>
        public static void Initialize(string gigabyte, string megabyte, string kilobyte)
        {
            _gigabyte = gigabyte;
            _megabyte = megabyte;
            _kilobyte = kilobyte;
        }

        /// <summary>
        /// バイト数を GB / MB / KB の表示文字列にします（例: 1572864 → "1.50 MB"）
        /// </summary>
        public static string ToDisplayString(long size)
        {
            // The largest unit that fits is used, and anything under 1 MB, zero included, is shown
            // in KB; for example, 512 bytes gives "0.50 KB".
            if (size >= GIGABYTE)
            {
                return Format(size, GIGABYTE, _gigabyte);
            }
            if (size >= MEGABYTE)
            {
                return Format(size, MEGABYTE, _megabyte);
            }
            return Format(size, KILOBYTE, _kilobyte);
        }

        private static string Format(long size, long unitSize, string unit)
        {
            // "#,0.00" adds group separators and two decimals; for example, 1610612736 bytes gives
            // 1.50 with the gigabyte text.
            return String.Format("{0:#,0.00} {1}", (double)size / unitSize, unit);
        }
    }
}
