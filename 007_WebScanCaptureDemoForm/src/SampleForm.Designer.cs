using System.Windows.Forms;
using System.Drawing;

namespace WebScanCapture_DemoForm
{
    public partial class SampleForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleForm));
            this.startStopButton = new System.Windows.Forms.Button();
            this.statLabel2 = new System.Windows.Forms.Label();
            this.scanInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.scannerOsLabel2 = new System.Windows.Forms.Label();
            this.scannerReleaseLabel2 = new System.Windows.Forms.Label();
            this.scannerApiLabel2 = new System.Windows.Forms.Label();
            this.scannerSnLabel2 = new System.Windows.Forms.Label();
            this.scannerModelLabel2 = new System.Windows.Forms.Label();
            this.scannerMakeLabel2 = new System.Windows.Forms.Label();
            this.scannerMakeLabel1 = new System.Windows.Forms.Label();
            this.scannerOsLabel1 = new System.Windows.Forms.Label();
            this.scannerModelLabel1 = new System.Windows.Forms.Label();
            this.scannerReleaseLabel1 = new System.Windows.Forms.Label();
            this.scannerApiLabel1 = new System.Windows.Forms.Label();
            this.scannerSnLabel1 = new System.Windows.Forms.Label();
            this.scanItemsGroupBox = new System.Windows.Forms.GroupBox();
            this.btnSaveImages = new System.Windows.Forms.Button();
            this.seqNumLabel2 = new System.Windows.Forms.Label();
            this.micrLabel2 = new System.Windows.Forms.Label();
            this.scanItemLabel = new System.Windows.Forms.Label();
            this.scanItemComboBox = new System.Windows.Forms.ComboBox();
            this.micrLabel1 = new System.Windows.Forms.Label();
            this.seqNumLabel1 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.statLabel1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.scanStatusGroupBox = new System.Windows.Forms.GroupBox();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.networkUrlLabel = new System.Windows.Forms.Label();
            this.networkUrlTextBox = new System.Windows.Forms.TextBox();
            this.frankLabel = new System.Windows.Forms.Label();
            this.frankCheckBox = new System.Windows.Forms.CheckBox();
            this.zeroFillLabel = new System.Windows.Forms.Label();
            this.zeroFillTextBox = new System.Windows.Forms.TextBox();
            this.seqIncLabel = new System.Windows.Forms.Label();
            this.seqIncTextBox = new System.Windows.Forms.TextBox();
            this.seqStartLabel = new System.Windows.Forms.Label();
            this.seqStartTextBox = new System.Windows.Forms.TextBox();
            this.endorseOffsetLabel = new System.Windows.Forms.Label();
            this.endorseOffsetTextBox = new System.Windows.Forms.TextBox();
            this.endorseTxtLabel = new System.Windows.Forms.Label();
            this.endorseTxtTextBox = new System.Windows.Forms.TextBox();
            this.scannerTypeLabel = new System.Windows.Forms.Label();
            this.scannerTypeComboBox = new System.Windows.Forms.ComboBox();
            this.scanInfoGroupBox.SuspendLayout();
            this.scanItemsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.scanStatusGroupBox.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // startStopButton
            // 
            this.startStopButton.BackColor = System.Drawing.Color.LawnGreen;
            this.startStopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.startStopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startStopButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.startStopButton.Location = new System.Drawing.Point(44, 246);
            this.startStopButton.Margin = new System.Windows.Forms.Padding(2);
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.Size = new System.Drawing.Size(160, 33);
            this.startStopButton.TabIndex = 68;
            this.startStopButton.Text = "Start Scan";
            this.startStopButton.UseVisualStyleBackColor = false;
            this.startStopButton.Click += new System.EventHandler(this.startStopButton_Click);
            // 
            // statLabel2
            // 
            this.statLabel2.AutoSize = true;
            this.statLabel2.Location = new System.Drawing.Point(76, 31);
            this.statLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.statLabel2.Name = "statLabel2";
            this.statLabel2.Size = new System.Drawing.Size(79, 13);
            this.statLabel2.TabIndex = 1;
            this.statLabel2.Text = "Not Connected";
            // 
            // scanInfoGroupBox
            // 
            this.scanInfoGroupBox.Controls.Add(this.scannerOsLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerReleaseLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerApiLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerSnLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerModelLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerMakeLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerMakeLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerOsLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerModelLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerReleaseLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerApiLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerSnLabel1);
            this.scanInfoGroupBox.Location = new System.Drawing.Point(338, 80);
            this.scanInfoGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanInfoGroupBox.Name = "scanInfoGroupBox";
            this.scanInfoGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.scanInfoGroupBox.Size = new System.Drawing.Size(240, 136);
            this.scanInfoGroupBox.TabIndex = 64;
            this.scanInfoGroupBox.TabStop = false;
            this.scanInfoGroupBox.Text = "Scanner Info:";
            // 
            // scannerOsLabel2
            // 
            this.scannerOsLabel2.AutoSize = true;
            this.scannerOsLabel2.Location = new System.Drawing.Point(88, 90);
            this.scannerOsLabel2.Name = "scannerOsLabel2";
            this.scannerOsLabel2.Size = new System.Drawing.Size(90, 13);
            this.scannerOsLabel2.TabIndex = 80;
            this.scannerOsLabel2.Text = "scannerOsLabel2";
            // 
            // scannerReleaseLabel2
            // 
            this.scannerReleaseLabel2.AutoSize = true;
            this.scannerReleaseLabel2.Location = new System.Drawing.Point(88, 76);
            this.scannerReleaseLabel2.Name = "scannerReleaseLabel2";
            this.scannerReleaseLabel2.Size = new System.Drawing.Size(116, 13);
            this.scannerReleaseLabel2.TabIndex = 79;
            this.scannerReleaseLabel2.Text = "scannerReleaseLabel2";
            // 
            // scannerApiLabel2
            // 
            this.scannerApiLabel2.AutoSize = true;
            this.scannerApiLabel2.Location = new System.Drawing.Point(88, 63);
            this.scannerApiLabel2.Name = "scannerApiLabel2";
            this.scannerApiLabel2.Size = new System.Drawing.Size(92, 13);
            this.scannerApiLabel2.TabIndex = 78;
            this.scannerApiLabel2.Text = "scannerApiLabel2";
            // 
            // scannerSnLabel2
            // 
            this.scannerSnLabel2.AutoSize = true;
            this.scannerSnLabel2.Location = new System.Drawing.Point(88, 49);
            this.scannerSnLabel2.Name = "scannerSnLabel2";
            this.scannerSnLabel2.Size = new System.Drawing.Size(90, 13);
            this.scannerSnLabel2.TabIndex = 77;
            this.scannerSnLabel2.Text = "scannerSnLabel2";
            // 
            // scannerModelLabel2
            // 
            this.scannerModelLabel2.AutoSize = true;
            this.scannerModelLabel2.Location = new System.Drawing.Point(88, 35);
            this.scannerModelLabel2.Name = "scannerModelLabel2";
            this.scannerModelLabel2.Size = new System.Drawing.Size(106, 13);
            this.scannerModelLabel2.TabIndex = 76;
            this.scannerModelLabel2.Text = "scannerModelLabel2";
            // 
            // scannerMakeLabel2
            // 
            this.scannerMakeLabel2.AutoSize = true;
            this.scannerMakeLabel2.Location = new System.Drawing.Point(88, 21);
            this.scannerMakeLabel2.Name = "scannerMakeLabel2";
            this.scannerMakeLabel2.Size = new System.Drawing.Size(104, 13);
            this.scannerMakeLabel2.TabIndex = 75;
            this.scannerMakeLabel2.Text = "scannerMakeLabel2";
            // 
            // scannerMakeLabel1
            // 
            this.scannerMakeLabel1.AutoSize = true;
            this.scannerMakeLabel1.Location = new System.Drawing.Point(46, 21);
            this.scannerMakeLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerMakeLabel1.Name = "scannerMakeLabel1";
            this.scannerMakeLabel1.Size = new System.Drawing.Size(37, 13);
            this.scannerMakeLabel1.TabIndex = 69;
            this.scannerMakeLabel1.Text = "Make:";
            // 
            // scannerOsLabel1
            // 
            this.scannerOsLabel1.AutoSize = true;
            this.scannerOsLabel1.Location = new System.Drawing.Point(57, 90);
            this.scannerOsLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerOsLabel1.Name = "scannerOsLabel1";
            this.scannerOsLabel1.Size = new System.Drawing.Size(25, 13);
            this.scannerOsLabel1.TabIndex = 74;
            this.scannerOsLabel1.Text = "OS:";
            // 
            // scannerModelLabel1
            // 
            this.scannerModelLabel1.AutoSize = true;
            this.scannerModelLabel1.Location = new System.Drawing.Point(44, 35);
            this.scannerModelLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerModelLabel1.Name = "scannerModelLabel1";
            this.scannerModelLabel1.Size = new System.Drawing.Size(39, 13);
            this.scannerModelLabel1.TabIndex = 70;
            this.scannerModelLabel1.Text = "Model:";
            // 
            // scannerReleaseLabel1
            // 
            this.scannerReleaseLabel1.AutoSize = true;
            this.scannerReleaseLabel1.Location = new System.Drawing.Point(33, 76);
            this.scannerReleaseLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerReleaseLabel1.Name = "scannerReleaseLabel1";
            this.scannerReleaseLabel1.Size = new System.Drawing.Size(49, 13);
            this.scannerReleaseLabel1.TabIndex = 73;
            this.scannerReleaseLabel1.Text = "Release:";
            // 
            // scannerApiLabel1
            // 
            this.scannerApiLabel1.AutoSize = true;
            this.scannerApiLabel1.Location = new System.Drawing.Point(37, 63);
            this.scannerApiLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerApiLabel1.Name = "scannerApiLabel1";
            this.scannerApiLabel1.Size = new System.Drawing.Size(46, 13);
            this.scannerApiLabel1.TabIndex = 72;
            this.scannerApiLabel1.Text = "API Ver:";
            // 
            // scannerSnLabel1
            // 
            this.scannerSnLabel1.AutoSize = true;
            this.scannerSnLabel1.Location = new System.Drawing.Point(4, 49);
            this.scannerSnLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerSnLabel1.Name = "scannerSnLabel1";
            this.scannerSnLabel1.Size = new System.Drawing.Size(76, 13);
            this.scannerSnLabel1.TabIndex = 71;
            this.scannerSnLabel1.Text = "Serial Number:";
            // 
            // scanItemsGroupBox
            // 
            this.scanItemsGroupBox.Controls.Add(this.btnSaveImages);
            this.scanItemsGroupBox.Controls.Add(this.seqNumLabel2);
            this.scanItemsGroupBox.Controls.Add(this.micrLabel2);
            this.scanItemsGroupBox.Controls.Add(this.scanItemLabel);
            this.scanItemsGroupBox.Controls.Add(this.scanItemComboBox);
            this.scanItemsGroupBox.Controls.Add(this.micrLabel1);
            this.scanItemsGroupBox.Controls.Add(this.seqNumLabel1);
            this.scanItemsGroupBox.Location = new System.Drawing.Point(248, 221);
            this.scanItemsGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanItemsGroupBox.Name = "scanItemsGroupBox";
            this.scanItemsGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.scanItemsGroupBox.Size = new System.Drawing.Size(330, 87);
            this.scanItemsGroupBox.TabIndex = 67;
            this.scanItemsGroupBox.TabStop = false;
            this.scanItemsGroupBox.Text = "Scan Items";
            // 
            // btnSaveImages
            // 
            this.btnSaveImages.Enabled = false;
            this.btnSaveImages.Location = new System.Drawing.Point(208, 19);
            this.btnSaveImages.Name = "btnSaveImages";
            this.btnSaveImages.Size = new System.Drawing.Size(92, 21);
            this.btnSaveImages.TabIndex = 40;
            this.btnSaveImages.Text = "Save Images";
            this.btnSaveImages.UseVisualStyleBackColor = true;
            this.btnSaveImages.Click += new System.EventHandler(this.btnSaveImages_Click);
            // 
            // seqNumLabel2
            // 
            this.seqNumLabel2.AutoSize = true;
            this.seqNumLabel2.Location = new System.Drawing.Point(89, 61);
            this.seqNumLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.seqNumLabel2.Name = "seqNumLabel2";
            this.seqNumLabel2.Size = new System.Drawing.Size(78, 13);
            this.seqNumLabel2.TabIndex = 39;
            this.seqNumLabel2.Text = "seqNumLabel2";
            // 
            // micrLabel2
            // 
            this.micrLabel2.AutoSize = true;
            this.micrLabel2.Location = new System.Drawing.Point(89, 43);
            this.micrLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.micrLabel2.Name = "micrLabel2";
            this.micrLabel2.Size = new System.Drawing.Size(58, 13);
            this.micrLabel2.TabIndex = 38;
            this.micrLabel2.Text = "micrLabel2";
            // 
            // scanItemLabel
            // 
            this.scanItemLabel.AutoSize = true;
            this.scanItemLabel.Location = new System.Drawing.Point(7, 23);
            this.scanItemLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scanItemLabel.Name = "scanItemLabel";
            this.scanItemLabel.Size = new System.Drawing.Size(78, 13);
            this.scanItemLabel.TabIndex = 37;
            this.scanItemLabel.Text = "Select an Item:";
            // 
            // scanItemComboBox
            // 
            this.scanItemComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scanItemComboBox.FormattingEnabled = true;
            this.scanItemComboBox.Location = new System.Drawing.Point(92, 19);
            this.scanItemComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanItemComboBox.Name = "scanItemComboBox";
            this.scanItemComboBox.Size = new System.Drawing.Size(92, 21);
            this.scanItemComboBox.TabIndex = 36;
            this.scanItemComboBox.SelectedIndexChanged += new System.EventHandler(this.scanItemComboBox_SelectedIndexChanged);
            // 
            // micrLabel1
            // 
            this.micrLabel1.AutoSize = true;
            this.micrLabel1.Location = new System.Drawing.Point(48, 43);
            this.micrLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.micrLabel1.Name = "micrLabel1";
            this.micrLabel1.Size = new System.Drawing.Size(37, 13);
            this.micrLabel1.TabIndex = 34;
            this.micrLabel1.Text = "MICR:";
            // 
            // seqNumLabel1
            // 
            this.seqNumLabel1.AutoSize = true;
            this.seqNumLabel1.Location = new System.Drawing.Point(16, 61);
            this.seqNumLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.seqNumLabel1.Name = "seqNumLabel1";
            this.seqNumLabel1.Size = new System.Drawing.Size(69, 13);
            this.seqNumLabel1.TabIndex = 35;
            this.seqNumLabel1.Text = "Sequence #:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox2.Location = new System.Drawing.Point(296, 313);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(282, 127);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 66;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.Location = new System.Drawing.Point(9, 313);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(282, 127);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 65;
            this.pictureBox1.TabStop = false;
            // 
            // statLabel1
            // 
            this.statLabel1.AutoSize = true;
            this.statLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statLabel1.Location = new System.Drawing.Point(27, 31);
            this.statLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.statLabel1.Name = "statLabel1";
            this.statLabel1.Size = new System.Drawing.Size(47, 13);
            this.statLabel1.TabIndex = 0;
            this.statLabel1.Text = "Status:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // scanStatusGroupBox
            // 
            this.scanStatusGroupBox.Controls.Add(this.statLabel1);
            this.scanStatusGroupBox.Controls.Add(this.statLabel2);
            this.scanStatusGroupBox.Location = new System.Drawing.Point(338, 10);
            this.scanStatusGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanStatusGroupBox.Name = "scanStatusGroupBox";
            this.scanStatusGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.scanStatusGroupBox.Size = new System.Drawing.Size(240, 66);
            this.scanStatusGroupBox.TabIndex = 63;
            this.scanStatusGroupBox.TabStop = false;
            this.scanStatusGroupBox.Text = "Scanner Status";
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.Controls.Add(this.networkUrlLabel);
            this.settingsGroupBox.Controls.Add(this.networkUrlTextBox);
            this.settingsGroupBox.Controls.Add(this.frankLabel);
            this.settingsGroupBox.Controls.Add(this.frankCheckBox);
            this.settingsGroupBox.Controls.Add(this.zeroFillLabel);
            this.settingsGroupBox.Controls.Add(this.zeroFillTextBox);
            this.settingsGroupBox.Controls.Add(this.seqIncLabel);
            this.settingsGroupBox.Controls.Add(this.seqIncTextBox);
            this.settingsGroupBox.Controls.Add(this.seqStartLabel);
            this.settingsGroupBox.Controls.Add(this.seqStartTextBox);
            this.settingsGroupBox.Controls.Add(this.endorseOffsetLabel);
            this.settingsGroupBox.Controls.Add(this.endorseOffsetTextBox);
            this.settingsGroupBox.Controls.Add(this.endorseTxtLabel);
            this.settingsGroupBox.Controls.Add(this.endorseTxtTextBox);
            this.settingsGroupBox.Controls.Add(this.scannerTypeLabel);
            this.settingsGroupBox.Controls.Add(this.scannerTypeComboBox);
            this.settingsGroupBox.Location = new System.Drawing.Point(9, 10);
            this.settingsGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.settingsGroupBox.Size = new System.Drawing.Size(324, 206);
            this.settingsGroupBox.TabIndex = 62;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "Settings";
            // 
            // networkUrlLabel
            // 
            this.networkUrlLabel.AutoSize = true;
            this.networkUrlLabel.Location = new System.Drawing.Point(67, 180);
            this.networkUrlLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.networkUrlLabel.Name = "networkUrlLabel";
            this.networkUrlLabel.Size = new System.Drawing.Size(103, 13);
            this.networkUrlLabel.TabIndex = 15;
            this.networkUrlLabel.Text = "Network Scan URL:";
            // 
            // networkUrlTextBox
            // 
            this.networkUrlTextBox.Location = new System.Drawing.Point(170, 177);
            this.networkUrlTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.networkUrlTextBox.Name = "networkUrlTextBox";
            this.networkUrlTextBox.Size = new System.Drawing.Size(140, 20);
            this.networkUrlTextBox.TabIndex = 14;
            this.networkUrlTextBox.Text = "http://localhost:8080";
            // 
            // frankLabel
            // 
            this.frankLabel.AutoSize = true;
            this.frankLabel.Location = new System.Drawing.Point(115, 88);
            this.frankLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.frankLabel.Name = "frankLabel";
            this.frankLabel.Size = new System.Drawing.Size(51, 13);
            this.frankLabel.TabIndex = 13;
            this.frankLabel.Text = "Franking:";
            // 
            // frankCheckBox
            // 
            this.frankCheckBox.AutoSize = true;
            this.frankCheckBox.Location = new System.Drawing.Point(170, 87);
            this.frankCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.frankCheckBox.Name = "frankCheckBox";
            this.frankCheckBox.Size = new System.Drawing.Size(65, 17);
            this.frankCheckBox.TabIndex = 12;
            this.frankCheckBox.Text = "Enabled";
            this.frankCheckBox.UseVisualStyleBackColor = true;
            // 
            // zeroFillLabel
            // 
            this.zeroFillLabel.AutoSize = true;
            this.zeroFillLabel.Location = new System.Drawing.Point(82, 157);
            this.zeroFillLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.zeroFillLabel.Name = "zeroFillLabel";
            this.zeroFillLabel.Size = new System.Drawing.Size(83, 13);
            this.zeroFillLabel.TabIndex = 11;
            this.zeroFillLabel.Text = "Zero Fill Length:";
            // 
            // zeroFillTextBox
            // 
            this.zeroFillTextBox.Location = new System.Drawing.Point(170, 155);
            this.zeroFillTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.zeroFillTextBox.Name = "zeroFillTextBox";
            this.zeroFillTextBox.Size = new System.Drawing.Size(32, 20);
            this.zeroFillTextBox.TabIndex = 10;
            this.zeroFillTextBox.Text = "0";
            // 
            // seqIncLabel
            // 
            this.seqIncLabel.AutoSize = true;
            this.seqIncLabel.Location = new System.Drawing.Point(59, 134);
            this.seqIncLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.seqIncLabel.Name = "seqIncLabel";
            this.seqIncLabel.Size = new System.Drawing.Size(109, 13);
            this.seqIncLabel.TabIndex = 9;
            this.seqIncLabel.Text = "Sequence Increment:";
            // 
            // seqIncTextBox
            // 
            this.seqIncTextBox.Location = new System.Drawing.Point(170, 132);
            this.seqIncTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.seqIncTextBox.Name = "seqIncTextBox";
            this.seqIncTextBox.Size = new System.Drawing.Size(32, 20);
            this.seqIncTextBox.TabIndex = 8;
            this.seqIncTextBox.Text = "1";
            // 
            // seqStartLabel
            // 
            this.seqStartLabel.AutoSize = true;
            this.seqStartLabel.Location = new System.Drawing.Point(83, 111);
            this.seqStartLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.seqStartLabel.Name = "seqStartLabel";
            this.seqStartLabel.Size = new System.Drawing.Size(84, 13);
            this.seqStartLabel.TabIndex = 7;
            this.seqStartLabel.Text = "Sequence Start:";
            // 
            // seqStartTextBox
            // 
            this.seqStartTextBox.Location = new System.Drawing.Point(170, 109);
            this.seqStartTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.seqStartTextBox.Name = "seqStartTextBox";
            this.seqStartTextBox.Size = new System.Drawing.Size(84, 20);
            this.seqStartTextBox.TabIndex = 6;
            this.seqStartTextBox.Text = "12345";
            // 
            // endorseOffsetLabel
            // 
            this.endorseOffsetLabel.AutoSize = true;
            this.endorseOffsetLabel.Location = new System.Drawing.Point(62, 67);
            this.endorseOffsetLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.endorseOffsetLabel.Name = "endorseOffsetLabel";
            this.endorseOffsetLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.endorseOffsetLabel.Size = new System.Drawing.Size(103, 13);
            this.endorseOffsetLabel.TabIndex = 5;
            this.endorseOffsetLabel.Text = "Endorsement Offset:";
            // 
            // endorseOffsetTextBox
            // 
            this.endorseOffsetTextBox.Location = new System.Drawing.Point(170, 64);
            this.endorseOffsetTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.endorseOffsetTextBox.Name = "endorseOffsetTextBox";
            this.endorseOffsetTextBox.Size = new System.Drawing.Size(32, 20);
            this.endorseOffsetTextBox.TabIndex = 4;
            this.endorseOffsetTextBox.Text = "0";
            // 
            // endorseTxtLabel
            // 
            this.endorseTxtLabel.AutoSize = true;
            this.endorseTxtLabel.Location = new System.Drawing.Point(70, 44);
            this.endorseTxtLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.endorseTxtLabel.Name = "endorseTxtLabel";
            this.endorseTxtLabel.Size = new System.Drawing.Size(96, 13);
            this.endorseTxtLabel.TabIndex = 3;
            this.endorseTxtLabel.Text = "Endorsement Text:";
            // 
            // endorseTxtTextBox
            // 
            this.endorseTxtTextBox.Location = new System.Drawing.Point(170, 42);
            this.endorseTxtTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.endorseTxtTextBox.Name = "endorseTxtTextBox";
            this.endorseTxtTextBox.Size = new System.Drawing.Size(140, 20);
            this.endorseTxtTextBox.TabIndex = 2;
            this.endorseTxtTextBox.Text = "Sample Text - <C>";
            // 
            // scannerTypeLabel
            // 
            this.scannerTypeLabel.AutoSize = true;
            this.scannerTypeLabel.Location = new System.Drawing.Point(90, 20);
            this.scannerTypeLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerTypeLabel.Name = "scannerTypeLabel";
            this.scannerTypeLabel.Size = new System.Drawing.Size(77, 13);
            this.scannerTypeLabel.TabIndex = 1;
            this.scannerTypeLabel.Text = "Scanner Type:";
            // 
            // scannerTypeComboBox
            // 
            this.scannerTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scannerTypeComboBox.FormattingEnabled = true;
            this.scannerTypeComboBox.Items.AddRange(new object[] {
            "== CHOOSE SCANNER ==",
            "Panini VisionX",
            "Digital Check TellerScan",
            "Canon CR-135 & CR-190",
            "Canon CR-180",
            "Canon CR-50 & CR-80",
            "Burroughs SmartSource",
            "Panini I:Deal",
            "Epson S2000/S9000",
            "Canon CR-25 & CR-55",
            "Epson TM-S1000",
            "Canon CR-120 & CR-150",
            "RDM",
            "TWAIN UI",
            "TWAIN DLM",
            "TWAIN FXD",
            "Native Import",
            "Panini Network",
            "Panini (Legacy)",
            "DigitalCheck (Legacy)",
            "Canon CR-135 & CR-190 (Legacy)",
            "Canon CR-180 (Legacy)",
            "Canon CR-50 & CR-80 (Legacy)",
            "SmartSource (Legacy)",
            "Panini I:Deal (Legacy)",
            "Epson S2000/S9000 (Legacy)",
            "Canon CR-25 & CR-55 (Legacy)",
            "Epson TM-S1000 (Legacy)",
            "Canon CR-120 & CR-150 (Legacy)",
            "RDM (Legacy)"});
            this.scannerTypeComboBox.Location = new System.Drawing.Point(170, 17);
            this.scannerTypeComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.scannerTypeComboBox.Name = "scannerTypeComboBox";
            this.scannerTypeComboBox.Size = new System.Drawing.Size(140, 21);
            this.scannerTypeComboBox.TabIndex = 0;
            // 
            // SampleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 449);
            this.Controls.Add(this.startStopButton);
            this.Controls.Add(this.scanInfoGroupBox);
            this.Controls.Add(this.scanItemsGroupBox);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.scanStatusGroupBox);
            this.Controls.Add(this.settingsGroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SampleForm";
            this.Text = "WebScan Capture Scanner Test";
            this.Load += new System.EventHandler(this.SampleForm_Load);
            this.scanInfoGroupBox.ResumeLayout(false);
            this.scanInfoGroupBox.PerformLayout();
            this.scanItemsGroupBox.ResumeLayout(false);
            this.scanItemsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.scanStatusGroupBox.ResumeLayout(false);
            this.scanStatusGroupBox.PerformLayout();
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button startStopButton;
        private System.Windows.Forms.Label statLabel2;
        private System.Windows.Forms.GroupBox scanInfoGroupBox;
        private System.Windows.Forms.Label scannerMakeLabel1;
        private System.Windows.Forms.Label scannerOsLabel1;
        private System.Windows.Forms.Label scannerModelLabel1;
        private System.Windows.Forms.Label scannerReleaseLabel1;
        private System.Windows.Forms.Label scannerApiLabel1;
        private System.Windows.Forms.Label scannerSnLabel1;
        private System.Windows.Forms.GroupBox scanItemsGroupBox;
        private System.Windows.Forms.Label scanItemLabel;
        private System.Windows.Forms.ComboBox scanItemComboBox;
        private System.Windows.Forms.Label micrLabel1;
        private System.Windows.Forms.Label seqNumLabel1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label statLabel1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox scanStatusGroupBox;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.Label networkUrlLabel;
        private System.Windows.Forms.TextBox networkUrlTextBox;
        private System.Windows.Forms.Label frankLabel;
        private System.Windows.Forms.CheckBox frankCheckBox;
        private System.Windows.Forms.Label zeroFillLabel;
        private System.Windows.Forms.TextBox zeroFillTextBox;
        private System.Windows.Forms.Label seqIncLabel;
        private System.Windows.Forms.TextBox seqIncTextBox;
        private System.Windows.Forms.Label seqStartLabel;
        private System.Windows.Forms.TextBox seqStartTextBox;
        private System.Windows.Forms.Label endorseOffsetLabel;
        private System.Windows.Forms.TextBox endorseOffsetTextBox;
        private System.Windows.Forms.Label endorseTxtLabel;
        private System.Windows.Forms.TextBox endorseTxtTextBox;
        private System.Windows.Forms.Label scannerTypeLabel;
        private System.Windows.Forms.ComboBox scannerTypeComboBox;
        private System.Windows.Forms.Label scannerOsLabel2;
        private System.Windows.Forms.Label scannerReleaseLabel2;
        private System.Windows.Forms.Label scannerApiLabel2;
        private System.Windows.Forms.Label scannerSnLabel2;
        private System.Windows.Forms.Label scannerModelLabel2;
        private System.Windows.Forms.Label scannerMakeLabel2;
        private System.Windows.Forms.Label micrLabel2;
        private System.Windows.Forms.Label seqNumLabel2;
        private System.Windows.Forms.Button btnSaveImages;
    }
}
