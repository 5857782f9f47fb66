/*
 * Wraps the Lasso engine around dictionary files. OpenLassoDb and CloseLassoDb keep one long-lived
 * handle in _handle, while GetDbVersion and DbUpdate each start and shut down a handle of their
 * own, so neither disturbs the open dictionary. DbUpdate blocks its caller; CancelUpdate, called
 * from another thread, reaches the running update through _updateHandle, which both methods touch
 * only under _updateLock.
 */
namespace LassoEmbedded
{
    using System;
    using System.IO;

    /// <summary>
    /// CDディクショナリ(MASTER.DB)をLassoエンジン経由で扱うクラス
    /// </summary>
    public class LassoDBObject
    {
        /// <summary>
        /// OpenLassoDbで開いたハンドル
        /// </summary>
        private LassoHandle _handle;

        /// <summary>
        /// DbUpdate実行中のハンドル（CancelUpdateが別スレッドから参照する）
        /// </summary>
        private LassoHandle _updateHandle;
        /// <summary>
        /// Guards _updateHandle, so a cancel that takes the lock after DbUpdate has cleared the
        /// handle sees it null and does nothing, instead of aborting a handle that is about to be
        /// shut down.
        /// </summary>
        private readonly object _updateLock = new object();

        /// <summary>
        /// ディクショナリを開いているかどうか
        /// </summary>
        public bool IsDBOpened
        {
            get { return !_handle.IsNull; }
        }

        /// <summary>
        /// ディクショナリを開きます
        /// </summary>
        /// <param name="fileName">ディクショナリファイルのパス</param>
        /// <returns>処理結果</returns>
        public LassoDBObjectResult OpenLassoDb(string fileName)
        {
            // A missing file returns before CloseLassoDb is reached, so a dictionary that is
            // already open stays open.
            if (!File.Exists(fileName))
            {
                return LassoDBObjectResult.FileNotFound;
            }

            // Any earlier session is shut down first, so reopening does not leave the old handle
            // running.
            this.CloseLassoDb();
            if (LassoApi.LassoStartup(fileName, 0, LassoApi.GetSAK(), out _handle) != LASSO_RESULT.LASSO_OK)
            {
                // On failure the out handle is cleared, so IsDBOpened reads false.
                _handle.Clear();
                return LassoDBObjectResult.NG;
            }
            return LassoDBObjectResult.OK;
        }

        /// <summary>
        /// 開いているディクショナリを閉じます
        /// </summary>
        public void CloseLassoDb()
        {
            if (!_handle.IsNull)
            {
                LassoApi.LassoShutdown(_handle);
                _handle.Clear();
            }
        }

        /// <summary>
        /// ディクショナリのバージョンを取得します
        /// </summary>
        /// <param name="fileName">ディクショナリファイルのパス</param>
        /// <param name="versionInfo">バージョン情報（取得できない場合はnull）</param>
        /// <returns>取得できた場合はtrue</returns>
        public bool GetDbVersion(string fileName, out LassoDbVersionInfo versionInfo)
        {
            versionInfo = null;
            LassoHandle handle;
            // Uses a separate handle, so the version of any file can be read while another
            // dictionary is open.
            if (LassoApi.LassoStartup(fileName, 0, LassoApi.GetSAK(), out handle) != LASSO_RESULT.LASSO_OK)
            {
                return false;
            }

            try
            {
                int major, minor, revision;
                if (LassoApi.LassoDbVersion(handle, out major, out minor, out revision) == LASSO_RESULT.LASSO_OK)
                {
                    versionInfo = new LassoDbVersionInfo(major, minor, revision);
                }
            }
            finally
            {
                // Runs even if the version query throws, so the temporary session always ends.
                LassoApi.LassoShutdown(handle);
            }
            // True only when the engine reported a version; a successful startup followed by a
            // failed query still returns false.
            return versionInfo != null;
        }

        /// <summary>
        /// 更新パッケージをディクショナリに適用します（呼び出したスレッドで完了まで実行）
        /// </summary>
        /// <param name="masterFileName">ディクショナリファイルのパス</param>
        /// <param name="updateFileName">更新パッケージファイルのパス</param>
        /// <param name="callback">進捗通知</param>
        /// <returns>完了はLASSO_OK、中断はLASSO_UPDATEABORTED、失敗はLASSO_ERROR</returns>
        public LASSO_RESULT DbUpdate(string masterFileName, string updateFileName, LassoApi.UpdateProgressCallbackDelegate callback)
        {
            LassoHandle handle;
            LASSO_RESULT result = LassoApi.LassoStartup(masterFileName, 0, LassoApi.GetSAK(), out handle);
            if (result == LASSO_RESULT.LASSO_OK)
            {
                lock (_updateLock)
                {
                    // Published before the blocking update starts, so CancelUpdate on another
                    // thread has a handle to abort.
                    _updateHandle = handle;
                }

                result = LassoApi.LassoAsyncDbUpdate(handle, updateFileName, callback);
                // The native side calls the delegate until it returns, so it must not be
                // collected before then.
                GC.KeepAlive(callback);

                lock (_updateLock)
                {
                    // Cleared before the shutdown, so a later CancelUpdate finds nothing to abort.
                    _updateHandle.Clear();
                }
                LassoApi.LassoShutdown(handle);
            }

            // Startup failures and update results share this mapping: any code ordered below
            // LASSO_OK becomes LASSO_ERROR, while LASSO_OK and any code above it pass unchanged.
            return (result < LASSO_RESULT.LASSO_OK) ? LASSO_RESULT.LASSO_ERROR : result;
        }

        /// <summary>
        /// 実行中のDbUpdateに中断を要求します
        /// </summary>
        public void CancelUpdate()
        {
            lock (_updateLock)
            {
                // Does nothing when no update is running; the lock is held across the abort call,
                // so DbUpdate cannot clear the handle in the meantime.
                if (!_updateHandle.IsNull)
                {
                    LassoApi.LassoAsyncAbortDbUpdate(_updateHandle);
                }
            }
        }
    }
}
