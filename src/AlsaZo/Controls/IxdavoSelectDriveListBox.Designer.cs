namespace AlsaZo.Controls
{
    partial class IxdavoSelectDriveListBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ItemHeight = 50;
            this.Size = new System.Drawing.Size(120, 54);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
