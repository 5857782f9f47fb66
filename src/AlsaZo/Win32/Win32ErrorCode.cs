namespace AlsaZo.Win32
{
    /// <summary>
    /// The values are Win32 system error codes, so they can be compared with the native error code
    /// of a failed I/O call.
    /// </summary>
    public enum Win32ErrorCode
    {
        /// <summary>
        /// アクセスが拒否されました。
        /// </summary>
        ERROR_ACCESS_DENIED = 5,
        /// <summary>
        /// アクセスが拒否されている
        /// </summary>
        ERROR_DRIVE_LOCKED = 108,
        /// <summary>
        /// ハードディスクの空き容量が不足
        /// </summary>
        ERROR_DISK_FULL = 112
    }
}
