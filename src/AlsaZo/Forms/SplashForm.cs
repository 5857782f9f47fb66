/*
 * Shows the product name and version centered on screen, with no control box. It closes itself
 * after a 2000 ms timer tick. The timer starts only in OnShown, so the delay runs from when the
 * form first appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaZo.Utility;

namespace AlsaZo.Forms
{
    /// <summary>
    /// 起動時に製品名とバージョンを表示し、しばらくして自ら閉じるフォーム
    /// </summary>
    public class SplashForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Timer timerClose;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="betaVersion">バージョンの後ろに付ける文字列</param>
        public SplashForm(string betaVersion)
        {
            InitializeComponent();
            this.labelProductName.Text = AssemblyInfoAccessor.ProductName;
            // The betaVersion text is appended directly after the version with no separator, so
            // any spacing must be part of the argument.
            this.labelVersion.Text = String.Format("Version {0}{1}", AssemblyInfoAccessor.Version, betaVersion);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.timerClose.Start();
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before closing so no further tick reaches a closing form.
            this.timerClose.Stop();
            this.Close();
        }

        #region デザイナ
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timerClose.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.timerClose = new Timer();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.Font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold);
            this.labelProductName.Location = new Point(20, 40);
            this.labelProductName.Size = new Size(320, 40);
            this.labelProductName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(20, 90);
            this.labelVersion.Size = new Size(320, 20);
            this.labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timerClose
            // 
            this.timerClose.Interval = 2000;
            this.timerClose.Tick += new EventHandler(this.timerClose_Tick);
            // 
            // SplashForm
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(360, 160);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
