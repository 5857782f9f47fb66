using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaZo.Utility;

namespace AlsaZo.Forms
{
    /// <summary>
    /// 製品名、バージョン、著作権を表示するフォーム
    /// </summary>
    public class VersionForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Button buttonOk;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="betaVersion">バージョンの後ろに付ける文字列</param>
        public VersionForm(string betaVersion)
        {
            InitializeComponent();
            this.Text = Application.ProductName;
            this.labelProductName.Text = AssemblyInfoAccessor.ProductName;
            this.labelVersion.Text = String.Format("Version {0}{1}", AssemblyInfoAccessor.Version, betaVersion);
            this.labelCopyright.Text = AssemblyInfoAccessor.Copyright;
        }

        #region デザイナ
        /// <summary>
        /// OK is both the accept and the cancel button, so Enter and Esc both close the form with
        /// DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.Font = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
            this.labelProductName.Location = new Point(20, 20);
            this.labelProductName.Size = new Size(300, 24);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(20, 52);
            this.labelVersion.Size = new Size(300, 20);
            // 
            // labelCopyright
            // 
            this.labelCopyright.Location = new Point(20, 76);
            this.labelCopyright.Size = new Size(300, 20);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(245, 110);
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // VersionForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(340, 150);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
