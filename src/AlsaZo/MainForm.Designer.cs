namespace AlsaZo
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenu_ConfirmUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.fileMenu_ImportMasterDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileMenu_StartDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenu_UpdateDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenu_ExportDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.fileMenu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu_Website = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.helpMenu_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxUpdaterList = new System.Windows.Forms.GroupBox();
            this.updaterList = new AlsaZo.Controls.IxdavoDataGridView();
            this.textBoxTotalDownloadSize = new System.Windows.Forms.TextBox();
            this.labelTotalDownloadSize = new System.Windows.Forms.Label();
            this.groupBoxMasterDbInfo = new System.Windows.Forms.GroupBox();
            this.textBoxLastUpdate = new System.Windows.Forms.TextBox();
            this.labelLastUpdate = new System.Windows.Forms.Label();
            this.textBoxMasterFileSize = new System.Windows.Forms.TextBox();
            this.textBoxMasterVersion = new System.Windows.Forms.TextBox();
            this.labelFileSize = new System.Windows.Forms.Label();
            this.labelMasterVersion = new System.Windows.Forms.Label();
            this.buttonUpdateDatabase = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonClose = new System.Windows.Forms.Button();
            this.mainMenu.SuspendLayout();
            this.groupBoxUpdaterList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updaterList)).BeginInit();
            this.groupBoxMasterDbInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.helpMenu});
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Name = "mainMenu";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu_ConfirmUpdate,
            this.toolStripSeparator4,
            this.fileMenu_ImportMasterDatabase,
            this.toolStripSeparator1,
            this.fileMenu_StartDownload,
            this.fileMenu_UpdateDatabase,
            this.fileMenu_ExportDatabase,
            this.toolStripSeparator2,
            this.fileMenu_Exit});
            this.fileMenu.Name = "fileMenu";
            resources.ApplyResources(this.fileMenu, "fileMenu");
            this.fileMenu.DropDownOpening += new System.EventHandler(this.fileMenu_DropDownOpening);
            // 
            // fileMenu_ConfirmUpdate
            // 
            this.fileMenu_ConfirmUpdate.Name = "fileMenu_ConfirmUpdate";
            resources.ApplyResources(this.fileMenu_ConfirmUpdate, "fileMenu_ConfirmUpdate");
            this.fileMenu_ConfirmUpdate.Click += new System.EventHandler(this.fileMenu_ConfirmUpdate_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // fileMenu_ImportMasterDatabase
            // 
            this.fileMenu_ImportMasterDatabase.Name = "fileMenu_ImportMasterDatabase";
            resources.ApplyResources(this.fileMenu_ImportMasterDatabase, "fileMenu_ImportMasterDatabase");
            this.fileMenu_ImportMasterDatabase.Click += new System.EventHandler(this.fileMenu_ImportMasterDatabase_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // fileMenu_StartDownload
            // 
            this.fileMenu_StartDownload.Name = "fileMenu_StartDownload";
            resources.ApplyResources(this.fileMenu_StartDownload, "fileMenu_StartDownload");
            this.fileMenu_StartDownload.Click += new System.EventHandler(this.fileMenu_StartDownload_Click);
            // 
            // fileMenu_UpdateDatabase
            // 
            this.fileMenu_UpdateDatabase.Name = "fileMenu_UpdateDatabase";
            resources.ApplyResources(this.fileMenu_UpdateDatabase, "fileMenu_UpdateDatabase");
            this.fileMenu_UpdateDatabase.Click += new System.EventHandler(this.fileMenu_UpdateDatabase_Click);
            // 
            // fileMenu_ExportDatabase
            // 
            this.fileMenu_ExportDatabase.Name = "fileMenu_ExportDatabase";
            resources.ApplyResources(this.fileMenu_ExportDatabase, "fileMenu_ExportDatabase");
            this.fileMenu_ExportDatabase.Click += new System.EventHandler(this.fileMenu_ExportDatabase_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // fileMenu_Exit
            // 
            this.fileMenu_Exit.Name = "fileMenu_Exit";
            resources.ApplyResources(this.fileMenu_Exit, "fileMenu_Exit");
            this.fileMenu_Exit.Click += new System.EventHandler(this.fileMenu_Exit_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpMenu_Website,
            this.toolStripSeparator3,
            this.helpMenu_Version});
            this.helpMenu.Name = "helpMenu";
            resources.ApplyResources(this.helpMenu, "helpMenu");
            // 
            // helpMenu_Website
            // 
            this.helpMenu_Website.Name = "helpMenu_Website";
            resources.ApplyResources(this.helpMenu_Website, "helpMenu_Website");
            this.helpMenu_Website.Click += new System.EventHandler(this.helpMenu_Website_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // helpMenu_Version
            // 
            this.helpMenu_Version.Name = "helpMenu_Version";
            resources.ApplyResources(this.helpMenu_Version, "helpMenu_Version");
            this.helpMenu_Version.Click += new System.EventHandler(this.helpMenu_Version_Click);
            // 
            // groupBoxUpdaterList
            // 
            this.groupBoxUpdaterList.Controls.Add(this.updaterList);
            this.groupBoxUpdaterList.Controls.Add(this.textBoxTotalDownloadSize);
            this.groupBoxUpdaterList.Controls.Add(this.labelTotalDownloadSize);
            resources.ApplyResources(this.groupBoxUpdaterList, "groupBoxUpdaterList");
            this.groupBoxUpdaterList.Name = "groupBoxUpdaterList";
            this.groupBoxUpdaterList.TabStop = false;
            // 
            // updaterList
            // 
            this.updaterList.AllowUserToAddRows = false;
            this.updaterList.AllowUserToDeleteRows = false;
            this.updaterList.AllowUserToResizeRows = false;
            this.updaterList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.updaterList.BackgroundColor = System.Drawing.Color.White;
            this.updaterList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.updaterList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.updaterList, "updaterList");
            this.updaterList.Name = "updaterList";
            this.updaterList.RowHeadersVisible = false;
            this.updaterList.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.updaterList.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.updaterList.RowTemplate.Height = 21;
            this.updaterList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // textBoxTotalDownloadSize
            // 
            resources.ApplyResources(this.textBoxTotalDownloadSize, "textBoxTotalDownloadSize");
            this.textBoxTotalDownloadSize.Name = "textBoxTotalDownloadSize";
            this.textBoxTotalDownloadSize.ReadOnly = true;
            this.textBoxTotalDownloadSize.TabStop = false;
            // 
            // labelTotalDownloadSize
            // 
            resources.ApplyResources(this.labelTotalDownloadSize, "labelTotalDownloadSize");
            this.labelTotalDownloadSize.Name = "labelTotalDownloadSize";
            // 
            // groupBoxMasterDbInfo
            // 
            this.groupBoxMasterDbInfo.Controls.Add(this.textBoxLastUpdate);
            this.groupBoxMasterDbInfo.Controls.Add(this.labelLastUpdate);
            this.groupBoxMasterDbInfo.Controls.Add(this.textBoxMasterFileSize);
            this.groupBoxMasterDbInfo.Controls.Add(this.textBoxMasterVersion);
            this.groupBoxMasterDbInfo.Controls.Add(this.labelFileSize);
            this.groupBoxMasterDbInfo.Controls.Add(this.labelMasterVersion);
            resources.ApplyResources(this.groupBoxMasterDbInfo, "groupBoxMasterDbInfo");
            this.groupBoxMasterDbInfo.Name = "groupBoxMasterDbInfo";
            this.groupBoxMasterDbInfo.TabStop = false;
            // 
            // textBoxLastUpdate
            // 
            resources.ApplyResources(this.textBoxLastUpdate, "textBoxLastUpdate");
            this.textBoxLastUpdate.Name = "textBoxLastUpdate";
            this.textBoxLastUpdate.ReadOnly = true;
            this.textBoxLastUpdate.TabStop = false;
            // 
            // labelLastUpdate
            // 
            resources.ApplyResources(this.labelLastUpdate, "labelLastUpdate");
            this.labelLastUpdate.Name = "labelLastUpdate";
            // 
            // textBoxMasterFileSize
            // 
            resources.ApplyResources(this.textBoxMasterFileSize, "textBoxMasterFileSize");
            this.textBoxMasterFileSize.Name = "textBoxMasterFileSize";
            this.textBoxMasterFileSize.ReadOnly = true;
            this.textBoxMasterFileSize.TabStop = false;
            // 
            // textBoxMasterVersion
            // 
            resources.ApplyResources(this.textBoxMasterVersion, "textBoxMasterVersion");
            this.textBoxMasterVersion.Name = "textBoxMasterVersion";
            this.textBoxMasterVersion.ReadOnly = true;
            this.textBoxMasterVersion.TabStop = false;
            // 
            // labelFileSize
            // 
            resources.ApplyResources(this.labelFileSize, "labelFileSize");
            this.labelFileSize.Name = "labelFileSize";
            // 
            // labelMasterVersion
            // 
            resources.ApplyResources(this.labelMasterVersion, "labelMasterVersion");
            this.labelMasterVersion.Name = "labelMasterVersion";
            // 
            // buttonUpdateDatabase
            // 
            resources.ApplyResources(this.buttonUpdateDatabase, "buttonUpdateDatabase");
            this.buttonUpdateDatabase.Name = "buttonUpdateDatabase";
            this.buttonUpdateDatabase.UseVisualStyleBackColor = true;
            this.buttonUpdateDatabase.Click += new System.EventHandler(this.fileMenu_UpdateDatabase_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.fileMenu_Exit_Click);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonUpdateDatabase);
            this.Controls.Add(this.groupBoxMasterDbInfo);
            this.Controls.Add(this.groupBoxUpdaterList);
            this.Controls.Add(this.mainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.mainMenu;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.groupBoxUpdaterList.ResumeLayout(false);
            this.groupBoxUpdaterList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updaterList)).EndInit();
            this.groupBoxMasterDbInfo.ResumeLayout(false);
            this.groupBoxMasterDbInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_ConfirmUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_UpdateDatabase;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_ExportDatabase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_Exit;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu_Website;
        private System.Windows.Forms.ToolStripMenuItem helpMenu_Version;
        private System.Windows.Forms.GroupBox groupBoxUpdaterList;
        private System.Windows.Forms.Label labelTotalDownloadSize;
        private System.Windows.Forms.GroupBox groupBoxMasterDbInfo;
        private System.Windows.Forms.TextBox textBoxTotalDownloadSize;
        private System.Windows.Forms.Label labelMasterVersion;
        private System.Windows.Forms.TextBox textBoxLastUpdate;
        private System.Windows.Forms.Label labelLastUpdate;
        private System.Windows.Forms.TextBox textBoxMasterFileSize;
        private System.Windows.Forms.TextBox textBoxMasterVersion;
        private System.Windows.Forms.Label labelFileSize;
        private System.Windows.Forms.Button buttonUpdateDatabase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private AlsaZo.Controls.IxdavoDataGridView updaterList;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_ImportMasterDatabase;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem fileMenu_StartDownload;
    }
}
