/*
 * Drives the main window of a desktop tool that keeps a local master database current. It reads a
 * published update feed, lists the updates newer than the local master, downloads them into an
 * update folder and applies them one by one through the shared LassoDBObject. It also copies the
 * master to or from a removable drive. Long copies and updates run as BackgroundWorker methods
 * hosted by modal progress forms, which report percentage and remaining time back to the UI
 * thread. Grid rows carry each update's state (NotYet, Downloaded, Completed), and most steps end
 * by recomputing which menu items and buttons are enabled from the master file's presence and
 * those states.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;

using LassoEmbedded;

using AlsaZo.Controls;
using AlsaZo.Forms;
using AlsaZo.RSS;
using AlsaZo.Utility;
using AlsaZo.Win32;
using AlsaZo.Properties;

namespace AlsaZo
{
    /// <summary>
    /// アプリケーションメインフォーム
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// One database object serves every master operation: the availability probe, version
        /// reads, the update run on a worker thread, and its cancellation from the UI thread
        /// through form_CancelButtonClicked.
        /// </summary>
        private LassoDBObject _lassoDbObject = new LassoDBObject();
        /// <summary>
        /// Items from the last feed that parsed; LoadUpdateRss replaces this reference each time a
        /// feed loads.
        /// </summary>
        private List<DbUpdaterInfo> _currentRssInfoList;

        /// <summary>
        /// Progress form of the running export. ExportDatabase_DoWork reads its cancel flag from
        /// the worker thread, so it must be assigned before ShowDialog starts the worker.
        /// </summary>
        private BackgrondWorkerProgressForm _parentForm;
        /// <summary>
        /// Signatures used to marshal the cancel confirmation, and its reversal, onto the UI thread
        /// with Invoke.
        /// </summary>
        private delegate DialogResult ConfirmCancelDelegate();
        private delegate void AbortCancelDelegate();

        private const string _bataVersionString = "";

        /// <summary>
        /// Immutable pair of master and update file paths, handed to UpdateDatabase_DoWork as the
        /// worker argument.
        /// </summary>
        public class UpdateFilePaths
        {
            private string _masterDbFileName;
            private string _updateDbFileName;

            public UpdateFilePaths(string master, string updater)
            {
                _masterDbFileName = master;
                _updateDbFileName = updater;
            }
            public string MasterDbFileName { get { return _masterDbFileName; } }
            public string UpdaterDbFileName { get { return _updateDbFileName; } }
        }


        #region  コンストラクタ、終了時処理
        public MainForm()
        {
            this.InitializeComponent();

            // Unit strings and grid columns must exist before UpdateMasterDbInfomation formats the
            // file size and walks the rows to set menu states, so these two calls keep this order.
            this.InitializeControl();
            this.UpdateMasterDbInfomation();
        }
        #endregion

        #region 初期化処理
        /// <summary>
        /// フォームのコントロール初期化
        /// </summary>
        private void InitializeControl()
        {
            // The window title is the product name, which is also the caption of every message box
            // below.
            this.Text = Application.ProductName;

            // 各種ユーティリティ初期化
            MemorySizeUtility.Initialize(Resources.String_Unit_Gigabyte,
                       Resources.String_Unit_Megabyte,
                       Resources.String_Unit_Kilobyte);


            // Supplies the localized words RemainTimeUtility uses when both copy workers and the
            // update callback build remaining-time text.
            RemainTimeUtility.Intialize(Resources.String_RemainTime,
                                        Resources.String_Unit_Hour,
                                        Resources.String_Unit_Hours,
                                        Resources.String_Unit_Minute,
                                        Resources.String_Unit_Minutes,
                                        Resources.String_Unit_Second,
                                        Resources.String_Unit_Seconds);


            // アップデーター一覧設定
            this.updaterList.AddColumn("FILE_NAME", Resources.String_ColumnName_Name, 150, true);
            // Column keys are the names other methods use to read cells, such as UPDATE_STATE and
            // FILE_NAME in DownloadMenuEnabled and NextUpdaterDownload, so they must stay in step
            // with those lookups.
            this.updaterList.AddColumn("UPDATE_STATE", Resources.String_ColumnName_UpdateState, 100, true);
            this.updaterList.AddColumn("VERSION", Resources.String_ColumnName_Version, 100, true);
            this.updaterList.AddColumn("FILE_SIZE", Resources.String_ColumnName_FileSize, 100, true);
            this.updaterList.AddColumn("PUBLISHED", Resources.String_ColumnName_Published, 150, true);

            // 隠し要素
            this.updaterList.AddColumn("UPDATER_ID", string.Empty, 150, false);
            // Hidden columns keep the id, URL and MD5 that NextUpdaterDownload reads back from a
            // row to fetch and verify a file without going to the feed list.
            this.updaterList.AddColumn("URL", string.Empty, 150, false);
            this.updaterList.AddColumn("MD5", string.Empty, 150, false);


            // RSSファイル配置先情報を設定ファイルから取得
            AppConfiguration config = new AppConfiguration();
            // The feed location comes from the application configuration and is registered once
            // with CommonFolderPath, which later builds the feed path for
            // ConfirmUpdaterEventHandler.
            RssFileAllocationInfo info = config.GetRssInfo();
            CommonFolderPath.SetRssFileInfo(info.URL);
        }
        #endregion

        #region メインメニュー処理
        // メニュークリック時
        private void fileMenu_DropDownOpening(object sender, EventArgs e)
        {
            // Enable states are recomputed each time the File menu opens, so a master file added
            // or removed outside the program is reflected there.
            this.ControlEnabledByMasterDB();
        }


        private void fileMenu_ConfirmUpdate_Click(object sender, EventArgs e)
        {
            // true lets the progress form show its completion notice; the automatic checks after
            // startup and after an import pass false.
            this.ConfirmUpdaterEventHandler(sender, e, true);
        }

        private void fileMenu_ImportMasterDatabase_Click(object sender, EventArgs e)
        {
            this.ImportMasterDatabaseEventHandler(sender, e);

            // マスターDBが取込めたら更新確認も行う
            if (this.IsMasterDbExist)
            {
                // Only the file's existence is checked here, not whether it opens; the follow-up
                // update check runs without a completion notice.
                this.ConfirmUpdaterEventHandler(this, EventArgs.Empty, false);
            }
        }

        private void fileMenu_StartDownload_Click(object sender, EventArgs e)
        {
            this.DownloadUpdateFileEventHandler(sender, e);
        }

        private void fileMenu_UpdateDatabase_Click(object sender, EventArgs e)
        {
            // UpdateDatabaseEventHandler returns true once at least one update was applied; only
            // then is the updated master offered for export to a removable drive.
            // buttonUpdateDatabase is wired to this handler too.
            if (this.UpdateDatabaseEventHandler(sender, e))
            {
                // データベースへ出力する
                this.ExportDatabaseEventHandler(sender, EventArgs.Empty);
            }
        }

        private void fileMenu_ExportDatabase_Click(object sender, EventArgs e)
        {
            this.ExportDatabaseEventHandler(sender, e);
        }

        private void fileMenu_Exit_Click(object sender, EventArgs e)
        {
            // buttonClose shares this handler, so both close the main form.
            this.Close();
        }



        private void helpMenu_Website_Click(object sender, EventArgs e)
        {
            // Opens the product web page through the shell's default handler.
            System.Diagnostics.Process.Start("http://www.vendor.example/");
        }

        private void helpMenu_Version_Click(object sender, EventArgs e)
        {
            // The version dialog is modal and disposed by the using block when it closes.
            using (VersionForm form = new VersionForm(_bataVersionString))
            {
                form.ShowDialog();
            }
        }
        #endregion

        #region オーバーライド
        protected override void OnLoad(EventArgs e)
        {
            // The splash is modal, so the main form's Load processing waits until the splash
            // closes.
            using (SplashForm form = new SplashForm(_bataVersionString))
            {
                form.ShowDialog();
            }
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            // Runs once the form is visible, so the import and update dialogs appear over it.
            base.OnShown(e);

            // With no usable master the user is asked to import one. Availability is tested again
            // afterwards, because the import can be cancelled or fail.
            if (!IsAvaibaleMasterDb())
            {
                this.ImportMasterDatabaseEventHandler(this, EventArgs.Empty);
            }

            // 更新ダウンロード確認
            if (this.IsAvaibaleMasterDb())
            {
                this.ConfirmUpdaterEventHandler(this, EventArgs.Empty, false);

            }
        }

        /// <summary>
        /// 利用可能なマスターDBが存在するかどうか
        /// </summary>
        /// <returns></returns>
        private bool IsAvaibaleMasterDb()
        {
            // Proves the master is usable by opening and closing it. An exception from OpenLassoDb
            // is swallowed and leaves result at NG, so a file that fails to open yields false.
            bool isAvailable = false;
            string sourceFilePath = CommonFolderPath.GetMasterDbFilePath();

            if (File.Exists(sourceFilePath))
            {
                LassoDBObjectResult result = LassoDBObjectResult.NG;
                try
                {
                    result = this._lassoDbObject.OpenLassoDb(sourceFilePath);
                }
                catch (Exception)
                {

                }
                finally
                {
                    // The IsDBOpened test also closes, and accepts, a database that reports itself
                    // open even though the result is not OK.
                    if (result == LassoDBObjectResult.OK || this._lassoDbObject.IsDBOpened)
                    {
                        this._lassoDbObject.CloseLassoDb();
                        isAvailable = true;
                    }
                }
            }

            return isAvailable;
        }


        /// <summary>
        /// Checks only that the master file is on disk; unlike IsAvaibaleMasterDb it never opens
        /// it, so a damaged file still counts as present.
        /// </summary>
        private bool IsMasterDbExist
        {
            get
            {
                bool isExsist = false;
                string sourceFilePath = CommonFolderPath.GetMasterDbFilePath();
                if (File.Exists(sourceFilePath))
                {
                    isExsist = true;
                }
                return isExsist;
            }
        }

        #endregion
        #region マスターDB情報を更新する
        /// <summary>
        /// マスターDB情報を取得して、表示する
        /// </summary>
        private void UpdateMasterDbInfomation()
        {
            // マスターDBの情報
            string masterDbFilePath = CommonFolderPath.GetMasterDbFilePath();

            // When the file is missing or its version cannot be read, every info box is blanked,
            // including the download total.
            if (File.Exists(masterDbFilePath))
            {
                LassoDbVersionInfo versionInfo;
                if (this._lassoDbObject.GetDbVersion(masterDbFilePath, out versionInfo))
                {
                    FileInfo info = new FileInfo(masterDbFilePath);
                    this.textBoxMasterVersion.Text = versionInfo.ToVersionString();
                    this.textBoxMasterFileSize.Text = MemorySizeUtility.ToDisplayString(info.Length);

                    // 更新日
                    CultureInfo cultureInfo = (CultureInfo)System.Globalization.CultureInfo.CurrentUICulture.Clone();
                    // The last write time is reduced to its short date string and parsed back,
                    // which drops the time of day, then printed with the short date pattern of a
                    // copy of the UI culture.
                    DateTime date = DateTime.Parse(info.LastWriteTime.ToShortDateString());
                    this.textBoxLastUpdate.Text = date.ToString("d", cultureInfo);
                }
                else
                {
                    this.textBoxMasterVersion.Text = String.Empty;
                    this.textBoxMasterFileSize.Text = String.Empty;
                    this.textBoxLastUpdate.Text = String.Empty;
                    this.textBoxTotalDownloadSize.Text = String.Empty;
                }
            }
            else
            {
                this.textBoxMasterVersion.Text = String.Empty;
                this.textBoxMasterFileSize.Text = String.Empty;
                this.textBoxLastUpdate.Text = String.Empty;
                this.textBoxTotalDownloadSize.Text = String.Empty;
            }

            // Menu states are refreshed last because they depend on the file existence just
            // checked and on the current grid rows.
            ControlEnabledByMasterDB();
            DatabaseUpdateControlEnabled();
        }


        /// <summary>
        /// 「master_xxx」の値でバージョン比較する
        /// </summary>
        /// <param name="masterVersion"></param>
        /// <param name="updaterVersion"></param>
        /// <returns></returns>
        private int CompareDbVersion(string masterVersion, string updaterVersion)
        {
            // -1：マスターDBのアップデータなし
            // 0：マスターDBと同じ
            // 1:マスターDBより上のバージョン
            int compare = -1;
            // Both strings need at least three dot-separated integer parts; fewer parts or a
            // non-numeric part make the indexing or int.Parse throw. Parts after the third are
            // ignored.
            string[] mst = masterVersion.Split('.');
            string[] upd = updaterVersion.Split('.');

            // メジャー
            if (int.Parse(mst[0]) == int.Parse(upd[0]))
            {
                // マイナー
                if (int.Parse(mst[1]) == int.Parse(upd[1]))
                {
                    // リビジョン
                    if (int.Parse(mst[2]) == int.Parse(upd[2]))
                    {
                        compare = 0;
                    }
                    else if (int.Parse(mst[2]) < int.Parse(upd[2]))
                    {
                        compare = 1;
                    }
                }
                else if (int.Parse(mst[1]) <= int.Parse(upd[1]))
                {
                    compare = 1;
                }
            }
            else if (int.Parse(mst[0]) < int.Parse(upd[0]))
            {
                // Traces: master 1.2.3 against 1.2.5, 1.3.0 or 2.0.0 gives 1; against 1.2.3 gives
                // 0. Master 1.4.0 against 1.3.9 gives -1, so -1 covers every case where the
                // updater is older.
                compare = 1;
            }

            return compare;
        }
        #endregion

        #region コントロール操作
        /// <summary>
        /// 一覧のダウンロードサイズ合計を更新する
        /// </summary>
        public void UpdateTotalDownloadSize()
        {
            // The sum comes from the grid itself, so it reflects row changes only when this is
            // called again.
            textBoxTotalDownloadSize.Text = MemorySizeUtility.ToDisplayString(
                this.updaterList.GetToTalDownloadSize());
        }

        public string GetMasterDbVersion()
        {
            // Returns the version shown in the text box, which is blank when no readable master
            // exists.
            return this.textBoxMasterVersion.Text;
        }

        /// <summary>
        /// マスターDB情報ありき状態の処理をEnabled設定する
        /// </summary>
        private void ControlEnabledByMasterDB()
        {
            // An existing master enables checking and exporting, but leaves the update item as
            // DatabaseUpdateControlEnabled last set it. Without a master, every master-dependent
            // item and the update button are disabled.
            if (this.IsMasterDbExist)
            {
                fileMenu_ConfirmUpdate.Enabled = true;
                fileMenu_ExportDatabase.Enabled = true;
            }
            else
            {
                fileMenu_ConfirmUpdate.Enabled = false;
                fileMenu_UpdateDatabase.Enabled = false;
                fileMenu_ExportDatabase.Enabled = false;
                this.buttonUpdateDatabase.Enabled = false;

            }

            // The download item is recomputed from the rows on every call, with or without a
            // master.
            this.DownloadMenuEnabled();
        }


        /// <summary>
        /// 更新ファイルが存在する場合は「データベース更新」の項目が選択可能となる
        /// </summary>
        private void DatabaseUpdateControlEnabled()
        {
            // 再更新できるかどうかの確認
            if (this.updaterList.IsUpdateFileExist)
            {
                // The update menu item and the update button share one state, enabled only while
                // the grid reports an update file present.
                fileMenu_UpdateDatabase.Enabled = true;
                this.buttonUpdateDatabase.Enabled = true;
            }
            else
            {
                // データベース更新メニュー
                fileMenu_UpdateDatabase.Enabled = false;
                this.buttonUpdateDatabase.Enabled = false;
            }
        }

        /// <summary>
        /// ダウンロード用のメニューを活性化させるかどうか
        /// </summary>
        public void DownloadMenuEnabled()
        {
            bool enabled = false;

            // A Completed row, or a row whose name leaves the update folder, is ignored.
            foreach (DataGridViewRow row in updaterList.Rows)
            {
                if ((DbUpdateState)row.Cells["UPDATE_STATE"].Value == DbUpdateState.Completed)
                {
                    continue;
                }

                // もしファイルが存在しなければ更新可能
                string fileName = GetUpdateFilePath(CommonFolderPath.GetUpdateFileFolder(), row.Cells["FILE_NAME"].Value.ToString());
                if (fileName == null)
                {
                    continue;
                }

                // The first non-completed row whose file is not yet in the update folder is enough
                // to enable downloading, so the loop stops there.
                if (!File.Exists(fileName))
                {
                    enabled = true;
                    break;
                }
            }
            // With no rows, or when every pending file is already downloaded, the item stays
            // disabled.
            this.fileMenu_StartDownload.Enabled = enabled;

        }

        /// <summary>
        /// 更新ファイルフォルダ内のファイルパスを取得する（フォルダ外を指す場合はnull）
        /// </summary>
        private static string GetUpdateFilePath(string folder, string name)
        {
            // Turns a row's file name into a full path under the update folder. Example: folder
            // C:\Upd and name a.db give C:\Upd\a.db.
            string baseFull = Path.GetFullPath(folder);
            // A trailing separator is added so a sibling folder sharing the same start does not
            // pass: for folder C:\Upd the prefix is C:\Upd\, and C:\Updates\a.db fails the test.
            string prefix = baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFull : baseFull + Path.DirectorySeparatorChar;
            // GetFullPath resolves .. segments after the combine, and a rooted name replaces the
            // base altogether.
            string fullPath = Path.GetFullPath(Path.Combine(baseFull, name));
            // The comparison ignores case, as Windows paths do. Name ..\x.db under C:\Upd resolves
            // to C:\x.db, and null is returned.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return fullPath;
        }
        #endregion
        #region アップデータ確認

        private void ConfirmUpdaterEventHandler(object sender, EventArgs e, bool enableFinishedNotify)
        {
            // Repaints the main window so it is drawn behind the modal progress form.
            this.Refresh();

            // 確認インジケータ表示
            string rssUrlFilePath = CommonFolderPath.GetRssFilePath();
            string localRssFilePath = CommonFolderPath.GetLocalRssFilePath();
            using (FileDownloadProgressForm form = new FileDownloadProgressForm(Resources.String_Message_ConfirmUpdaterTitle, Resources.String_Message_ConfirmingUpdater))
            {
                // Downloads the feed from its configured location into the local feed path.
                form.SetDownloadFile(rssUrlFilePath, localRssFilePath, string.Empty);

                // 完了インフォメーション表示
                form.EnableCompletedNotify = enableFinishedNotify;
                form.EnableDispayDownloadFileName = false;

                form.DownloadingMessage = Resources.String_Message_ConfirmingUpdater;
                form.DownloadFinishedMessage = Resources.String_Message_ConfirmUpdaterFinished;
                form.DownloadFileCalceledMessage = Resources.String_Message_ConfirmUpdateCanceled;

                // OK means the feed file arrived, and it is parsed here while it is still on disk.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // 更新情報XMLを読み込んで表示する
                    LoadUpdateRss();
                }
                else if (form.DialogResult != DialogResult.Cancel)
                {
                    // A failure other than a user cancel reports an error only when no local feed
                    // file exists.
                    if (!File.Exists(localRssFilePath))
                    {
                        MessageBox.Show(Resources.String_Message_UnavailableObtainUpdateInfomation, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // 予期せぬダウンロードファイルの場合の除外処理
                if (File.Exists(localRssFilePath))
                {
                    // The local feed is deleted at the end whatever the outcome, so it must be
                    // parsed before this point, and every later check starts from a fresh
                    // download.
                    File.Delete(localRssFilePath);
                }
            }

            // Enable states are refreshed from the rows LoadUpdateRss may have rebuilt.
            ControlEnabledByMasterDB();
            DatabaseUpdateControlEnabled();
        }
        #endregion

        #region ダウンロード待ちリスト
        /// <summary>
        /// localRssFilePathを読み取ってリストアップする
        /// </summary>
        private void LoadUpdateRss()
        {
            // Does nothing when no local feed file exists, so calling it after the feed was
            // deleted leaves the grid as it is.
            string localRssFilePath = CommonFolderPath.GetLocalRssFilePath();
            if (File.Exists(localRssFilePath))
            {
                RssReader reader = new RssReader();

                // A feed that fails to parse leaves the current rows untouched.
                if (reader.LoadXml(localRssFilePath))
                {
                    // コントロールのクリア
                    updaterList.Rows.Clear();

                    // リストアップ
                    string masterVersion = textBoxMasterVersion.Text;
                    // Rows are classified against the version shown in textBoxMasterVersion, so
                    // the info boxes must be current before this runs.
                    _currentRssInfoList = reader.Items;
                    DbUpdateState state = DbUpdateState.NotYet;
                    int index = 0;
                    string fileName;

                    foreach (DbUpdaterInfo info in _currentRssInfoList)
                    {
                        // マスターバージョンのほうが小さい場合のみ、取得状況を見る
                        if (CompareDbVersion(masterVersion, info.Version) > 0)
                        {
                            // すでにダウンロード済みということを確認
                            fileName = GetUpdateFilePath(CommonFolderPath.GetUpdateFileFolder(), info.Title);
                            // The file is looked up only inside the update folder; a title that
                            // resolves outside it counts as not downloaded.
                            if (fileName != null && File.Exists(fileName))
                            {
                                // ファイルがしっかり、マスターDBと照合可能な状態であるかどうか
                                if (MD5Utility.CompareMD5(fileName, info.MD5))
                                {
                                    // ダウンロード済み
                                    state = DbUpdateState.Downloaded;
                                }
                                else
                                {
                                    // A file whose MD5 does not match the feed is deleted, so the
                                    // next download writes it afresh.
                                    File.Delete(fileName);
                                    state = DbUpdateState.NotYet;
                                }
                            }
                            else
                            {
                                state = DbUpdateState.NotYet;
                            }
                        }
                        else
                        {
                            // マスターDBの状態がアップデーターと同じかそれ以上＝完了
                            state = DbUpdateState.Completed;
                        }


                        // Feed order becomes row order; NextUpdaterDownload later walks these rows
                        // from last to first.
                        updaterList.AddUpdateInfo(info.UpdaterId,
                                                  info.Title,
                                                  state,
                                                  info.Version,
                                                  info.FileSize,
                                                  info.PublishedDate,
                                                  info.URL,
                                                  info.MD5);

                        // 色を変更する（「完了」は黒文字、それ以外は「赤」とする）
                        if (state != DbUpdateState.Completed)
                        {
                            // index counts the items added so far and serves as the row position
                            // of the item just added.
                            this.updaterList.SetRowTextColor(index, Color.Red);
                        }

                        index++;
                    }

                    // ダウンロードサイズ合計更新
                    this.UpdateTotalDownloadSize();
                }
            }
        }
        #endregion

        #region ダウンロード処理
        /// <summary>
        /// データベース更新のダウンロードイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadUpdateFileEventHandler(object sender, EventArgs e)
        {
            string updaterId;
            string fileName;
            bool canceled;
            // Each call downloads at most one missing file. The loop stops when none is left, when
            // a download is cancelled or fails, or when no file name comes back.
            while (this.NextUpdaterDownload(out updaterId, out fileName, true, out canceled)
                && !canceled
                && !String.IsNullOrEmpty(fileName))
            { }
            // The update item may become enabled now that files have arrived.
            this.DatabaseUpdateControlEnabled();

            // The done message also appears when nothing needed downloading; it is skipped only
            // after a cancelled or failed download.
            if (!canceled)
            {
                MessageBox.Show(Resources.String_Message_DownloadDone, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// ダウンロード待ちのアップデートを抽出して次のダウンロード処理を行う
        /// </summary>
        /// <returns></returns>
        public bool NextUpdaterDownload(out string updaterId, out string fileName, bool onlyDownload, out bool canceled)
        {
            // isExecuteDownload is the return value and means a row was chosen; isNeedDownload
            // means the chosen row's file is absent and must be fetched.
            bool isExecuteDownload = false;
            bool isNeedDownload = false;
            string fileUrl = string.Empty;
            string md5 = string.Empty;
            updaterId = string.Empty;
            fileName = string.Empty;
            canceled = false;

            string downloadFolder = CommonFolderPath.GetUpdateFileFolder();

            // 次の更新ファイルパスを取得する
            int rowCount = updaterList.Rows.Count;
            if (rowCount > 0)
            {
                DataGridViewRow row;

                // Rows are scanned from the last toward the first. Completed rows, and rows whose
                // name resolves outside the update folder, are skipped.
                for (int index = rowCount - 1; index >= 0; index--)
                {
                    row = updaterList.Rows[index];
                    switch ((DbUpdateState)row.Cells["UPDATE_STATE"].Value)
                    {
                        case DbUpdateState.NotYet:
                        case DbUpdateState.Downloaded:
                            string updateFilePath = GetUpdateFilePath(downloadFolder, row.Cells["FILE_NAME"].Value.ToString());
                            if (updateFilePath == null)
                            {
                                // This break leaves only the switch, so the scan moves on to the
                                // previous row.
                                break;
                            }
                            updaterId = row.Cells["UPDATER_ID"].Value.ToString();
                            fileName = updateFilePath;
                            fileUrl = row.Cells["URL"].Value.ToString();
                            md5 = row.Cells["MD5"].Value.ToString();

                            if (!File.Exists(fileName))
                            {
                                isNeedDownload = true;
                            }

                            // With onlyDownload false, the first eligible row is chosen even when
                            // its file is already present; the update loop gets its next file this
                            // way. With true, rows whose files exist are passed over, and the out
                            // values may still hold such a row when nothing is chosen.
                            if (!onlyDownload || isNeedDownload)
                            {
                                isExecuteDownload = true;
                            }
                            break;
                    }

                    if (isExecuteDownload)
                    {
                        break;
                    }
                }
            }


            // ダウンロードするファイルがある場合は処理開始
            if (isNeedDownload)
            {

                // The update folder is created on the first download.
                if (!Directory.Exists(downloadFolder))
                {
                    Directory.CreateDirectory(downloadFolder);
                }

                using (FileDownloadProgressForm form = new FileDownloadProgressForm(Resources.String_Message_UpdaterDownloadTitle, Resources.String_Message_UpdaterDonwloadPrepare))
                {

                    // ダウンロードフォーム説明情報
                    form.SetDownloadFile(fileUrl, fileName, md5);

                    // 終了時のメッセージを表示しない
                    form.EnableCompletedNotify = false;
                    // キャンセル時のメッセージ
                    form.DownloadFileCalceledMessage = Resources.String_Message_DownloadCanceled;

                    DialogResult result = form.ShowDialog();

                    // Only a download the form reports as OK marks the row Downloaded, located by
                    // its updater id.
                    if (result == DialogResult.OK)
                    {
                        // ダウンロード布とした時、状態をダウンロード済みにしなくてはならない
                        updaterList.SetState(updaterId, DbUpdateState.Downloaded);
                    }
                    else
                    {
                        // Any other result counts as cancelled and makes the call return false,
                        // which ends both the download loop and the update loop.
                        isExecuteDownload = false;
                        canceled = true;
                    }
                }
            }

            // ダウンロード後のファイルサイズが増大するので更新する
            this.UpdateTotalDownloadSize();

            // After a successful download, or when onlyDownload was false, the caller gets true
            // together with the chosen row's id and path.
            return isExecuteDownload;
        }

        #endregion

        #region データベース更新
        /// <summary>
        /// 更新可能なものを一つずつ更新しながら適用する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private bool UpdateDatabaseEventHandler(object sender, EventArgs e)
        {
            string updater;
            string updaterFilePath;
            // isUpdateDone decides whether the loop runs another pass; databaseChanged becomes the
            // return value.
            bool isUpdateDone = false;
            int updaterIndex = 0;
            bool isAllUpdate = false;
            bool canceled = false;
            bool databaseChanged = false;

            // 更新対象が複数ある場合は、「面倒なので全部更新するか？」と聞いてから一括更新するか、１つずつにするかを決める
            if (this.updaterList.GetUpdateFileCount() > 1)
            {
                // With more than one update file, the user chooses between applying all in a row
                // and confirming after each. Closing that dialog without OK ends with nothing
                // changed. With a single file, isAllUpdate stays false.
                using (SelectOneOrMultiForm form = new SelectOneOrMultiForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        isAllUpdate = form.IsAllUpdate;
                    }
                    else
                    {
                        return false;
                    }
                }
            }


            do
            {
                // 次の更新対象を取得し、未ダウンロードならダウンロードを実行する（対象がなければfalseが返る）
                if (!NextUpdaterDownload(out updater, out updaterFilePath, false, out canceled))
                {
                    // No next row, or a cancelled or failed download of it, ends the loop.
                    break;
                }

                // ファイル名を表示する
                string fileName = Path.GetFileName(updaterFilePath);
                // A new progress form is created on each pass and disposed in finally.
                BackgrondWorkerProgressForm form = new BackgrondWorkerProgressForm(
                    Resources.String_Message_UpdateDatabaseTitle,
                    String.Format(Resources.String_Message_NowUpdating,
                    fileName),
                    BackgrondWorkerProgressForm.ProgressFormButton.Cancel,
                    BackgrondWorkerProgressForm.ProgressFormDefaultButton.None);

                try
                {
                    // The master path and the chosen update file reach the worker through
                    // UpdateFilePaths.
                    UpdateFilePaths updateFilePaths = new UpdateFilePaths(CommonFolderPath.GetMasterDbFilePath(), updaterFilePath);
                    form.SetBackgroundWorkerMethod(new DoWorkEventHandler(this.UpdateDatabase_DoWork), updateFilePaths);
                    form.CancelingMessage = Resources.String_Message_UpdateCanceling;
                    // The Cancel button forwards to the database object's CancelUpdate while
                    // DbUpdate runs on the worker.
                    form.CancelButtonClicked += new BackgrondWorkerProgressForm.CancelButtonClickedEventHandlerDelegate(form_CancelButtonClicked);
                    DialogResult result = form.ShowDialog();

                    // マスターDBの状態更新も行う。
                    if (result == DialogResult.OK)
                    {
                        // マスターDBを再度確認する
                        this.UpdateMasterDbInfomation();

                        // 成功したら、アップデータの完了リストに加える
                        this.updaterList.SetState(updater, DbUpdateState.Completed);


                        // 成功するごとにメッセージを表示するか、一括表示するかを考慮する
                        // 終わり判定をここで行う
                        updaterIndex = this.updaterList.GetNextUpdaterIndex();
                        // A negative index from GetNextUpdaterIndex ends the loop with one summary
                        // message showing the new version. Otherwise the all-at-once choice
                        // continues without asking, and the one-by-one choice asks Yes or No.
                        if (updaterIndex < 0)
                        {
                            // すべて更新したという旨のメッセージ
                            string message = String.Format(Resources.String_Message_UpdateDone, this.textBoxMasterVersion.Text);
                            MessageBox.Show(message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            isUpdateDone = false;
                        }
                        else if (isAllUpdate)
                        {
                            // 一つずつも何も、一括で扱うので同じ扱いエリア
                            isUpdateDone = true;
                        }
                        else
                        {
                            // 更新成功後のメッセージ処理
                            string updateDoneMessage = String.Format(Resources.String_Message_UpdateDoneContinue, this.textBoxMasterVersion.Text);
                            if (MessageBox.Show(updateDoneMessage, this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                isUpdateDone = true;
                            }
                            else
                            {
                                isUpdateDone = false;
                            }
                        }

                        // Any successful pass makes the caller export the master afterwards, even
                        // if a later pass fails.
                        databaseChanged = true;
                    }
                    else
                    {
                        // ResultValue holds the LASSO_RESULT the worker stored when DbUpdate did
                        // not return LASSO_OK, and is null when the worker threw. A plain cancel
                        // shows no error.
                        if (result != DialogResult.Cancel
                            && (form.ResultValue == null || (LASSO_RESULT)form.ResultValue == LASSO_RESULT.LASSO_ERROR))
                        {
                            MessageBox.Show(Resources.String_Message_UpdateFailed, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // A failed or cancelled pass always ends the loop.
                        isUpdateDone = false;
                    }

                }
                finally
                {
                    form.Dispose();
                }

            } while (isUpdateDone);


            // The update enable state is recomputed once, after the loop, from the files the grid
            // still reports.
            DatabaseUpdateControlEnabled();

            return databaseChanged;
        }

        /// <summary>
        /// 更新中に「キャンセル」ボタンを押した時のイベントハンドラ
        /// </summary>
        private void form_CancelButtonClicked()
        {
            // Called on the UI thread while DbUpdate is still running on the worker thread.
            this._lassoDbObject.CancelUpdate();
        }

        /// <summary>
        /// データベース更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;

            UpdateFilePaths updateFilePaths = (UpdateFilePaths)e.Argument;

            // The tick counter starts from now, so remaining time is measured from the start of
            // this update.
            SafeTick safeTick = new SafeTick();
            safeTick.Reset();

            // DbUpdate blocks the worker thread and calls back with a status and a percentage; the
            // status is not used. At 40 percent the label reads 40% followed by the remaining-time
            // text.
            LASSO_RESULT result = this._lassoDbObject.DbUpdate(updateFilePaths.MasterDbFileName, updateFilePaths.UpdaterDbFileName, (nStatus, nProgres) =>
            {
                // 進捗状況を取得して、プログレスバーへ数値をセット
                string reaminTimeString = RemainTimeUtility.GetRemainTime(nProgres, safeTick.TickCount);
                string progressMessage = String.Format("{0}%     {1}", nProgres, reaminTimeString);

                // ReportProgress hands the value and the label to the progress form on the UI
                // thread.
                bw.ReportProgress(nProgres, progressMessage);
            });

            // 中断
            if (bw.CancellationPending)
            {
                // Cancellation is checked only after DbUpdate returns; CancelUpdate is what makes
                // DbUpdate stop early.
                e.Cancel = true;
            }

            // オプジェクトのエラー判定
            if (result != LASSO_RESULT.LASSO_OK)
            {
                // A non-OK result is stored as e.Result, which the caller reads back through
                // ResultValue; an OK result leaves it unset.
                e.Result = result;
            }
        }
        #endregion

        #region エクスポート
        private void ExportDatabaseEventHandler(object sender, EventArgs e)
        {
            List<RemvableDriveInfo> dirveInfo = RemovableDriveUtility.GetRemovableDisk(false);

            // With no removable drive at all, the export ends with an error before any drive
            // dialog appears.
            if (dirveInfo.Count == 0)
            {
                string message = String.Format("{0}\r\n({1} : {2})", Resources.String_Message_RemovableDiskNotConnected, Resources.String_Error, "E006");
                MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // コピー先の確認
            RemvableDriveInfo targetInfo = null;
            bool isDiskUnavailable = true;

            // Repeats until the chosen drive is ready and has an accepted file system; cancelling
            // the selector or a Retry/Cancel box ends the export.
            do
            {
                // コピー先の確認
                using (DriveSelectorForm form = new DriveSelectorForm(ProductName, Resources.String_Message_CopyMasterDBToRemovableDisk, true))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        targetInfo = form.SelectDriveInfo;
                    }
                    else
                    {
                        // 処理終了
                        return;
                    }
                }

                // コネクト／使用可能かどうか
                bool isReadyDrive = false;
                string readyMessage;

                if (RemovableDriveUtility.IsReadyDrive(targetInfo.DriveLetter))
                {
                    isReadyDrive = true;
                }

                // 使用可能エラー
                if (!isReadyDrive)
                {
                    readyMessage = String.Format("{0}\r\n({1} : {2})", Resources.String_Message_RemovableDiskNotConnected, Resources.String_Error, "E006");
                    if (MessageBox.Show(readyMessage, this.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        // 終了
                        return;
                    }
                }
                else
                {
                    // フォーマットパスかどうか
                    if (!RemovableDriveUtility.IsAvailableFormat(targetInfo.DriveLetter))
                    {
                        // A ready drive whose file system IsAvailableFormat rejects gets its own
                        // message and another chance to choose.
                        readyMessage = String.Format("{0}\r\n({1} : {2})", Resources.String_Message_UnsupportedFileSystem, Resources.String_Error, "E009");

                        if (MessageBox.Show(readyMessage, this.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                        {
                            // 処理終了
                            return;
                        }
                    }
                    else
                    {
                        // 正常にループ終了
                        isDiskUnavailable = false;
                    }
                }

            } while (isDiskUnavailable);


            string sourcePath = CommonFolderPath.GetMasterDbFilePath();
            // The target file and its folder are both derived from the selected drive letter.
            string destPath = CommonFolderPath.GetExportDbFilePath(targetInfo.DriveLetter);
            string destPathFolder = CommonFolderPath.GetExportDbFolderPath(targetInfo.DriveLetter);

            // 上書きの確認
            if (File.Exists(destPath))
            {
                // Only Cancel stops here; OK lets the copy overwrite the existing file.
                DialogResult result = MessageBox.Show(Resources.String_Message_OverwriteDatabase, this.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            // 保存フォルダの作成
            if (!Directory.Exists(destPathFolder))
            {
                CommonFolderPath.CreateFolder(destPathFolder);
            }


            using (BackgrondWorkerProgressForm form = new BackgrondWorkerProgressForm(
                Resources.String_Message_ExportDatabaseTitle,
                Resources.String_Message_ExportingDatabase,
                BackgrondWorkerProgressForm.ProgressFormButton.Cancel,
                BackgrondWorkerProgressForm.ProgressFormDefaultButton.None))
            {
                // _parentForm must be set before ShowDialog starts the worker, which polls its
                // IsCanceled flag.
                _parentForm = form;

                DatabaseCopyFilePathInfo pathInfo = new DatabaseCopyFilePathInfo(sourcePath, destPath);
                form.SetBackgroundWorkerMethod(new DoWorkEventHandler(this.ExportDatabase_DoWork), pathInfo);

                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // 完了メッセージを表示する
                    string message = String.Format(Resources.String_Message_ExportMasterDBCompleted, this.GetMasterDbVersion());
                    MessageBox.Show(message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (form.ResultValue != null)
                {
                    // A non-null ResultValue is the ImportDatabaseExceptionError stored by
                    // ExportDatabase_DoWork's catch; a plain cancel leaves it null and shows
                    // nothing.
                    ImportDatabaseExceptionError error = (ImportDatabaseExceptionError)form.ResultValue;
                    string message = String.Empty;
                    if (error.ErrorCode == ExceptionErrorCode.DiskFull)
                    {
                        // 容量オーバー
                        message = String.Format("{0}\r\n({1} : {2})", String.Format(Resources.String_Message_NotEnoughFreeSpace, targetInfo.DriveLetter.Substring(0, 1)), Resources.String_Error, "E009");

                        // コピー先ファイルを削除する
                        if (File.Exists(destPath))
                        {
                            // On a full disk the partial copy on the drive is removed; other
                            // errors leave it in place and show the exception's own text.
                            File.Delete(destPath);
                        }
                    }
                    else
                    {
                        // そのまま表示する
                        message = error.Exception.Message;
                    }
                    MessageBox.Show(message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ExportDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            DatabaseCopyFilePathInfo pathInfo = (DatabaseCopyFilePathInfo)e.Argument;
            SafeTick safeTick = new SafeTick();
            safeTick.Reset();

            int tickCount = 0;
            int remainTimeTickCount = 0;

            long readed = 0;
            long max = 0;

            try
            {
                using (System.IO.FileStream source = new System.IO.FileStream(pathInfo.SrcPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // Copies in 512 KiB chunks, so a 2 MiB master takes four reads.
                    int readCount = 524288; // 512kバイト
                    byte[] readData = new byte[readCount];
                    int read = 0;

                    readed = 0;
                    max = source.Length;

                    // FileMode.Create truncates an existing export file, and the copy writes
                    // straight into the final path.
                    using (System.IO.FileStream dest = new System.IO.FileStream(pathInfo.DestPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        int sleepCount = 0;
                        string remainTime = String.Empty;

                        while ((read = source.Read(readData, 0, readData.Length)) > 0)
                        {
                            dest.Write(readData, 0, read);

                            // カウント
                            readed += read;
                            // The percentage is reported after every chunk; the text status only
                            // on every seventh.
                            bw.ReportProgress(GetPercentage(readed, max));

                            // キャンセル処理
                            if (_parentForm.IsCanceled)
                            {
                                // The confirmation box runs on the UI thread through Invoke. OK
                                // cancels and ends the copy; any other answer calls AbortCancel to
                                // withdraw the request, and the copy carries on.
                                if ((DialogResult)_parentForm.Invoke(new ConfirmCancelDelegate(this.ConfirmCancel)) == DialogResult.OK)
                                {
                                    e.Cancel = true;
                                    break;
                                }
                                else
                                {
                                    _parentForm.Invoke(new AbortCancelDelegate(this.AbortCancel));
                                }
                            }

                            // sleepCount reaches 6 after six chunks, so the seventh chunk reports
                            // text and resets the counter; with 512 KiB chunks that is about every
                            // 3.5 MiB.
                            if (sleepCount > 5)
                            {
                                // 進捗状況を取得して、プログレスバーへ数値をセット
                                int percentage = GetPercentage(readed, max);

                                tickCount = safeTick.TickCount;
                                // Remaining time is recomputed only when more than 5000 ticks have
                                // passed since the last estimate, or while the text is still
                                // empty; in between, the same text is reused.
                                if ((tickCount - remainTimeTickCount > 5000) || String.IsNullOrEmpty(remainTime))
                                {
                                    remainTime = RemainTimeUtility.GetRemainTime(percentage, tickCount);
                                    remainTimeTickCount = tickCount;
                                }

                                string status = String.Format("{0} / {1}     {2}", MemorySizeUtility.ToDisplayString(readed), MemorySizeUtility.ToDisplayString(max), remainTime);

                                bw.ReportProgress(percentage, status);
                                // A 1 ms sleep after each status report gives other threads a
                                // turn.
                                Thread.Sleep(1);
                                sleepCount = 0;
                            }
                            else
                            {
                                sleepCount += 1;
                            }
                        }
                    }
                    readData = null;
                }
            }
            catch (Exception ex)
            {
                // ファイル上限突破する際の処理
                int error = Marshal.GetLastWin32Error();
                ExceptionErrorCode code = ExceptionErrorCode.UnknownError;
                Win32ErrorCode win32Code = (Win32ErrorCode)error;
                // Only a last Win32 error of ERROR_DISK_FULL maps to DiskFull; every other failure
                // becomes UnknownError, and the exception travels with it for its message.
                if (win32Code == Win32ErrorCode.ERROR_DISK_FULL)
                {
                    code = ExceptionErrorCode.DiskFull;
                }
                e.Result = new ImportDatabaseExceptionError(ex, code);
            }
            finally
            {

                // キャンセル処理された場合は、コピー先のファイルを削除する
                if (e.Cancel && File.Exists(pathInfo.DestPath))
                {
                    // The partial file of a cancelled copy is removed in finally, even when an
                    // exception followed the cancel.
                    File.Delete(pathInfo.DestPath);
                }
            }
        }

        private DialogResult ConfirmCancel()
        {
            // Button2 is the default, so pressing Enter keeps the copy running.
            return MessageBox.Show(Resources.String_Message_CancelExportIsitTrue, ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }

        private void AbortCancel()
        {
            // Runs on the UI thread through Invoke, so the progress form's cancel state is changed
            // on its own thread.
            _parentForm.AbortCancel();
        }
        #endregion

        #region データベース取込み
        /// <summary>
        /// データベースを取込む
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportMasterDatabaseEventHandler(object sender, EventArgs e)
        {
            // ダイアログの選択したドライブ情報（NULLなら処理を行わない）
            RemvableDriveInfo driveInfo = null;

            // 指定したドライブにある更新情報（nullなら処理を行わない）
            LassoDbVersionInfo versionInfo = null;

            // ターゲットのMASTER.DBファイルパス
            string targetDbPath = String.Empty;


            // The loop repeats until a ready drive holds a master whose version can be read;
            // cancelling the selector or the Retry/Cancel box ends the import.
            bool isMasterDbNotFound = true;

            do
            {
                // コピー先の確認
                using (DriveSelectorForm form = new DriveSelectorForm(ProductName, Resources.String_Message_CopyMasterDatabaseToPC, false))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        driveInfo = form.SelectDriveInfo;
                    }
                    else
                    {
                        // 処理終了
                        return;
                    }
                }

                // コネクト／使用可能かどうか
                DriveInfo drive = new DriveInfo(driveInfo.DriveLetter);
                // A drive that is not ready leaves targetDbPath empty, which the check below
                // reports in the same way as a missing file.
                if (drive.IsReady)
                {
                    // The master is expected at NORDEVEX\MASTER.DB under the drive's root.
                    targetDbPath = Path.Combine(driveInfo.DriveLetter, CommonFolderPath.MASTER_DATABASE_FILE_NAME_IN_CDROM);

                    if (File.Exists(targetDbPath))
                    {
                        // A file whose version cannot be read is treated as absent. On success,
                        // versionInfo holds the drive copy's version for the comparison below.
                        if (!this._lassoDbObject.GetDbVersion(targetDbPath, out versionInfo))
                        {
                            targetDbPath = String.Empty;
                        }
                    }
                    else
                    {
                        targetDbPath = String.Empty;
                    }
                }

                // 使用可能エラー
                if (String.IsNullOrEmpty(targetDbPath))
                {
                    string message =
                                String.Format("{0}\r\n{1}\r\n({2}:{3})",
                                        Resources.String_Message_ImportMasterDBNotFound,
                                        Resources.String_Message_ConfirmMasterDbInSelectDrive,
                                        Resources.String_Error,
                                        "E001");

                    if (MessageBox.Show(message, ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    isMasterDbNotFound = false;
                }

            } while (isMasterDbNotFound);


            // もしResult.MASTER_DBを見つけて、かつDBのバージョン情報が取得可能ならば、バージョン情報
            LassoDbVersionInfo masterDbInfo;

            string masterDbPath = CommonFolderPath.GetMasterDbFilePath();
            if (File.Exists(masterDbPath))
            {
                // The user is warned only when a local master exists and its version can be read;
                // any other local state goes straight to the copy.
                if (this._lassoDbObject.GetDbVersion(CommonFolderPath.GetMasterDbFilePath(), out masterDbInfo))
                {
                    int compareResult = CompareDbVersion(masterDbInfo.ToVersionString(), versionInfo.ToVersionString());
                    // Result 0 means equal versions, and -1 means the drive copy is not newer;
                    // both prompt Yes or No, and No ends the import. For a local 1.4.0 and a drive
                    // copy of 1.3.9 the result is -1.
                    if (compareResult <= 0)
                    {
                        string message = String.Empty;
                        if (compareResult == 0)
                        {
                            // メッセージセット
                            message = String.Format(Resources.String_Message_ImportMasterDBSameVersion, masterDbInfo.ToVersionString(), driveInfo.DriveLetterOnlyCharactor, versionInfo.ToVersionString());
                        }
                        else
                        {
                            message = String.Format(Resources.String_Message_ImportMastrerDBUpperVersion, masterDbInfo.ToVersionString(), driveInfo.DriveLetterOnlyCharactor, versionInfo.ToVersionString());
                        }

                        if (MessageBox.Show(message, ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }



            }

            // フォームのコピー処理
            /////////////////////////////////////////////////////////////////////
            using (BackgrondWorkerProgressForm form = new BackgrondWorkerProgressForm(Resources.String_Message_CopyMasterDatabaseTitle, Resources.String_Message_CopyingMasterDatabase, BackgrondWorkerProgressForm.ProgressFormButton.Cancel))
            {
                // マスターDBフォルダを作成する
                string folder = CommonFolderPath.GetMasterDbFolder();
                // The local master folder is created when missing, before the worker writes into
                // it.
                if (!Directory.Exists(folder))
                {
                    CommonFolderPath.CreateFolder(folder);
                }

                // 移行先のパスは新規作成する
                string targetPath = CommonFolderPath.GetMasterDbFilePath();
                // The source is the master on the drive and the destination is the local master
                // path; the worker writes beside the destination first.
                DatabaseCopyFilePathInfo pathInfo = new DatabaseCopyFilePathInfo(targetDbPath, targetPath);

                // 更新ファイルのコピー
                form.SetBackgroundWorkerMethod(new DoWorkEventHandler(this.ImportDatabase_DoWork), pathInfo);

                // ダイアログ実施
                DialogResult result = form.ShowDialog();

                // 処理結果表示処理
                if (result == DialogResult.OK)
                {
                    // The info boxes are refreshed before LoadUpdateRss, which reads the new
                    // version from textBoxMasterVersion to classify rows; rows are rebuilt only if
                    // a local feed file is present.
                    this.UpdateMasterDbInfomation();

                    this.LoadUpdateRss();

                    // 上書き処理完了メッセージ
                    // コピー完了メッセージ
                    MessageBox.Show(Resources.String_Message_ImportMasterDbDone, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (form.ResultValue != null)
                    {
                        ImportDatabaseExceptionError error = (ImportDatabaseExceptionError)form.ResultValue;
                        string message = String.Empty;
                        if (error.ErrorCode == ExceptionErrorCode.DiskFull)
                        {
                            // The first character of the local master path is the drive letter
                            // named in the disk-full message.
                            message = String.Format("{0}\r\n({1} : {2})", String.Format(Resources.String_Message_NotEnoughFreeSpace, masterDbPath.Substring(0, 1)), Resources.String_Error, "E002");
                        }
                        else
                        {
                            message = error.Exception.Message;
                        }
                        MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        // コピー先ファイルのロールバックを行う
                        // The copy is written to targetPath + ".tmp", so the master there stays.
                        if (File.Exists(targetPath + ".tmp"))
                        {
                            File.Delete(targetPath + ".tmp");
                        }
                    }

                    // After a failure or cancel, the info boxes are refreshed and the list is
                    // emptied.
                    this.UpdateMasterDbInfomation();
                    // Clearing the grid also drops every pending update, so a new update check is
                    // needed before downloading.
                    updaterList.Clear();
                }
            }

            ///////////////////////////////////////
            DatabaseUpdateControlEnabled();
        }

        /// <summary>
        /// データベース取込みバックグラウンドイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;

            DatabaseCopyFilePathInfo pathInfo = (DatabaseCopyFilePathInfo)e.Argument;

            // A read-only destination could not be replaced, so the attribute is cleared first.
            CommonFolderPath.RemoveReadOnlyFileAttribute(pathInfo.DestPath);
            // The copy is written beside the destination and replaces it only once whole, so a
            // cancel or a failure leaves the master that is there.
            string copyPath = pathInfo.DestPath + ".tmp";

            // コピー
            int readCount = 524288; // 512kバイト
            // readed and max track bytes copied and the total size, which feed the percentage and
            // the size text.
            long readed = 0, max = 0;
            SafeTick safeTick = new SafeTick();
            try
            {
                #region ファイルコピー処理

                safeTick.Reset();

                int tickCount = 0;
                int remainTimeTickCount = 0;

                using (FileStream source = new FileStream(pathInfo.SrcPath, FileMode.Open, FileAccess.Read))
                {
                    // ファイルの長さをセット
                    max = source.Length;

                    byte[] readData = new byte[readCount];
                    int read = 0;

                    using (FileStream dest = new FileStream(copyPath, FileMode.Create, FileAccess.Write))
                    {
                        int sleepCount = 0;
                        string remainTime = String.Empty;
                        while ((read = source.Read(readData, 0, readData.Length)) > 0)
                        {
                            dest.Write(readData, 0, read);

                            // カウント
                            readed += read;

                            // キャンセル確認
                            if (bw.CancellationPending)
                            {
                                // Cancellation is checked after each chunk is written, so the
                                // temporary file already exists when a cancel ends the loop; the
                                // check at the end of the method deletes it.
                                e.Cancel = true;
                                break;
                            }

                            // 進捗表示は数回に一回処理にする
                            if (sleepCount > 5)
                            {
                                // 進捗状況を取得して、プログレスバーへ数値をセット
                                int percentage = GetPercentage(readed, max);

                                tickCount = safeTick.TickCount;
                                if ((tickCount - remainTimeTickCount > 5000) || String.IsNullOrEmpty(remainTime))
                                {
                                    remainTime = RemainTimeUtility.GetRemainTime(percentage, tickCount);
                                    remainTimeTickCount = tickCount;
                                }

                                string statusMessage = String.Format("{0} / {1}     {2}", MemorySizeUtility.ToDisplayString(readed), MemorySizeUtility.ToDisplayString(max), remainTime);

                                bw.ReportProgress(percentage, statusMessage);
                                Thread.Sleep(1);
                                sleepCount = 0;
                            }
                            else
                            {
                                sleepCount += 1;
                            }
                        }
                    }
                    readData = null;
                }
                // Only a copy that ran to the end replaces the master: the old file is deleted,
                // then the temporary file is moved into its name. File.Delete does nothing when no
                // master exists yet.
                if (!e.Cancel)
                {
                    File.Delete(pathInfo.DestPath);
                    File.Move(copyPath, pathInfo.DestPath);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // ファイル上限突破する際の処理
                int error = Marshal.GetLastWin32Error();
                ExceptionErrorCode code = ExceptionErrorCode.UnknownError;
                Win32ErrorCode win32Code = (Win32ErrorCode)error;
                if (win32Code == Win32ErrorCode.ERROR_DISK_FULL)
                {
                    code = ExceptionErrorCode.DiskFull;
                }
                // The error object returned here is what ImportMasterDatabaseEventHandler reads
                // through ResultValue to pick its message.
                e.Result = new ImportDatabaseExceptionError(ex, code);
            }

            // キャンセル処理された場合は、コピー先のファイルを削除する
            if (e.Cancel && File.Exists(copyPath))
            {
                // After a cancel, the temporary copy is removed and the existing master stays
                // untouched.
                File.Delete(copyPath);
            }
        }
        #endregion
        #region 関数
        public int GetPercentage(long now, long max)
        {
            // Truncates toward zero: 1,500,000 of 2,000,000 bytes gives 75, and 1,999,999 of
            // 2,000,000 gives 99, so 100 is reached only when now equals max.
            return (int)(((double)now / max) * 100);
        }
        #endregion
    }
}
