/*
 * Shows a fixed-size dialog that runs one BackgroundWorker job and mirrors its progress. The
 * caller registers a DoWork handler and its argument with SetBackgroundWorkerMethod before showing
 * the form, because OnShown starts the worker with the stored argument. ProgressChanged writes the
 * reported number into the bar and any string state into the progress label. RunWorkerCompleted
 * turns the outcome into a DialogResult and closes the form. The Cancel button and every close
 * attempt both go through UpdateCancel, which requests cancellation once, keeps the form open
 * while the worker is busy and raises CancelButtonClicked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlsaZo.Forms
{
    /// <summary>
    /// Runs one DoWork job on a BackgroundWorker as soon as the form is shown, then closes itself.
    /// The result is Cancel when the work was cancelled, Abort when DoWork threw or left a non-null
    /// Result (kept in ResultValue), and OK otherwise.
    /// </summary>
    public class BackgrondWorkerProgressForm : Form
    {
        #region 列挙型
        /// <summary>
        /// 表示するボタンを設定する列挙型の定義。
        /// </summary>
        public enum ProgressFormButton
        {
            /// <summary>
            /// [OK]ボタンを表示します。
            /// </summary>
            OK,
            /// <summary>
            /// [Cancel]ボタンを表示します。
            /// </summary>
            Cancel,
            /// <summary>
            /// [OK]ボタンと[Cancel]ボタンを表示します。
            /// </summary>
            OkCancel,
        }

        /// <summary>
        /// フォーカスの初期値を設定する列挙型。
        /// </summary>
        public enum ProgressFormDefaultButton
        {
            /// <summary>[Enter]キーを押下した際にフォーカスされるボタン設定はありません。</summary>
            None,
            /// <summary>[Enter]キーを押下した際に[OK]ボタンをフォーカスします。</summary>
            OK,
            /// <summary>[Enter]キーを押下した際に[Cancel]ボタンをフォーカスします。</summary>
            Cancel,
        }
        #endregion

        #region コントロール
        private IContainer components;
        private Label labelMessage;
        private ProgressBar progressBar;
        private Button buttonCancel;
        private Button buttonOk;
        /// <summary>
        /// Set up in InitializeComponent to report progress and support cancellation; it is started
        /// from OnShown on the UI thread, so its ProgressChanged and RunWorkerCompleted handlers
        /// also run on the UI thread and may touch controls directly.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Cleared by the constructor, then filled either through ProgressText or by a string
        /// UserState passed to ReportProgress.
        /// </summary>
        private Label labelProgressText;
        #endregion

        #region 本体（Message）

        #region プロパティ
        /// <summary>
        /// 表示するメッセージを取得、または設定します。
        /// </summary>
        public string Message
        {
            get
            {
                return this.labelMessage.Text;
            }
            set
            {
                this.labelMessage.Text = value;
                // Queues a repaint of the form so the new label text shows up on the next paint.
                this.Invalidate();
            }
        }
        #endregion
        #endregion

        #region 本体（ProgressBar）

        #region メソッドマニュアル
        /// <summary>
        /// ProgressBarコントロールの表示範囲を設定します。
        /// </summary>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        public void SetPogressRange(int min, int max)
        {
            // Minimum is set before Maximum and Value is set last, so the bar starts empty at the
            // lower bound; for example, a range of 10 to 50 leaves Value at 10.
            this.progressBar.Minimum = min;
            this.progressBar.Maximum = max;
            this.progressBar.Value = this.progressBar.Minimum;
        }
        #endregion

        #region プロパティマニュアル
        /// <summary>
        /// 現在の ProgressBar コントロールの位置を取得、または設定します。
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.progressBar.Value;
            }
            set
            {
                // Passed straight to the ProgressBar, so a value outside Minimum..Maximum throws
                // ArgumentOutOfRangeException.
                this.progressBar.Value = value;
            }
        }

        /// <summary>
        /// 現在の ProgressBar コントロールの表示テキストを取得、または設定します。
        /// </summary>
        public string ProgressText
        {
            get
            {
                return this.labelProgressText.Text;
            }
            set
            {
                this.labelProgressText.Text = value;
            }
        }


        #endregion
        #endregion

        #region 本体
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BackgrondWorkerProgressForm()
            : this(Application.ProductName)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">表示するタイトル文字列</param>
        public BackgrondWorkerProgressForm(string title)
            : this(title, string.Empty)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">表示するタイトル文字列</param>
        /// <param name="message">表示するメッセージ</param>
        public BackgrondWorkerProgressForm(string title, string message)
            : this(title, message, ProgressFormButton.OkCancel)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">表示するタイトル文字列</param>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="buttons">表示するボタン</param>
        public BackgrondWorkerProgressForm(string title, string message, ProgressFormButton buttons)
            : this(title, message, buttons, ProgressFormDefaultButton.None)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">表示するタイトル文字列</param>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="buttons">表示するボタン</param>
        /// <param name="defaultKey">Enterキーが押下した際にフォーカスされるボタン</param>

        public BackgrondWorkerProgressForm(string title, string message, ProgressFormButton buttons, ProgressFormDefaultButton defaultKey)
            : this(title, message, buttons, defaultKey, 0, 100)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">表示するタイトル文字列</param>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="buttons">表示するボタン</param>
        /// <param name="defaultKey">Enterキーが押下した際にフォーカスされるボタン</param>
        /// <param name="min">進捗表示バーの最小値</param>
        /// <param name="max">進捗表示バーの最大値</param>

        public BackgrondWorkerProgressForm(string title, string message, ProgressFormButton buttons, ProgressFormDefaultButton defaultKey, int min, int max)
        {
            // Must run first: every control used below is created here.
            InitializeComponent();

            // タイトル設定
            this.Text = title;

            // メッセージ設定
            this.labelMessage.Text = message;

            // ポグレスバーの範囲設定
            this.SetPogressRange(min, max);
            
            // 進捗表示テキストの初期化
            this.labelProgressText.Text = string.Empty;

            // 表示するボタンの設定
            switch (buttons)
            {
                // Only OK is shown and it is moved to the middle; the running work can then be
                // cancelled only by closing the window, which still goes through UpdateCancel.
                case ProgressFormButton.OK:
                    this.buttonCancel.Visible = false;
                    // ボタンを中央に移動させる
                    this.CenteringButton(this.buttonOk);
                    break;
                // Only Cancel is shown and centred, so the user's only control is a cancel
                // request.
                case ProgressFormButton.Cancel:
                    this.buttonOk.Visible = false;
                    // ボタンを中央に移動させる
                    this.CenteringButton(this.buttonCancel);
                    break;
                // Both buttons keep the positions that the resources give them.
                case ProgressFormButton.OkCancel:
                    break;

            }

            // フォーカスするボタンの設定
            switch (defaultKey)
            {
                // AcceptButton makes Enter click the chosen button; with None it stays unset and
                // Enter clicks nothing. Choosing Cancel means Enter sends a cancel request through
                // buttonCancel_Click.
                case ProgressFormDefaultButton.OK:
                    this.AcceptButton = this.buttonOk;
                    break;
                case ProgressFormDefaultButton.Cancel:
                    this.AcceptButton = this.buttonCancel;
                    break;
            }
        }
        #endregion

        #region フィールド（private）
        /// <summary>バックグラウンド処理と受け渡しするパラメータ値</summary>
        private object _backgroundWorkerParam;
        /// <summary>バックグラウンド処理からの戻り値</summary>
        private object _resultValue;
        /// <summary>キャンセル中のメッセージ</summary>
        private string _cancelingMessage;
        /// <summary>キャンセルが行われたかどうかのフラグ</summary>
        private bool _canceled;
        #endregion

        #region 型
        /// <summary>
        /// Signature of CancelButtonClicked: no arguments, so subscribers read IsCanceled or other
        /// state themselves.
        /// </summary>
        public delegate void CancelButtonClickedEventHandlerDelegate();

        /// <summary>
        /// Read-only pair of a progress string and a remaining-time string, both fixed when the
        /// object is built.
        /// </summary>
        public class ProgressMessageArgs
        {
            private string _progress;

            private string _remainTime;
            public ProgressMessageArgs(string progress, string remainTime)
            {
                _progress = progress;
                _remainTime = remainTime;
            }

            public string ProgressText
            {
                get { return _progress; }
            }
            public string RemainTime
            {
                get { return _remainTime; }
            }

        }
        #endregion

        #region イベントの取得
        /// <summary>
        /// Backing field for the explicit add/remove accessors; it stays null until a handler is
        /// added, which is why UpdateCancel checks it before invoking it.
        /// </summary>
        private CancelButtonClickedEventHandlerDelegate _cancelButtonClickedHandler;
        /// <summary>
        /// キャンセルボタンが押された後に発生するイベント
        /// </summary>
        public event CancelButtonClickedEventHandlerDelegate CancelButtonClicked
        {
            add { this._cancelButtonClickedHandler += value; }
            remove { this._cancelButtonClickedHandler -= value; }
        }

        #endregion
        #region バックグラウンド処理についての操作

        /// <summary>
        /// バックグラウンド処理メソッドを登録します。
        /// </summary>
        /// <param name="doWorkMethod">フォーム開始と同時に行われるバックグラウンド処理</param>
        /// <param name="param">バックグラウンド処理で使用される引数</param>
        public void SetBackgroundWorkerMethod(DoWorkEventHandler doWorkMethod, object param)
        {
            // Handlers add up: calling this twice runs both DoWork handlers in the same run, and
            // both receive only the argument from the latest call.
            this.backgroundWorker.DoWork += doWorkMethod;
            // Handed to RunWorkerAsync in OnShown, so DoWork reads it as DoWorkEventArgs.Argument.
            _backgroundWorkerParam = param;
        }

        /// <summary>
        /// バックグラウンド処理から返った値を返します
        /// </summary>
        public object ResultValue
        {
            // Stays null unless the work ended with no cancellation, no error and a non-null
            // Result.
            get { return _resultValue; }
        }

        /// <summary>
        /// キャンセル中のメッセージを取得、もしくは設定します
        /// </summary>
        public string CancelingMessage
        {
            get { return _cancelingMessage; }
            // If null or empty, a cancel request leaves the message and the bar style unchanged.
            set { _cancelingMessage = value; }
        }

        #endregion

        /// <summary>
        /// キャンセルボタンを有効にして、キャンセル判定フラグもなしに戻します
        /// </summary>
        public void AbortCancel()
        {
            // Lets a later cancel request go through UpdateCancel again, sending CancelAsync and
            // raising CancelButtonClicked a second time; the canceling message and the Marquee
            // style are not reverted here.
            this.buttonCancel.Enabled = true;
            _canceled = false;
        }

        /// <summary>
        /// キャンセルが行われたかどうかを返します
        /// </summary>
        public bool IsCanceled
        {
            // Becomes true at the first cancel request made while the worker is busy; only
            // AbortCancel resets it, and the end of the work does not.
            get { return _canceled; }
        }

        #region イベント処理
        /// <summary>
        /// OKボタンのクリックイベント
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// フォームのキャンセルイベント
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button and the window close share one path, so each one requests cancellation at
            // most once per busy period.
            this.UpdateCancel();
        }

        /// <summary>
        /// X ボタンでの閉じる処理をインターセプトして警告
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //プロセス処理中の場合のみ中断確認
            if (this.UpdateCancel())
            {
                // Keeps the window open while work runs. The worker is no longer busy when
                // RunWorkerCompleted calls Close, so that later close passes this check.
                e.Cancel = true;
            }

            // Called after e.Cancel is set, so FormClosing subscribers see whether this close was
            // blocked.
            base.OnFormClosing(e);
        }
        #endregion

        #region メソッド（private）

        /// <summary>
        /// キャンセルの処理
        /// </summary>
        /// <returns>処理を実行中にtrueを返す</returns>

        private bool UpdateCancel()
        {
            // Returns true for as long as the worker is busy, even after cancellation was already
            // requested, so repeated close attempts stay blocked until the work ends.
            if (this.backgroundWorker.IsBusy)
            {
                if (!_canceled)
                {
                    // CancelAsync only sets CancellationPending; the result is Cancel only if
                    // DoWork checks that flag and sets e.Cancel, otherwise the run finishes as OK
                    // or Abort.
                    this.backgroundWorker.CancelAsync();
                    this.buttonCancel.Enabled = false;
                    // Set before the event is raised, so a CancelButtonClicked handler already
                    // sees IsCanceled as true.
                    _canceled = true;

                    // Invoked synchronously on the UI thread, before the message and bar are
                    // changed.
                    if (this._cancelButtonClickedHandler != null)
                    {
                        // キャンセルボタンが押されたイベント開始
                        this._cancelButtonClickedHandler();
                    }

                    if (!string.IsNullOrEmpty(CancelingMessage))
                    {
                        this.labelMessage.Text = CancelingMessage;
                        // Marquee shows continuous motion and ignores Value; nothing in this form
                        // switches the style back.
                        this.progressBar.Style = ProgressBarStyle.Marquee;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// ボタンを中央に持ってくる
        /// </summary>
        private void CenteringButton(Button button)
        {
            // Half the outer form width minus half the button width; for a 400-pixel form and a
            // 75-pixel button, Left becomes 200 - 37 = 163. Width includes the borders, so the
            // button is centred against the outer frame.
            int left = this.Width >> 1;
            int center = button.Width >> 1;
            button.Left = left - center;
        }

        /// <summary>
        /// 進捗表示変更時のイベント
        /// </summary>

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The reported number is used as a raw bar value rather than scaled to a percentage,
            // so with a range of 0 to 1000 a report of 50 fills only 5 percent; values outside the
            // range throw. A non-null UserState that is not a string throws InvalidCastException
            // on the cast below.
            this.progressBar.Value = e.ProgressPercentage;
            
            // 表示文字列が設定されている場合のみ文字列の設定を行う
            if (e.UserState != null) { this.labelProgressText.Text = (string)e.UserState; }
        }

        /// <summary>
        /// 操作が完了またはキャンセルされたときに発生するイベント
        /// </summary>

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is checked first because reading e.Result on a cancelled run throws
            // InvalidOperationException.
            if (e.Cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                // Reading e.Result would throw the work's exception again, so the dialog ends with
                // Abort and no ResultValue.
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Result != null)
            {
                // 戻り値がある場合はその値を保持する
                _resultValue = e.Result;

                // 戻り値がある場合は、Abortの値を返す
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                // OK only when the work was not cancelled, did not throw and left Result null.
                this.DialogResult = DialogResult.OK;
            }
            // Passes OnFormClosing because the worker is already idle here.
            this.Close();
        }
        
        /// <summary>
        /// ダイアログが初めて表示されたときに発生するイベント
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // バックグラウンド処理のスタート
            this.backgroundWorker.RunWorkerAsync(_backgroundWorkerParam);

            // Shown is raised once per form, so the worker starts once; Shown subscribers run
            // after the work has already begun.
            base.OnShown(e);
        }

        #endregion
        #endregion

        #region デザイナ
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when this is an explicit Dispose call and the field is
            // not null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WorkerReportsProgress and WorkerSupportsCancellation must stay true: without them
        /// ReportProgress and CancelAsync throw InvalidOperationException.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackgrondWorkerProgressForm));
            this.labelMessage = new Label();
            this.progressBar = new ProgressBar();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.backgroundWorker = new BackgroundWorker();
            this.labelProgressText = new Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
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
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // labelProgressText
            // 
            resources.ApplyResources(this.labelProgressText, "labelProgressText");
            this.labelProgressText.Name = "labelProgressText";
            // 
            // BackgrondWorkerProgressForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelProgressText);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgrondWorkerProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
