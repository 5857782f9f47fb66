namespace AlsaZo.Utility
{
    using System;

    /// <summary>
    /// Reset からの経過ミリ秒を返すクラス（Environment.TickCount の桁あふれに影響されない）
    /// </summary>
    public class SafeTick
    {
        private int _startTickCount;

        /// <summary>
        /// 計測開始時刻を現在にします
        /// </summary>
        public void Reset()
        {
            _startTickCount = Environment.TickCount;
        }

        /// <summary>
        /// Reset からの経過ミリ秒
        /// </summary>
        public int TickCount
        {
            // TickCount wraps from Int32.MaxValue to Int32.MinValue; the unchecked difference
            // stays right across the wrap.
            get { return unchecked(Environment.TickCount - _startTickCount); }
        }
    }
}
