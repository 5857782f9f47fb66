/*
 * Pairs a caught exception with an ExceptionErrorCode so both travel together as one read-only
 * result. The two values are set once in the constructor and never change afterwards.
 */
namespace AlsaZo
{
    using AlsaZo.Utility;
    using System;

    /// <summary>
    /// EXPORT DBの返却する例外格納クラス
    /// </summary>
    public class ImportDatabaseExceptionError
    {
        private Exception _exception;
        private ExceptionErrorCode _errorCode;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="excetion">EXPORT DBの返却する例外</param>
        /// <param name="errorCode">ExceptionError情報</param>
        public ImportDatabaseExceptionError(Exception excetion, ExceptionErrorCode errorCode)
        {
            // Both arguments are stored as given, with no null check, so a null exception is kept
            // and later returned as null.
            this._exception = excetion;
            this._errorCode = errorCode;
        }

        /// <summary>
        /// EXPORT DBの返却する例外取得
        /// </summary>
        public Exception Exception
        {
            get
            {
                return _exception;
            }
        }

        /// <summary>
        /// ExceptionError情報取得
        /// </summary>
        public ExceptionErrorCode ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }
    }
}
