/*
 * Asks whether downloaded updates are applied all at once or one at a time, with "all at once"
 * preselected. OK and Cancel close the dialog through their DialogResult values. After OK, the
 * caller reads IsAllUpdate, which is true when the first option is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaZo.Forms
{
    /// <summary>
    /// 複数の更新を一括で適用するか、一つずつ適用するかを選ぶフォーム
    /// </summary>
    public class SelectOneOrMultiForm : Form
    {
        private Label labelMessage;
        private RadioButton radioButtonAll;
        private RadioButton radioButtonOne;
        private Button buttonOk;
        private Button buttonCancel;

        public SelectOneOrMultiForm()
        {
            InitializeComponent();
            this.Text = Application.ProductName;
        }

        /// <summary>
        /// 一括で適用するかどうか
        /// </summary>
        public bool IsAllUpdate
        {
            get { return this.radioButtonAll.Checked; }
        }

        #region デザイナ
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.radioButtonAll = new RadioButton();
            this.radioButtonOne = new RadioButton();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(16, 16);
            this.labelMessage.Size = new Size(330, 20);
            this.labelMessage.Text = "How should the downloaded updates be applied?";
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.Checked = true;
            this.radioButtonAll.Location = new Point(28, 44);
            this.radioButtonAll.Size = new Size(310, 22);
            this.radioButtonAll.TabIndex = 0;
            this.radioButtonAll.TabStop = true;
            this.radioButtonAll.Text = "Apply all the updates at once";
            // 
            // radioButtonOne
            // 
            this.radioButtonOne.Location = new Point(28, 70);
            this.radioButtonOne.Size = new Size(310, 22);
            this.radioButtonOne.TabIndex = 1;
            this.radioButtonOne.Text = "Apply the updates one at a time";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(190, 106);
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(271, 106);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SelectOneOrMultiForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(362, 146);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.radioButtonAll);
            this.Controls.Add(this.radioButtonOne);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectOneOrMultiForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
