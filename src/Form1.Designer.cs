namespace AutomateGLConsolidation
{
   partial class Form1
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.tabControl = new System.Windows.Forms.TabControl();
         this.tabConsolidation = new System.Windows.Forms.TabPage();
         this.tabSources = new System.Windows.Forms.TabPage();
         this.tabLog = new System.Windows.Forms.TabPage();
         this.lblUserId = new System.Windows.Forms.Label();
         this.txtUserId = new System.Windows.Forms.TextBox();
         this.lblPassword = new System.Windows.Forms.Label();
         this.txtPassword = new System.Windows.Forms.TextBox();
         this.lblCompanyId = new System.Windows.Forms.Label();
         this.txtCompanyId = new System.Windows.Forms.TextBox();
         this.lblFiscalYear = new System.Windows.Forms.Label();
         this.txtFiscalYear = new System.Windows.Forms.TextBox();
         this.lblFiscalPeriod = new System.Windows.Forms.Label();
         this.txtFiscalPeriod = new System.Windows.Forms.TextBox();
         this.chkDefaultYearPeriod = new System.Windows.Forms.CheckBox();
         this.lblTransactionDate = new System.Windows.Forms.Label();
         this.dateTransaction = new System.Windows.Forms.DateTimePicker();
         this.lblCurrencyRateDate = new System.Windows.Forms.Label();
         this.dateCurrencyRate = new System.Windows.Forms.DateTimePicker();
         this.lblExportFolder = new System.Windows.Forms.Label();
         this.txtExportFolder = new System.Windows.Forms.TextBox();
         this.chkPostGL = new System.Windows.Forms.CheckBox();
         this.chkProvisionalPost = new System.Windows.Forms.CheckBox();
         this.radRange = new System.Windows.Forms.RadioButton();
         this.radSeparately = new System.Windows.Forms.RadioButton();
         this.chkDetailLog = new System.Windows.Forms.CheckBox();
         this.gridSources = new System.Windows.Forms.DataGridView();
         this.txtLog = new System.Windows.Forms.TextBox();
         this.btnProceed = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnSave = new System.Windows.Forms.Button();
         this.btnLicense = new System.Windows.Forms.Button();
         this.colCompanyId = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colCompanyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colExportProcessid = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colSegment = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         this.tabControl.SuspendLayout();
         this.tabConsolidation.SuspendLayout();
         this.tabSources.SuspendLayout();
         this.tabLog.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.gridSources)).BeginInit();
         this.SuspendLayout();
         // 
         // tabControl
         // 
         this.tabControl.Controls.Add(this.tabConsolidation);
         this.tabControl.Controls.Add(this.tabSources);
         this.tabControl.Controls.Add(this.tabLog);
         this.tabControl.Location = new System.Drawing.Point(3, 3);
         this.tabControl.Name = "tabControl";
         this.tabControl.SelectedIndex = 0;
         this.tabControl.Size = new System.Drawing.Size(594, 383);
         this.tabControl.TabIndex = 0;
         // 
         // tabConsolidation
         // 
         this.tabConsolidation.Controls.Add(this.lblUserId);
         this.tabConsolidation.Controls.Add(this.txtUserId);
         this.tabConsolidation.Controls.Add(this.lblPassword);
         this.tabConsolidation.Controls.Add(this.txtPassword);
         this.tabConsolidation.Controls.Add(this.lblCompanyId);
         this.tabConsolidation.Controls.Add(this.txtCompanyId);
         this.tabConsolidation.Controls.Add(this.lblFiscalYear);
         this.tabConsolidation.Controls.Add(this.txtFiscalYear);
         this.tabConsolidation.Controls.Add(this.lblFiscalPeriod);
         this.tabConsolidation.Controls.Add(this.txtFiscalPeriod);
         this.tabConsolidation.Controls.Add(this.chkDefaultYearPeriod);
         this.tabConsolidation.Controls.Add(this.lblTransactionDate);
         this.tabConsolidation.Controls.Add(this.dateTransaction);
         this.tabConsolidation.Controls.Add(this.lblCurrencyRateDate);
         this.tabConsolidation.Controls.Add(this.dateCurrencyRate);
         this.tabConsolidation.Controls.Add(this.lblExportFolder);
         this.tabConsolidation.Controls.Add(this.txtExportFolder);
         this.tabConsolidation.Controls.Add(this.chkPostGL);
         this.tabConsolidation.Controls.Add(this.chkProvisionalPost);
         this.tabConsolidation.Controls.Add(this.radRange);
         this.tabConsolidation.Controls.Add(this.radSeparately);
         this.tabConsolidation.Controls.Add(this.chkDetailLog);
         this.tabConsolidation.Location = new System.Drawing.Point(4, 22);
         this.tabConsolidation.Name = "tabConsolidation";
         this.tabConsolidation.Padding = new System.Windows.Forms.Padding(3);
         this.tabConsolidation.Size = new System.Drawing.Size(586, 357);
         this.tabConsolidation.TabIndex = 0;
         this.tabConsolidation.Text = "Consolidation";
         this.tabConsolidation.UseVisualStyleBackColor = true;
         // 
         // tabSources
         // 
         this.tabSources.Controls.Add(this.gridSources);
         this.tabSources.Location = new System.Drawing.Point(4, 22);
         this.tabSources.Name = "tabSources";
         this.tabSources.Padding = new System.Windows.Forms.Padding(3);
         this.tabSources.Size = new System.Drawing.Size(586, 357);
         this.tabSources.TabIndex = 1;
         this.tabSources.Text = "Consolidation Sources";
         this.tabSources.UseVisualStyleBackColor = true;
         // 
         // tabLog
         // 
         this.tabLog.Controls.Add(this.txtLog);
         this.tabLog.Location = new System.Drawing.Point(4, 22);
         this.tabLog.Name = "tabLog";
         this.tabLog.Padding = new System.Windows.Forms.Padding(3);
         this.tabLog.Size = new System.Drawing.Size(586, 357);
         this.tabLog.TabIndex = 2;
         this.tabLog.Text = "Log";
         this.tabLog.UseVisualStyleBackColor = true;
         // 
         // lblUserId
         // 
         this.lblUserId.AutoSize = true;
         this.lblUserId.Location = new System.Drawing.Point(6, 15);
         this.lblUserId.Name = "lblUserId";
         this.lblUserId.TabIndex = 0;
         this.lblUserId.Text = "User ID";
         // 
         // txtUserId
         // 
         this.txtUserId.Location = new System.Drawing.Point(160, 12);
         this.txtUserId.Name = "txtUserId";
         this.txtUserId.Size = new System.Drawing.Size(150, 20);
         this.txtUserId.TabIndex = 1;
         // 
         // lblPassword
         // 
         this.lblPassword.AutoSize = true;
         this.lblPassword.Location = new System.Drawing.Point(6, 41);
         this.lblPassword.Name = "lblPassword";
         this.lblPassword.TabIndex = 2;
         this.lblPassword.Text = "Password";
         // 
         // txtPassword
         // 
         this.txtPassword.Location = new System.Drawing.Point(160, 38);
         this.txtPassword.Name = "txtPassword";
         this.txtPassword.PasswordChar = '*';
         this.txtPassword.Size = new System.Drawing.Size(150, 20);
         this.txtPassword.TabIndex = 3;
         // 
         // lblCompanyId
         // 
         this.lblCompanyId.AutoSize = true;
         this.lblCompanyId.Location = new System.Drawing.Point(6, 67);
         this.lblCompanyId.Name = "lblCompanyId";
         this.lblCompanyId.TabIndex = 4;
         this.lblCompanyId.Text = "Consolidation company";
         // 
         // txtCompanyId
         // 
         this.txtCompanyId.Location = new System.Drawing.Point(160, 64);
         this.txtCompanyId.Name = "txtCompanyId";
         this.txtCompanyId.Size = new System.Drawing.Size(150, 20);
         this.txtCompanyId.TabIndex = 5;
         // 
         // lblFiscalYear
         // 
         this.lblFiscalYear.AutoSize = true;
         this.lblFiscalYear.Location = new System.Drawing.Point(6, 93);
         this.lblFiscalYear.Name = "lblFiscalYear";
         this.lblFiscalYear.TabIndex = 6;
         this.lblFiscalYear.Text = "Fiscal year";
         // 
         // txtFiscalYear
         // 
         this.txtFiscalYear.Location = new System.Drawing.Point(160, 90);
         this.txtFiscalYear.Name = "txtFiscalYear";
         this.txtFiscalYear.Size = new System.Drawing.Size(60, 20);
         this.txtFiscalYear.TabIndex = 7;
         // 
         // lblFiscalPeriod
         // 
         this.lblFiscalPeriod.AutoSize = true;
         this.lblFiscalPeriod.Location = new System.Drawing.Point(6, 119);
         this.lblFiscalPeriod.Name = "lblFiscalPeriod";
         this.lblFiscalPeriod.TabIndex = 8;
         this.lblFiscalPeriod.Text = "Fiscal period";
         // 
         // txtFiscalPeriod
         // 
         this.txtFiscalPeriod.Location = new System.Drawing.Point(160, 116);
         this.txtFiscalPeriod.Name = "txtFiscalPeriod";
         this.txtFiscalPeriod.Size = new System.Drawing.Size(60, 20);
         this.txtFiscalPeriod.TabIndex = 9;
         // 
         // chkDefaultYearPeriod
         // 
         this.chkDefaultYearPeriod.AutoSize = true;
         this.chkDefaultYearPeriod.Location = new System.Drawing.Point(240, 92);
         this.chkDefaultYearPeriod.Name = "chkDefaultYearPeriod";
         this.chkDefaultYearPeriod.TabIndex = 10;
         this.chkDefaultYearPeriod.Text = "Default year and period from the transaction date";
         this.chkDefaultYearPeriod.UseVisualStyleBackColor = true;
         this.chkDefaultYearPeriod.CheckedChanged += new System.EventHandler(this.chkDefaultYearPeriod_CheckedChanged);
         // 
         // lblTransactionDate
         // 
         this.lblTransactionDate.AutoSize = true;
         this.lblTransactionDate.Location = new System.Drawing.Point(6, 145);
         this.lblTransactionDate.Name = "lblTransactionDate";
         this.lblTransactionDate.TabIndex = 11;
         this.lblTransactionDate.Text = "Transaction date";
         // 
         // dateTransaction
         // 
         this.dateTransaction.Format = System.Windows.Forms.DateTimePickerFormat.Short;
         this.dateTransaction.Location = new System.Drawing.Point(160, 142);
         this.dateTransaction.Name = "dateTransaction";
         this.dateTransaction.Size = new System.Drawing.Size(100, 20);
         this.dateTransaction.TabIndex = 12;
         // 
         // lblCurrencyRateDate
         // 
         this.lblCurrencyRateDate.AutoSize = true;
         this.lblCurrencyRateDate.Location = new System.Drawing.Point(6, 171);
         this.lblCurrencyRateDate.Name = "lblCurrencyRateDate";
         this.lblCurrencyRateDate.TabIndex = 13;
         this.lblCurrencyRateDate.Text = "Currency rate date";
         // 
         // dateCurrencyRate
         // 
         this.dateCurrencyRate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
         this.dateCurrencyRate.Location = new System.Drawing.Point(160, 168);
         this.dateCurrencyRate.Name = "dateCurrencyRate";
         this.dateCurrencyRate.Size = new System.Drawing.Size(100, 20);
         this.dateCurrencyRate.TabIndex = 14;
         // 
         // lblExportFolder
         // 
         this.lblExportFolder.AutoSize = true;
         this.lblExportFolder.Location = new System.Drawing.Point(6, 197);
         this.lblExportFolder.Name = "lblExportFolder";
         this.lblExportFolder.TabIndex = 15;
         this.lblExportFolder.Text = "Export folder";
         // 
         // txtExportFolder
         // 
         this.txtExportFolder.Location = new System.Drawing.Point(160, 194);
         this.txtExportFolder.Name = "txtExportFolder";
         this.txtExportFolder.Size = new System.Drawing.Size(410, 20);
         this.txtExportFolder.TabIndex = 16;
         this.txtExportFolder.TextChanged += new System.EventHandler(this.txtExportFolder_TextChanged);
         // 
         // chkPostGL
         // 
         this.chkPostGL.AutoSize = true;
         this.chkPostGL.Location = new System.Drawing.Point(160, 222);
         this.chkPostGL.Name = "chkPostGL";
         this.chkPostGL.TabIndex = 17;
         this.chkPostGL.Text = "Post GL batches";
         this.chkPostGL.UseVisualStyleBackColor = true;
         this.chkPostGL.CheckedChanged += new System.EventHandler(this.chkPostGL_CheckedChanged);
         // 
         // chkProvisionalPost
         // 
         this.chkProvisionalPost.AutoSize = true;
         this.chkProvisionalPost.Location = new System.Drawing.Point(160, 246);
         this.chkProvisionalPost.Name = "chkProvisionalPost";
         this.chkProvisionalPost.TabIndex = 18;
         this.chkProvisionalPost.Text = "Provisional post";
         this.chkProvisionalPost.UseVisualStyleBackColor = true;
         this.chkProvisionalPost.CheckedChanged += new System.EventHandler(this.chkProvisionalPost_CheckedChanged);
         // 
         // radRange
         // 
         this.radRange.AutoSize = true;
         this.radRange.Location = new System.Drawing.Point(160, 270);
         this.radRange.Name = "radRange";
         this.radRange.TabIndex = 19;
         this.radRange.Text = "Post batches by range";
         this.radRange.UseVisualStyleBackColor = true;
         // 
         // radSeparately
         // 
         this.radSeparately.AutoSize = true;
         this.radSeparately.Location = new System.Drawing.Point(340, 270);
         this.radSeparately.Name = "radSeparately";
         this.radSeparately.TabIndex = 20;
         this.radSeparately.Text = "Post batches separately";
         this.radSeparately.UseVisualStyleBackColor = true;
         this.radSeparately.CheckedChanged += new System.EventHandler(this.radSeparately_CheckedChanged);
         // 
         // chkDetailLog
         // 
         this.chkDetailLog.AutoSize = true;
         this.chkDetailLog.Location = new System.Drawing.Point(160, 298);
         this.chkDetailLog.Name = "chkDetailLog";
         this.chkDetailLog.TabIndex = 21;
         this.chkDetailLog.Text = "Detailed log";
         this.chkDetailLog.UseVisualStyleBackColor = true;
         // 
         // gridSources
         // 
         this.gridSources.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.gridSources.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
         this.colCompanyId,
         this.colCompanyName,
         this.colExportProcessid,
         this.colSegment,
         this.colEnabled});
         this.gridSources.Dock = System.Windows.Forms.DockStyle.Fill;
         this.gridSources.Name = "gridSources";
         this.gridSources.TabIndex = 0;
         this.gridSources.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridSources_CellValueChanged);
         this.gridSources.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.gridSources_RowsRemoved);
         // 
         // txtLog
         // 
         this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
         this.txtLog.Font = new System.Drawing.Font("Courier New", 8.25F);
         this.txtLog.Multiline = true;
         this.txtLog.Name = "txtLog";
         this.txtLog.ReadOnly = true;
         this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
         this.txtLog.TabIndex = 0;
         this.txtLog.WordWrap = false;
         // 
         // btnProceed
         // 
         this.btnProceed.Location = new System.Drawing.Point(6, 392);
         this.btnProceed.Name = "btnProceed";
         this.btnProceed.Size = new System.Drawing.Size(90, 22);
         this.btnProceed.TabIndex = 0;
         this.btnProceed.Text = "Proceed";
         this.btnProceed.UseVisualStyleBackColor = true;
         this.btnProceed.Click += new System.EventHandler(this.btnProceed_Click);
         // 
         // btnCancel
         // 
         this.btnCancel.Enabled = false;
         this.btnCancel.Location = new System.Drawing.Point(102, 392);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(90, 22);
         this.btnCancel.TabIndex = 1;
         this.btnCancel.Text = "Cancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // btnSave
         // 
         this.btnSave.Location = new System.Drawing.Point(408, 392);
         this.btnSave.Name = "btnSave";
         this.btnSave.Size = new System.Drawing.Size(90, 22);
         this.btnSave.TabIndex = 2;
         this.btnSave.Text = "Save";
         this.btnSave.UseVisualStyleBackColor = true;
         this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
         // 
         // btnLicense
         // 
         this.btnLicense.Location = new System.Drawing.Point(504, 392);
         this.btnLicense.Name = "btnLicense";
         this.btnLicense.Size = new System.Drawing.Size(90, 22);
         this.btnLicense.TabIndex = 3;
         this.btnLicense.Text = "License";
         this.btnLicense.UseVisualStyleBackColor = true;
         this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
         // 
         // colCompanyId
         // 
         this.colCompanyId.DataPropertyName = "CompanyId";
         this.colCompanyId.HeaderText = "Company ID";
         this.colCompanyId.Name = "colCompanyId";
         this.colCompanyId.Width = 90;
         // 
         // colCompanyName
         // 
         this.colCompanyName.DataPropertyName = "CompanyName";
         this.colCompanyName.HeaderText = "Company name";
         this.colCompanyName.Name = "colCompanyName";
         this.colCompanyName.Width = 180;
         // 
         // colExportProcessid
         // 
         this.colExportProcessid.DataPropertyName = "ExportProcessid";
         this.colExportProcessid.HeaderText = "Export process ID";
         this.colExportProcessid.Name = "colExportProcessid";
         this.colExportProcessid.Width = 110;
         // 
         // colSegment
         // 
         this.colSegment.DataPropertyName = "Segment";
         this.colSegment.HeaderText = "Segment";
         this.colSegment.Name = "colSegment";
         this.colSegment.Width = 80;
         // 
         // colEnabled
         // 
         this.colEnabled.DataPropertyName = "Enabled";
         this.colEnabled.HeaderText = "Enabled";
         this.colEnabled.Name = "colEnabled";
         this.colEnabled.Width = 60;
         // 
         // Form1
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(600, 420);
         this.Controls.Add(this.btnProceed);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnSave);
         this.Controls.Add(this.btnLicense);
         this.Controls.Add(this.tabControl);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.Name = "Form1";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Automate GL Consolidation";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
         this.tabControl.ResumeLayout(false);
         this.tabConsolidation.ResumeLayout(false);
         this.tabConsolidation.PerformLayout();
         this.tabSources.ResumeLayout(false);
         this.tabLog.ResumeLayout(false);
         this.tabLog.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.gridSources)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.TabControl tabControl;
      private System.Windows.Forms.TabPage tabConsolidation;
      private System.Windows.Forms.TabPage tabSources;
      private System.Windows.Forms.TabPage tabLog;
      private System.Windows.Forms.Label lblUserId;
      private System.Windows.Forms.TextBox txtUserId;
      private System.Windows.Forms.Label lblPassword;
      private System.Windows.Forms.TextBox txtPassword;
      private System.Windows.Forms.Label lblCompanyId;
      private System.Windows.Forms.TextBox txtCompanyId;
      private System.Windows.Forms.Label lblFiscalYear;
      private System.Windows.Forms.TextBox txtFiscalYear;
      private System.Windows.Forms.Label lblFiscalPeriod;
      private System.Windows.Forms.TextBox txtFiscalPeriod;
      private System.Windows.Forms.CheckBox chkDefaultYearPeriod;
      private System.Windows.Forms.Label lblTransactionDate;
      private System.Windows.Forms.DateTimePicker dateTransaction;
      private System.Windows.Forms.Label lblCurrencyRateDate;
      private System.Windows.Forms.DateTimePicker dateCurrencyRate;
      private System.Windows.Forms.Label lblExportFolder;
      private System.Windows.Forms.TextBox txtExportFolder;
      private System.Windows.Forms.CheckBox chkPostGL;
      private System.Windows.Forms.CheckBox chkProvisionalPost;
      private System.Windows.Forms.RadioButton radRange;
      private System.Windows.Forms.RadioButton radSeparately;
      private System.Windows.Forms.CheckBox chkDetailLog;
      private System.Windows.Forms.DataGridView gridSources;
      private System.Windows.Forms.TextBox txtLog;
      private System.Windows.Forms.Button btnProceed;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnSave;
      private System.Windows.Forms.Button btnLicense;
      private System.Windows.Forms.DataGridViewTextBoxColumn colCompanyId;
      private System.Windows.Forms.DataGridViewTextBoxColumn colCompanyName;
      private System.Windows.Forms.DataGridViewTextBoxColumn colExportProcessid;
      private System.Windows.Forms.DataGridViewTextBoxColumn colSegment;
      private System.Windows.Forms.DataGridViewCheckBoxColumn colEnabled;
   }
}
