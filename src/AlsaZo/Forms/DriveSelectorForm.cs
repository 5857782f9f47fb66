/*
 * Shows a modal dialog listing drives so the user can pick one. The caller reads SelectDriveInfo
 * after the dialog returns OK. The constructor fills the list: with removableOnly it lists every
 * removable drive, whether ready or not; otherwise it lists every ready drive of any type.
 * Pressing OK with a selection turns the chosen item's drive letter into a RemvableDriveInfo and
 * closes the dialog. Cancel and Esc close it without a result.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlsaZo.Controls;
using AlsaZo.Utility;

namespace AlsaZo.Forms
{
    /// <summary>
    /// ドライブを選ぶフォーム。取込みでは使用可能なすべてのドライブを、書き出しではリムーバブルディスクのみを表示する
    /// </summary>
    public class DriveSelectorForm : Form
    {
        private Label labelMessage;
        private IxdavoSelectDriveListBox driveListBox;
        private Button buttonOk;
        private Button buttonCancel;
        /// <summary>
        /// Stays null unless OK is pressed while an item is selected.
        /// </summary>
        private RemvableDriveInfo _selectDriveInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="message">メッセージ</param>
        /// <param name="removableOnly">リムーバブルディスクのみを表示するかどうか</param>
        public DriveSelectorForm(string title, string message, bool removableOnly)
        {
            InitializeComponent();
            this.Text = title;
            this.labelMessage.Text = message;

            // ドライブアイコン（空の画像）
            this.driveListBox.ImageCD = new Bitmap(48, 48);
            this.driveListBox.ImageNetwork = new Bitmap(48, 48);
            this.driveListBox.ImageHDD = new Bitmap(48, 48);

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // The condition flips with the mode: removableOnly skips every non-removable
                // drive, while the other mode skips only drives that are not ready.
                if (removableOnly ? drive.DriveType != DriveType.Removable : !drive.IsReady)
                {
                    continue;
                }
                // A drive that is not ready cannot report its volume label, so an empty label is
                // shown instead; this happens only for removable drives in removableOnly mode.
                this.driveListBox.AddItem(GetDriveIcon(drive.DriveType), drive.Name, drive.IsReady ? drive.VolumeLabel : String.Empty);
            }
        }

        /// <summary>
        /// 選択されたドライブ
        /// </summary>
        public RemvableDriveInfo SelectDriveInfo
        {
            get { return _selectDriveInfo; }
        }

        /// <summary>
        /// CD and network drives get their own images, and every other type, removable ones
        /// included, gets the HDD image.
        /// </summary>
        private Image GetDriveIcon(DriveType driveType)
        {
            switch (driveType)
            {
                case DriveType.CDRom:
                    return this.driveListBox.ImageCD;
                case DriveType.Network:
                    return this.driveListBox.ImageNetwork;
                default:
                    return this.driveListBox.ImageHDD;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // 未選択の場合は何もしない
            DriveItemData item = this.driveListBox.SelectedItem as DriveItemData;
            // With nothing selected, DialogResult stays unset, so the dialog remains open.
            if (item != null)
            {
                _selectDriveInfo = new RemvableDriveInfo(item.DriveLetter);
                this.DialogResult = DialogResult.OK;
            }
        }

        #region デザイナ
        /// <summary>
        /// The three bitmaps the constructor created are released here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.driveListBox.ImageCD.Dispose();
                this.driveListBox.ImageNetwork.Dispose();
                this.driveListBox.ImageHDD.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.driveListBox = new IxdavoSelectDriveListBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Size = new Size(336, 36);
            // 
            // driveListBox
            // 
            this.driveListBox.Location = new Point(12, 52);
            this.driveListBox.Size = new Size(336, 204);
            this.driveListBox.TabIndex = 0;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(192, 266);
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(273, 266);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // DriveSelectorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(360, 303);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.driveListBox);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DriveSelectorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
