/*
 * Estimates remaining time by assuming the rest runs at the average speed so far. It then renders
 * the estimate with unit words and a surrounding format string, all supplied through Intialize,
 * which should be called first.
 */
namespace AlsaZo.Utility
{
    using System;

    /// <summary>
    /// 進捗率と経過時間から残り時間の表示文字列を作るクラス
    /// </summary>
    public static class RemainTimeUtility
    {
        private static string _format;
        private static string _hour;
        private static string _hours;
        private static string _minute;
        private static string _minutes;
        private static string _second;
        private static string _seconds;

        /// <summary>
        /// 表示書式（{0}に時間が入る）と単位の表記を設定します
        /// </summary>
        public static void Intialize(string format, string hour, string hours, string minute, string minutes, string second, string seconds)
        {
            _format = format;
            _hour = hour;
            _hours = hours;
            _minute = minute;
            _minutes = minutes;
            _second = second;
            _seconds = seconds;
        }

        /// <summary>
        /// 残り時間の見積もりを返します（進捗率が0の間は空文字列）
        /// </summary>
        /// <param name="percent">進捗率</param>
        /// <param name="elapsed">経過ミリ秒</param>
        public static string GetRemainTime(int percent, int elapsed)
        {
            // A zero or negative percent gives no estimate, which also keeps the division below
            // from dividing by zero.
            if (percent <= 0)
            {
                return String.Empty;
            }

            // The rest takes as long per percent as the part already done.
            long remain = (long)elapsed * (100 - percent) / percent / 1000;
            // For example, 30000 ms elapsed at 25 percent gives 30000 × 75 / 25 / 1000 = 90 s,
            // which splits into 0 h, 1 min and 30 s.
            long hours = remain / 3600;
            long minutes = remain % 3600 / 60;
            long seconds = remain % 60;

            string time;
            // Only the two largest units are shown: hours with minutes, dropping seconds, or
            // minutes with seconds; the 90 s example renders as "1 minute 30 seconds" in the
            // configured words.
            if (hours > 0)
            {
                time = Unit(hours, _hour, _hours) + " " + Unit(minutes, _minute, _minutes);
            }
            else if (minutes > 0)
            {
                time = Unit(minutes, _minute, _minutes) + " " + Unit(seconds, _second, _seconds);
            }
            else
            {
                time = Unit(seconds, _second, _seconds);
            }
            return String.Format(_format, time);
        }

        private static string Unit(long value, string one, string many)
        {
            // The singular word is used only for exactly 1, so 0 takes the plural form.
            return String.Format("{0} {1}", value, value == 1 ? one : many);
        }
    }
}
