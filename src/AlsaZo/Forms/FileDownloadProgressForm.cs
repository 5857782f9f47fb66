/*
 * Downloads a queue of files one after another while showing progress, a byte count and an
 * estimated remaining time. SetDownloadFile tags each request with a new GUID, records it in a
 * dictionary and queues it on one FileDownload instance. OnShown starts the first download, and
 * after that the DownloadStateChanged handler drives everything. Start resets timing and the
 * message, Downloading updates the bar and text, and Completed verifies the optional MD5, starts
 * the next file, or deletes the local file and ends with Cancel or Abort. A five-second timer
 * limits how often the remaining-time estimate is recalculated, and closing while busy turns into
 * a cancel request.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlsaZo.Network;
using AlsaZo.Utility;
using AlsaZo.Properties;

namespace AlsaZo.Forms
{
    public class FileDownloadProgressForm : Form
    {
        private string _downloadFinishesMessage;
        private string _downloadingMessage;
        /// <summary>
        /// Maps each generated download id to its request so state events can be matched back to
        /// the file's name and MD5.
        /// </summary>
        private Dictionary<string, DownloadRequestInfo> _dicDownloadFile = new Dictionary<string, DownloadRequestInfo>();
        private FileDownload _fileDownload = new FileDownload();
        /// <summary>
        /// Reset at each Start; its TickCount is the elapsed-time input for the remaining-time
        /// estimate.
        /// </summary>
        private SafeTick _safeTick = new SafeTick();
        /// <summary>
        /// Set true at Start and on every timer tick, and cleared once the estimate is
        /// recalculated, so the estimate changes at most once per timer interval.
        /// </summary>
        private bool _updateRemainTime;
        /// <summary>
        /// Defaults to true; when false, the last download finishes without the information box.
        /// </summary>
        private bool _enableCompletedNotify = true;
        private bool _enableDispayDownloadFileName = true;
        /// <summary>
        /// Defaults to empty, so a cancelled download still shows a message box, just with no text,
        /// unless this is set.
        /// </summary>
        private string _downloadFileCalceledMessage = string.Empty;
        private string _remainTime = string.Empty;
        private IContainer components;
        private ProgressBar progressBar;
        private Button buttonCancel;
        private Label labelMessage;
        private Label labelProgressText;
        /// <summary>
        /// Runs every 5000 ms while a download is active; stopped on Completed.
        /// </summary>
        private Timer timerUpdate;

        public FileDownloadProgressForm(string title, string message)
        {
            InitializeComponent();
            Text = title;
            labelMessage.Text = message;
            labelProgressText.Text = string.Empty;

            // イベントの設定
            _fileDownload.DownloadStateChanged += FileDownload_DownloadStateChanged;
        }

        public void SetDownloadFile(string url, string fileName, string md5)
        {
            // A fresh GUID per call means the same URL added twice gives two separate entries and
            // two downloads, and the Add below cannot hit a duplicate key.
            DownloadRequestInfo info = new DownloadRequestInfo(Guid.NewGuid().ToString(), url, fileName, md5);
            _dicDownloadFile.Add(info.DownloadId, info);

            // Must be called before the form is shown, because OnShown starts the queue and closes
            // the form at once if nothing is queued.
            _fileDownload.SetRequest(info);
        }

        public bool EnableCompletedNotify
        {
            get { return _enableCompletedNotify;}
            set { _enableCompletedNotify = value;}
        }

        public string DownloadFinishedMessage
        {
            get { return _downloadFinishesMessage; }
            set { _downloadFinishesMessage = value; }
        }

        /// <summary>
        /// Used only when EnableDispayDownloadFileName is false.
        /// </summary>
        public string DownloadingMessage
        {
            get { return _downloadingMessage; }
            set { _downloadingMessage = value; }
        }

        /// <summary>
        /// When true, the message shows only the file-name part of the local path, through the
        /// resource format string.
        /// </summary>
        public bool EnableDispayDownloadFileName
        {
            get { return _enableDispayDownloadFileName; }
            set { _enableDispayDownloadFileName = value; }
        }

        public string DownloadFileCalceledMessage
        {
            get { return _downloadFileCalceledMessage;}
            set { _downloadFileCalceledMessage = value;}
        }

        protected override void OnShown(EventArgs e)
        {
            // The first download starts only after the base Shown event has run.
            base.OnShown(e);

            // ダウンロード開始
            if (!StartNextDownlonad())
            {
                // Nothing to download: the form ends with Cancel straight away, and the close goes
                // through because nothing is busy.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private bool StartNextDownlonad()
        {
            // Only the first download starts here; later ones start from the Completed branch
            // without this reset, so the bar keeps the previous file's value until the new file
            // reports a different percentage.
            progressBar.Value = 0;

            if (_fileDownload.StartNextDownload())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ダウンロード状態変更イベントハンドラ
        /// </summary>
        private void FileDownload_DownloadStateChanged(string downloadId, DownloadState state, object eventValue)
        {
            DownloadRequestInfo info;

            // Events whose id is not in the dictionary are ignored.
            if (_dicDownloadFile.TryGetValue(downloadId, out info))
            {

                switch (state)
                {
                    case DownloadState.Start:
                        // Restarting the tick count and setting the flag makes the first progress
                        // event of this file calculate a fresh estimate.
                        _safeTick.Reset();
                        _remainTime = string.Empty;

                        _updateRemainTime = true;
                        timerUpdate.Start();

                        if (EnableDispayDownloadFileName)
                        {
                            string fileName = Path.GetFileName(info.FileName);

                            labelMessage.Text = string.Format(Resources.String_Message_NowDownloadingWithFileName, fileName);
                        }
                        else
                        {
                            labelMessage.Text = DownloadingMessage;
                        }

                        // Repaints at once so the new message is visible before the first progress
                        // event.
                        Refresh();
                        break;
                    case DownloadState.Downloading:
                        // For Downloading the event value must be a
                        // DownloadProgressChangedEventArgs; anything else throws
                        // InvalidCastException.
                        var progress = (System.Net.DownloadProgressChangedEventArgs)eventValue;
                        // Events that repeat the current percentage are skipped, so the text
                        // updates at most once per percent; for example, a second report at 37
                        // changes nothing.
                        if (progressBar.Value != progress.ProgressPercentage)
                        {
                            progressBar.Value = progress.ProgressPercentage;
                            if (_updateRemainTime)
                            {
                                // Recalculated from the percentage and the elapsed ticks, then
                                // cached; between timer ticks the cached string is shown
                                // unchanged.
                                _remainTime = RemainTimeUtility.GetRemainTime(progress.ProgressPercentage, _safeTick.TickCount);
                                _updateRemainTime = false;
                            }

                            // Shows received and total sizes and the cached estimate, separated by
                            // a slash and five spaces.
                            labelProgressText.Text = string.Format("{0} / {1}     {2}",
                                MemorySizeUtility.ToDisplayString(progress.BytesReceived),
                                MemorySizeUtility.ToDisplayString(progress.TotalBytesToReceive), _remainTime);
                        }
                        break;
                    case DownloadState.Completed:
                        // Stays true when no MD5 was given, so such files are accepted without a
                        // check.
                        bool validate = true;

                        var e = (AsyncCompletedEventArgs)eventValue;
                        // 残り時間更新タイマーを止める
                        timerUpdate.Stop();

                        // Success and cancellation, even a cancellation that carries an error, go
                        // inside; only an error without cancellation goes to the error branch.
                        if (e.Error == null || e.Cancelled)
                        {
                            // キャンセルされていない場合
                            if (e.Cancelled == false)
                            {
                                // MD5のをチェック
                                if (!string.IsNullOrEmpty(info.MD5))
                                {
                                    // The MD5 check runs only when a non-empty value was supplied;
                                    // a false return marks the file as failed.
                                    if (!MD5Utility.CompareMD5(info.FileName, info.MD5))
                                    {
                                        validate = false;
                                    }
                                }

                                // 正常に終了した場合、次のダウンロード開始
                                if (validate)
                                {
                                    // When no further request starts, the queue is finished.
                                    // Setting DialogResult closes the form when it was opened with
                                    // ShowDialog; there is no explicit Close here.
                                    if (!_fileDownload.StartNextDownload())
                                    {
                                        if (EnableCompletedNotify)
                                        {
                                            MessageBox.Show(DownloadFinishedMessage, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                        DialogResult = DialogResult.OK;
                                    }
                                }
                                else
                                {
                                    // A failed MD5 check is reported with code E010, the file is
                                    // deleted and the dialog ends with Cancel, not Abort.
                                    string message = string.Format("{0}\r\n({1} : {2})", Resources.String_Message_DownloadFailed, Resources.String_Error, "E010");
                                    MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    if (File.Exists(info.FileName))
                                    {
                                        File.Delete(info.FileName);
                                    }
                                    DialogResult = DialogResult.Cancel;
                                    Close();
                                }
                            }
                            else
                            {
                                // Shown for every cancelled download, whether it was cancelled by
                                // the button or by a close attempt.
                                MessageBox.Show(DownloadFileCalceledMessage, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                
                                if (File.Exists(info.FileName))
                                {
                                    File.Delete(info.FileName);
                                }

                                DialogResult = DialogResult.Cancel;
                                Close();
                            }
                        }
                        else
                        {
                            // ネット接続が有効でないときはネットワークエラーとする
                            if (!_fileDownload.IsNetworkAvailable)
                            {
                                // With no network, a fixed message with code E004 is shown instead
                                // of the exception text.
                                string message = string.Format("{0}\r\n({1} : {2})", Resources.String_Message_NetworkNotConnected, Resources.String_Error, "E004");
                                MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            }
                            else
                            {
                                string message;
                                // ダウンロードエラー
                                if (e.Error.InnerException != null)
                                {
                                    // The inner exception's message is preferred when one exists;
                                    // otherwise the outer exception's message is used.
                                    message = e.Error.InnerException.Message;
                                }
                                else
                                {
                                    message = e.Error.Message;
                                }

                                MessageBox.Show(message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            }
                            // A partial file is removed on any download error before the dialog
                            // ends with Abort.
                            if (File.Exists(info.FileName))
                            {
                                File.Delete(info.FileName);
                            }
                            // Abort marks a transfer error, apart from Cancel, which marks a user
                            // cancel or an MD5 failure.
                            DialogResult = DialogResult.Abort;
                            Close();
                        }
                        break;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing while a download runs becomes a cancel request; the form stays open until
            // the Completed event with Cancelled closes it.
            if (_fileDownload.IsBusy)
            {
                _fileDownload.CancelAsync();
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only requests cancellation; the file cleanup and closing happen in the Completed
            // branch.
            _fileDownload.CancelAsync();
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Only raises the flag; the estimate itself is recalculated on the next progress event
            // whose percentage changed.
            _updateRemainTime = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The timer was created inside components, so disposing the container also
                // disposes it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileDownloadProgressForm));
            this.progressBar = new ProgressBar();
            this.buttonCancel = new Button();
            this.labelMessage = new Label();
            this.labelProgressText = new Label();
            this.timerUpdate = new Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // labelProgressText
            // 
            resources.ApplyResources(this.labelProgressText, "labelProgressText");
            this.labelProgressText.Name = "labelProgressText";
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 5000;
            this.timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);
            // 
            // FileDownloadProgressForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelProgressText);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileDownloadProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
