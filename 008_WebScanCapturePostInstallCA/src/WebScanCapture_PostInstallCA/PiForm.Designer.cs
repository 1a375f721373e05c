namespace WebScanCapture_PostInstallCA
{
    partial class PiForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PiForm));
            this.updateGroupBox = new System.Windows.Forms.GroupBox();
            this.checkUpdatesCheckBox = new System.Windows.Forms.CheckBox();
            this.updateUrlLabel = new System.Windows.Forms.Label();
            this.updateUrlTextBox = new System.Windows.Forms.TextBox();
            this.remoteDomainListBox = new System.Windows.Forms.ListBox();
            this.remoteDomainLabel = new System.Windows.Forms.Label();
            this.remoteDomainTextBox = new System.Windows.Forms.TextBox();
            this.removeSelectedButton = new System.Windows.Forms.Button();
            this.regKeyPanel = new System.Windows.Forms.Panel();
            this.regKeyLabel = new System.Windows.Forms.Label();
            this.regKeyPictureBox = new System.Windows.Forms.PictureBox();
            this.updateXmlPanel = new System.Windows.Forms.Panel();
            this.updateXmlLabel = new System.Windows.Forms.Label();
            this.updateXmlPictureBox = new System.Windows.Forms.PictureBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.copyConfigPanel = new System.Windows.Forms.Panel();
            this.copyConfigLabel = new System.Windows.Forms.Label();
            this.copyConfigPictureBox = new System.Windows.Forms.PictureBox();
            this.subsPanelsContainer = new System.Windows.Forms.Panel();
            this.addUrlAclPanel = new System.Windows.Forms.Panel();
            this.addUrlAclLabel = new System.Windows.Forms.Label();
            this.addUrlAclPictureBox = new System.Windows.Forms.PictureBox();
            this.setOriginPanel = new System.Windows.Forms.Panel();
            this.setOriginLabel = new System.Windows.Forms.Label();
            this.setOriginPictureBox = new System.Windows.Forms.PictureBox();
            this.bindCertPanel = new System.Windows.Forms.Panel();
            this.bindCertLabel = new System.Windows.Forms.Label();
            this.bindCertPictureBox = new System.Windows.Forms.PictureBox();
            this.addPathVarPanel = new System.Windows.Forms.Panel();
            this.addPathVarLabel = new System.Windows.Forms.Label();
            this.addPathVarPictureBox = new System.Windows.Forms.PictureBox();
            this.startWsPanel = new System.Windows.Forms.Panel();
            this.startWsLabel = new System.Windows.Forms.Label();
            this.startWsPictureBox = new System.Windows.Forms.PictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.setTrustCertPanel = new System.Windows.Forms.Panel();
            this.setTrustCertLabel = new System.Windows.Forms.Label();
            this.setTrustCertPictureBox = new System.Windows.Forms.PictureBox();
            this.setPerCertPanel = new System.Windows.Forms.Panel();
            this.setPerCertLabel = new System.Windows.Forms.Label();
            this.setPerCertPictureBox = new System.Windows.Forms.PictureBox();
            this.addDomainButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.originDomainsGroupBox = new System.Windows.Forms.GroupBox();
            this.nextButton = new System.Windows.Forms.Button();
            this.updateGroupBox.SuspendLayout();
            this.regKeyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.regKeyPictureBox)).BeginInit();
            this.updateXmlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updateXmlPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.copyConfigPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.copyConfigPictureBox)).BeginInit();
            this.subsPanelsContainer.SuspendLayout();
            this.addUrlAclPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addUrlAclPictureBox)).BeginInit();
            this.setOriginPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setOriginPictureBox)).BeginInit();
            this.bindCertPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindCertPictureBox)).BeginInit();
            this.addPathVarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addPathVarPictureBox)).BeginInit();
            this.startWsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startWsPictureBox)).BeginInit();
            this.setTrustCertPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setTrustCertPictureBox)).BeginInit();
            this.setPerCertPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setPerCertPictureBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.originDomainsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // updateGroupBox
            // 
            this.updateGroupBox.Controls.Add(this.checkUpdatesCheckBox);
            this.updateGroupBox.Controls.Add(this.updateUrlLabel);
            this.updateGroupBox.Controls.Add(this.updateUrlTextBox);
            this.updateGroupBox.Location = new System.Drawing.Point(9, 10);
            this.updateGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.updateGroupBox.Name = "updateGroupBox";
            this.updateGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.updateGroupBox.Size = new System.Drawing.Size(333, 118);
            this.updateGroupBox.TabIndex = 0;
            this.updateGroupBox.TabStop = false;
            this.updateGroupBox.Text = "Update Settings";
            // 
            // checkUpdatesCheckBox
            // 
            this.checkUpdatesCheckBox.AutoSize = true;
            this.checkUpdatesCheckBox.Checked = true;
            this.checkUpdatesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkUpdatesCheckBox.Location = new System.Drawing.Point(22, 31);
            this.checkUpdatesCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.checkUpdatesCheckBox.Name = "checkUpdatesCheckBox";
            this.checkUpdatesCheckBox.Size = new System.Drawing.Size(121, 17);
            this.checkUpdatesCheckBox.TabIndex = 0;
            this.checkUpdatesCheckBox.Text = "Check for Updates?";
            this.checkUpdatesCheckBox.UseVisualStyleBackColor = true;
            this.checkUpdatesCheckBox.CheckedChanged += new System.EventHandler(this.checkUpdatesCheckBox_CheckedChanged);
            // 
            // updateUrlLabel
            // 
            this.updateUrlLabel.AutoSize = true;
            this.updateUrlLabel.Location = new System.Drawing.Point(20, 62);
            this.updateUrlLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.updateUrlLabel.Name = "updateUrlLabel";
            this.updateUrlLabel.Size = new System.Drawing.Size(70, 13);
            this.updateUrlLabel.TabIndex = 1;
            this.updateUrlLabel.Text = "Update URL:";
            // 
            // updateUrlTextBox
            // 
            this.updateUrlTextBox.Location = new System.Drawing.Point(22, 78);
            this.updateUrlTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.updateUrlTextBox.Name = "updateUrlTextBox";
            this.updateUrlTextBox.Size = new System.Drawing.Size(282, 20);
            this.updateUrlTextBox.TabIndex = 2;
            // 
            // remoteDomainListBox
            // 
            this.remoteDomainListBox.FormattingEnabled = true;
            this.remoteDomainListBox.Location = new System.Drawing.Point(22, 112);
            this.remoteDomainListBox.Margin = new System.Windows.Forms.Padding(2);
            this.remoteDomainListBox.Name = "remoteDomainListBox";
            this.remoteDomainListBox.Size = new System.Drawing.Size(282, 82);
            this.remoteDomainListBox.TabIndex = 4;
            // 
            // remoteDomainLabel
            // 
            this.remoteDomainLabel.AutoSize = true;
            this.remoteDomainLabel.Location = new System.Drawing.Point(20, 32);
            this.remoteDomainLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.remoteDomainLabel.Name = "remoteDomainLabel";
            this.remoteDomainLabel.Size = new System.Drawing.Size(111, 13);
            this.remoteDomainLabel.TabIndex = 0;
            this.remoteDomainLabel.Text = "Remote Domain URL:";
            // 
            // remoteDomainTextBox
            // 
            this.remoteDomainTextBox.Location = new System.Drawing.Point(22, 49);
            this.remoteDomainTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.remoteDomainTextBox.Name = "remoteDomainTextBox";
            this.remoteDomainTextBox.Size = new System.Drawing.Size(282, 20);
            this.remoteDomainTextBox.TabIndex = 1;
            // 
            // removeSelectedButton
            // 
            this.removeSelectedButton.Location = new System.Drawing.Point(164, 72);
            this.removeSelectedButton.Margin = new System.Windows.Forms.Padding(2);
            this.removeSelectedButton.Name = "removeSelectedButton";
            this.removeSelectedButton.Size = new System.Drawing.Size(100, 36);
            this.removeSelectedButton.TabIndex = 3;
            this.removeSelectedButton.Text = "Remove Selected";
            this.removeSelectedButton.UseVisualStyleBackColor = true;
            this.removeSelectedButton.Click += new System.EventHandler(this.removeSelectedButton_Click);
            // 
            // regKeyPanel
            // 
            this.regKeyPanel.AutoScroll = true;
            this.regKeyPanel.Controls.Add(this.regKeyLabel);
            this.regKeyPanel.Controls.Add(this.regKeyPictureBox);
            this.regKeyPanel.Location = new System.Drawing.Point(8, 102);
            this.regKeyPanel.Margin = new System.Windows.Forms.Padding(2);
            this.regKeyPanel.Name = "regKeyPanel";
            this.regKeyPanel.Size = new System.Drawing.Size(418, 25);
            this.regKeyPanel.TabIndex = 9;
            this.regKeyPanel.Visible = false;
            // 
            // regKeyLabel
            // 
            this.regKeyLabel.AutoSize = true;
            this.regKeyLabel.Location = new System.Drawing.Point(26, 6);
            this.regKeyLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.regKeyLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.regKeyLabel.Name = "regKeyLabel";
            this.regKeyLabel.Size = new System.Drawing.Size(66, 13);
            this.regKeyLabel.TabIndex = 0;
            this.regKeyLabel.Text = "regKeyLabel";
            // 
            // regKeyPictureBox
            // 
            this.regKeyPictureBox.Location = new System.Drawing.Point(2, 3);
            this.regKeyPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.regKeyPictureBox.Name = "regKeyPictureBox";
            this.regKeyPictureBox.Size = new System.Drawing.Size(19, 20);
            this.regKeyPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.regKeyPictureBox.TabIndex = 4;
            this.regKeyPictureBox.TabStop = false;
            // 
            // updateXmlPanel
            // 
            this.updateXmlPanel.AutoScroll = true;
            this.updateXmlPanel.Controls.Add(this.updateXmlLabel);
            this.updateXmlPanel.Controls.Add(this.updateXmlPictureBox);
            this.updateXmlPanel.Location = new System.Drawing.Point(8, 42);
            this.updateXmlPanel.Margin = new System.Windows.Forms.Padding(2);
            this.updateXmlPanel.Name = "updateXmlPanel";
            this.updateXmlPanel.Size = new System.Drawing.Size(418, 25);
            this.updateXmlPanel.TabIndex = 7;
            this.updateXmlPanel.Visible = false;
            // 
            // updateXmlLabel
            // 
            this.updateXmlLabel.AutoSize = true;
            this.updateXmlLabel.Location = new System.Drawing.Point(26, 6);
            this.updateXmlLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.updateXmlLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.updateXmlLabel.Name = "updateXmlLabel";
            this.updateXmlLabel.Size = new System.Drawing.Size(83, 13);
            this.updateXmlLabel.TabIndex = 0;
            this.updateXmlLabel.Text = "updateXmlLabel";
            // 
            // updateXmlPictureBox
            // 
            this.updateXmlPictureBox.Location = new System.Drawing.Point(2, 2);
            this.updateXmlPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.updateXmlPictureBox.Name = "updateXmlPictureBox";
            this.updateXmlPictureBox.Size = new System.Drawing.Size(19, 20);
            this.updateXmlPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.updateXmlPictureBox.TabIndex = 4;
            this.updateXmlPictureBox.TabStop = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // copyConfigPanel
            // 
            this.copyConfigPanel.AutoScroll = true;
            this.copyConfigPanel.Controls.Add(this.copyConfigLabel);
            this.copyConfigPanel.Controls.Add(this.copyConfigPictureBox);
            this.copyConfigPanel.Location = new System.Drawing.Point(8, 12);
            this.copyConfigPanel.Margin = new System.Windows.Forms.Padding(2);
            this.copyConfigPanel.Name = "copyConfigPanel";
            this.copyConfigPanel.Size = new System.Drawing.Size(418, 25);
            this.copyConfigPanel.TabIndex = 6;
            this.copyConfigPanel.Visible = false;
            // 
            // copyConfigLabel
            // 
            this.copyConfigLabel.AutoSize = true;
            this.copyConfigLabel.Location = new System.Drawing.Point(26, 6);
            this.copyConfigLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.copyConfigLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.copyConfigLabel.Name = "copyConfigLabel";
            this.copyConfigLabel.Size = new System.Drawing.Size(86, 13);
            this.copyConfigLabel.TabIndex = 0;
            this.copyConfigLabel.Text = "copyConfigLabel";
            // 
            // copyConfigPictureBox
            // 
            this.copyConfigPictureBox.Location = new System.Drawing.Point(2, 2);
            this.copyConfigPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.copyConfigPictureBox.Name = "copyConfigPictureBox";
            this.copyConfigPictureBox.Size = new System.Drawing.Size(19, 20);
            this.copyConfigPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.copyConfigPictureBox.TabIndex = 4;
            this.copyConfigPictureBox.TabStop = false;
            // 
            // subsPanelsContainer
            // 
            this.subsPanelsContainer.Controls.Add(this.addUrlAclPanel);
            this.subsPanelsContainer.Controls.Add(this.setOriginPanel);
            this.subsPanelsContainer.Controls.Add(this.bindCertPanel);
            this.subsPanelsContainer.Controls.Add(this.addPathVarPanel);
            this.subsPanelsContainer.Controls.Add(this.startWsPanel);
            this.subsPanelsContainer.Controls.Add(this.okButton);
            this.subsPanelsContainer.Controls.Add(this.setTrustCertPanel);
            this.subsPanelsContainer.Controls.Add(this.updateXmlPanel);
            this.subsPanelsContainer.Controls.Add(this.regKeyPanel);
            this.subsPanelsContainer.Controls.Add(this.copyConfigPanel);
            this.subsPanelsContainer.Controls.Add(this.setPerCertPanel);
            this.subsPanelsContainer.Location = new System.Drawing.Point(0, 0);
            this.subsPanelsContainer.Margin = new System.Windows.Forms.Padding(2);
            this.subsPanelsContainer.Name = "subsPanelsContainer";
            this.subsPanelsContainer.Size = new System.Drawing.Size(434, 340);
            this.subsPanelsContainer.TabIndex = 45;
            // 
            // addUrlAclPanel
            // 
            this.addUrlAclPanel.AutoScroll = true;
            this.addUrlAclPanel.Controls.Add(this.addUrlAclLabel);
            this.addUrlAclPanel.Controls.Add(this.addUrlAclPictureBox);
            this.addUrlAclPanel.Location = new System.Drawing.Point(8, 223);
            this.addUrlAclPanel.Margin = new System.Windows.Forms.Padding(2);
            this.addUrlAclPanel.Name = "addUrlAclPanel";
            this.addUrlAclPanel.Size = new System.Drawing.Size(418, 25);
            this.addUrlAclPanel.TabIndex = 1;
            this.addUrlAclPanel.Visible = false;
            // 
            // addUrlAclLabel
            // 
            this.addUrlAclLabel.AutoSize = true;
            this.addUrlAclLabel.Location = new System.Drawing.Point(26, 6);
            this.addUrlAclLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.addUrlAclLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.addUrlAclLabel.Name = "addUrlAclLabel";
            this.addUrlAclLabel.Size = new System.Drawing.Size(79, 13);
            this.addUrlAclLabel.TabIndex = 4;
            this.addUrlAclLabel.Text = "addUrlAclLabel";
            // 
            // addUrlAclPictureBox
            // 
            this.addUrlAclPictureBox.Location = new System.Drawing.Point(2, 2);
            this.addUrlAclPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.addUrlAclPictureBox.Name = "addUrlAclPictureBox";
            this.addUrlAclPictureBox.Size = new System.Drawing.Size(19, 20);
            this.addUrlAclPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.addUrlAclPictureBox.TabIndex = 4;
            this.addUrlAclPictureBox.TabStop = false;
            // 
            // setOriginPanel
            // 
            this.setOriginPanel.AutoScroll = true;
            this.setOriginPanel.Controls.Add(this.setOriginLabel);
            this.setOriginPanel.Controls.Add(this.setOriginPictureBox);
            this.setOriginPanel.Location = new System.Drawing.Point(8, 72);
            this.setOriginPanel.Margin = new System.Windows.Forms.Padding(2);
            this.setOriginPanel.Name = "setOriginPanel";
            this.setOriginPanel.Size = new System.Drawing.Size(418, 25);
            this.setOriginPanel.TabIndex = 8;
            this.setOriginPanel.Visible = false;
            // 
            // setOriginLabel
            // 
            this.setOriginLabel.AutoSize = true;
            this.setOriginLabel.Location = new System.Drawing.Point(26, 6);
            this.setOriginLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.setOriginLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.setOriginLabel.Name = "setOriginLabel";
            this.setOriginLabel.Size = new System.Drawing.Size(74, 13);
            this.setOriginLabel.TabIndex = 0;
            this.setOriginLabel.Text = "setOriginLabel";
            // 
            // setOriginPictureBox
            // 
            this.setOriginPictureBox.Location = new System.Drawing.Point(2, 2);
            this.setOriginPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.setOriginPictureBox.Name = "setOriginPictureBox";
            this.setOriginPictureBox.Size = new System.Drawing.Size(19, 20);
            this.setOriginPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.setOriginPictureBox.TabIndex = 4;
            this.setOriginPictureBox.TabStop = false;
            // 
            // bindCertPanel
            // 
            this.bindCertPanel.AutoScroll = true;
            this.bindCertPanel.Controls.Add(this.bindCertLabel);
            this.bindCertPanel.Controls.Add(this.bindCertPictureBox);
            this.bindCertPanel.Location = new System.Drawing.Point(8, 193);
            this.bindCertPanel.Margin = new System.Windows.Forms.Padding(2);
            this.bindCertPanel.Name = "bindCertPanel";
            this.bindCertPanel.Size = new System.Drawing.Size(418, 25);
            this.bindCertPanel.TabIndex = 0;
            this.bindCertPanel.Visible = false;
            // 
            // bindCertLabel
            // 
            this.bindCertLabel.AutoSize = true;
            this.bindCertLabel.Location = new System.Drawing.Point(26, 6);
            this.bindCertLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.bindCertLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.bindCertLabel.Name = "bindCertLabel";
            this.bindCertLabel.Size = new System.Drawing.Size(72, 13);
            this.bindCertLabel.TabIndex = 4;
            this.bindCertLabel.Text = "bindCertLabel";
            // 
            // bindCertPictureBox
            // 
            this.bindCertPictureBox.Location = new System.Drawing.Point(2, 2);
            this.bindCertPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.bindCertPictureBox.Name = "bindCertPictureBox";
            this.bindCertPictureBox.Size = new System.Drawing.Size(19, 20);
            this.bindCertPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.bindCertPictureBox.TabIndex = 4;
            this.bindCertPictureBox.TabStop = false;
            // 
            // addPathVarPanel
            // 
            this.addPathVarPanel.AutoScroll = true;
            this.addPathVarPanel.Controls.Add(this.addPathVarLabel);
            this.addPathVarPanel.Controls.Add(this.addPathVarPictureBox);
            this.addPathVarPanel.Location = new System.Drawing.Point(8, 253);
            this.addPathVarPanel.Margin = new System.Windows.Forms.Padding(2);
            this.addPathVarPanel.Name = "addPathVarPanel";
            this.addPathVarPanel.Size = new System.Drawing.Size(418, 25);
            this.addPathVarPanel.TabIndex = 3;
            this.addPathVarPanel.Visible = false;
            // 
            // addPathVarLabel
            // 
            this.addPathVarLabel.AutoSize = true;
            this.addPathVarLabel.Location = new System.Drawing.Point(26, 6);
            this.addPathVarLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.addPathVarLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.addPathVarLabel.Name = "addPathVarLabel";
            this.addPathVarLabel.Size = new System.Drawing.Size(89, 13);
            this.addPathVarLabel.TabIndex = 4;
            this.addPathVarLabel.Text = "addPathVarLabel";
            // 
            // addPathVarPictureBox
            // 
            this.addPathVarPictureBox.Location = new System.Drawing.Point(2, 2);
            this.addPathVarPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.addPathVarPictureBox.Name = "addPathVarPictureBox";
            this.addPathVarPictureBox.Size = new System.Drawing.Size(19, 20);
            this.addPathVarPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.addPathVarPictureBox.TabIndex = 4;
            this.addPathVarPictureBox.TabStop = false;
            // 
            // startWsPanel
            // 
            this.startWsPanel.AutoScroll = true;
            this.startWsPanel.Controls.Add(this.startWsLabel);
            this.startWsPanel.Controls.Add(this.startWsPictureBox);
            this.startWsPanel.Location = new System.Drawing.Point(8, 283);
            this.startWsPanel.Margin = new System.Windows.Forms.Padding(2);
            this.startWsPanel.Name = "startWsPanel";
            this.startWsPanel.Size = new System.Drawing.Size(418, 25);
            this.startWsPanel.TabIndex = 4;
            this.startWsPanel.Visible = false;
            // 
            // startWsLabel
            // 
            this.startWsLabel.AutoSize = true;
            this.startWsLabel.Location = new System.Drawing.Point(26, 6);
            this.startWsLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.startWsLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.startWsLabel.Name = "startWsLabel";
            this.startWsLabel.Size = new System.Drawing.Size(69, 13);
            this.startWsLabel.TabIndex = 4;
            this.startWsLabel.Text = "startWsLabel";
            // 
            // startWsPictureBox
            // 
            this.startWsPictureBox.Location = new System.Drawing.Point(2, 2);
            this.startWsPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.startWsPictureBox.Name = "startWsPictureBox";
            this.startWsPictureBox.Size = new System.Drawing.Size(19, 20);
            this.startWsPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.startWsPictureBox.TabIndex = 4;
            this.startWsPictureBox.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(370, 313);
            this.okButton.Margin = new System.Windows.Forms.Padding(2);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(56, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "O&K";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Visible = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // setTrustCertPanel
            // 
            this.setTrustCertPanel.AutoScroll = true;
            this.setTrustCertPanel.Controls.Add(this.setTrustCertLabel);
            this.setTrustCertPanel.Controls.Add(this.setTrustCertPictureBox);
            this.setTrustCertPanel.Location = new System.Drawing.Point(8, 132);
            this.setTrustCertPanel.Margin = new System.Windows.Forms.Padding(2);
            this.setTrustCertPanel.Name = "setTrustCertPanel";
            this.setTrustCertPanel.Size = new System.Drawing.Size(418, 25);
            this.setTrustCertPanel.TabIndex = 10;
            this.setTrustCertPanel.Visible = false;
            // 
            // setTrustCertLabel
            // 
            this.setTrustCertLabel.AutoSize = true;
            this.setTrustCertLabel.Location = new System.Drawing.Point(26, 6);
            this.setTrustCertLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.setTrustCertLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.setTrustCertLabel.Name = "setTrustCertLabel";
            this.setTrustCertLabel.Size = new System.Drawing.Size(90, 13);
            this.setTrustCertLabel.TabIndex = 0;
            this.setTrustCertLabel.Text = "setTrustCertLabel";
            // 
            // setTrustCertPictureBox
            // 
            this.setTrustCertPictureBox.Location = new System.Drawing.Point(2, 2);
            this.setTrustCertPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.setTrustCertPictureBox.Name = "setTrustCertPictureBox";
            this.setTrustCertPictureBox.Size = new System.Drawing.Size(19, 20);
            this.setTrustCertPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.setTrustCertPictureBox.TabIndex = 4;
            this.setTrustCertPictureBox.TabStop = false;
            // 
            // setPerCertPanel
            // 
            this.setPerCertPanel.AutoScroll = true;
            this.setPerCertPanel.Controls.Add(this.setPerCertLabel);
            this.setPerCertPanel.Controls.Add(this.setPerCertPictureBox);
            this.setPerCertPanel.Location = new System.Drawing.Point(8, 162);
            this.setPerCertPanel.Margin = new System.Windows.Forms.Padding(2);
            this.setPerCertPanel.Name = "setPerCertPanel";
            this.setPerCertPanel.Size = new System.Drawing.Size(418, 25);
            this.setPerCertPanel.TabIndex = 11;
            this.setPerCertPanel.Visible = false;
            // 
            // setPerCertLabel
            // 
            this.setPerCertLabel.AutoSize = true;
            this.setPerCertLabel.Location = new System.Drawing.Point(26, 6);
            this.setPerCertLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.setPerCertLabel.MaximumSize = new System.Drawing.Size(338, 0);
            this.setPerCertLabel.Name = "setPerCertLabel";
            this.setPerCertLabel.Size = new System.Drawing.Size(82, 13);
            this.setPerCertLabel.TabIndex = 4;
            this.setPerCertLabel.Text = "setPerCertLabel";
            // 
            // setPerCertPictureBox
            // 
            this.setPerCertPictureBox.Location = new System.Drawing.Point(2, 2);
            this.setPerCertPictureBox.Margin = new System.Windows.Forms.Padding(2);
            this.setPerCertPictureBox.Name = "setPerCertPictureBox";
            this.setPerCertPictureBox.Size = new System.Drawing.Size(19, 20);
            this.setPerCertPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.setPerCertPictureBox.TabIndex = 4;
            this.setPerCertPictureBox.TabStop = false;
            // 
            // addDomainButton
            // 
            this.addDomainButton.Location = new System.Drawing.Point(62, 72);
            this.addDomainButton.Margin = new System.Windows.Forms.Padding(2);
            this.addDomainButton.Name = "addDomainButton";
            this.addDomainButton.Size = new System.Drawing.Size(100, 36);
            this.addDomainButton.TabIndex = 2;
            this.addDomainButton.Text = "Add Domain";
            this.addDomainButton.UseVisualStyleBackColor = true;
            this.addDomainButton.Click += new System.EventHandler(this.addDomainButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.originDomainsGroupBox);
            this.panel1.Controls.Add(this.nextButton);
            this.panel1.Controls.Add(this.updateGroupBox);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 373);
            this.panel1.TabIndex = 44;
            // 
            // originDomainsGroupBox
            // 
            this.originDomainsGroupBox.Controls.Add(this.remoteDomainListBox);
            this.originDomainsGroupBox.Controls.Add(this.remoteDomainLabel);
            this.originDomainsGroupBox.Controls.Add(this.remoteDomainTextBox);
            this.originDomainsGroupBox.Controls.Add(this.removeSelectedButton);
            this.originDomainsGroupBox.Controls.Add(this.addDomainButton);
            this.originDomainsGroupBox.Location = new System.Drawing.Point(9, 138);
            this.originDomainsGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.originDomainsGroupBox.Name = "originDomainsGroupBox";
            this.originDomainsGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.originDomainsGroupBox.Size = new System.Drawing.Size(332, 203);
            this.originDomainsGroupBox.TabIndex = 2;
            this.originDomainsGroupBox.TabStop = false;
            this.originDomainsGroupBox.Text = "Origin Domains";
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(267, 346);
            this.nextButton.Margin = new System.Windows.Forms.Padding(2);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(56, 23);
            this.nextButton.TabIndex = 0;
            this.nextButton.Text = "Next";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // PiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 379);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.subsPanelsContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PiForm";
            this.ShowInTaskbar = false;
            this.Text = "WebScan - Post-Install Config";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PiForm_FormClosing);
            this.Load += new System.EventHandler(this.PiForm_Load);
            this.Shown += new System.EventHandler(this.PiForm_Shown);
            this.updateGroupBox.ResumeLayout(false);
            this.updateGroupBox.PerformLayout();
            this.regKeyPanel.ResumeLayout(false);
            this.regKeyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.regKeyPictureBox)).EndInit();
            this.updateXmlPanel.ResumeLayout(false);
            this.updateXmlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updateXmlPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.copyConfigPanel.ResumeLayout(false);
            this.copyConfigPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.copyConfigPictureBox)).EndInit();
            this.subsPanelsContainer.ResumeLayout(false);
            this.addUrlAclPanel.ResumeLayout(false);
            this.addUrlAclPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addUrlAclPictureBox)).EndInit();
            this.setOriginPanel.ResumeLayout(false);
            this.setOriginPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setOriginPictureBox)).EndInit();
            this.bindCertPanel.ResumeLayout(false);
            this.bindCertPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindCertPictureBox)).EndInit();
            this.addPathVarPanel.ResumeLayout(false);
            this.addPathVarPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addPathVarPictureBox)).EndInit();
            this.startWsPanel.ResumeLayout(false);
            this.startWsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startWsPictureBox)).EndInit();
            this.setTrustCertPanel.ResumeLayout(false);
            this.setTrustCertPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setTrustCertPictureBox)).EndInit();
            this.setPerCertPanel.ResumeLayout(false);
            this.setPerCertPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setPerCertPictureBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.originDomainsGroupBox.ResumeLayout(false);
            this.originDomainsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox updateGroupBox;
        private System.Windows.Forms.CheckBox checkUpdatesCheckBox;
        private System.Windows.Forms.Label updateUrlLabel;
        private System.Windows.Forms.TextBox updateUrlTextBox;
        private System.Windows.Forms.ListBox remoteDomainListBox;
        private System.Windows.Forms.Label remoteDomainLabel;
        private System.Windows.Forms.TextBox remoteDomainTextBox;
        private System.Windows.Forms.Button removeSelectedButton;
        private System.Windows.Forms.Panel regKeyPanel;
        private System.Windows.Forms.Label regKeyLabel;
        private System.Windows.Forms.PictureBox regKeyPictureBox;
        private System.Windows.Forms.Panel updateXmlPanel;
        private System.Windows.Forms.Label updateXmlLabel;
        private System.Windows.Forms.PictureBox updateXmlPictureBox;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox originDomainsGroupBox;
        private System.Windows.Forms.Button addDomainButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Panel subsPanelsContainer;
        private System.Windows.Forms.Panel addUrlAclPanel;
        private System.Windows.Forms.Label addUrlAclLabel;
        private System.Windows.Forms.PictureBox addUrlAclPictureBox;
        private System.Windows.Forms.Panel setOriginPanel;
        private System.Windows.Forms.Label setOriginLabel;
        private System.Windows.Forms.PictureBox setOriginPictureBox;
        private System.Windows.Forms.Panel bindCertPanel;
        private System.Windows.Forms.Label bindCertLabel;
        private System.Windows.Forms.PictureBox bindCertPictureBox;
        private System.Windows.Forms.Panel addPathVarPanel;
        private System.Windows.Forms.Label addPathVarLabel;
        private System.Windows.Forms.PictureBox addPathVarPictureBox;
        private System.Windows.Forms.Panel startWsPanel;
        private System.Windows.Forms.Label startWsLabel;
        private System.Windows.Forms.PictureBox startWsPictureBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel setTrustCertPanel;
        private System.Windows.Forms.Label setTrustCertLabel;
        private System.Windows.Forms.PictureBox setTrustCertPictureBox;
        private System.Windows.Forms.Panel copyConfigPanel;
        private System.Windows.Forms.Label copyConfigLabel;
        private System.Windows.Forms.PictureBox copyConfigPictureBox;
        private System.Windows.Forms.Panel setPerCertPanel;
        private System.Windows.Forms.Label setPerCertLabel;
        private System.Windows.Forms.PictureBox setPerCertPictureBox;
    }
}
