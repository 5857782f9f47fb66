/*
 * Error categories; UnknownError is zero, making it the default value.
 */
namespace AlsaZo.Utility
{
    public enum ExceptionErrorCode
    {
        UnknownError = 0,
        DiskFull,
        FileNotFound,
        NotConntectedNetwork,
        DriveIsNotReady
    }
}
