using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WebScanCapture_PostInstallCA.Resources;

namespace WebScanCapture_PostInstallCA
{
    public partial class PiForm : Form
    {
        /// <summary>
        /// Certificate hash that BindSslCerts passes to netsh as certhash when it binds ipPort.
        /// netsh finds the certificate by this hash, by default in the local machine Personal
        /// store, and AddPersonalCert fills that store earlier in the sequence.
        /// </summary>
        private string thumbString = "52d4a2cb1f1123eb1f38fd23539650348feb78da";
        /// <summary>
        /// Loopback address and port of the HTTPS binding. BindSslCerts builds its netsh command
        /// from this field, but AddUrlAcl, IsBound and DeleteBinding spell the port 58080 as
        /// literals, so a port change has to be made in all four places.
        /// </summary>
        private readonly string ipPort = "127.0.0.1:58080";

        #region Fields
        /// <summary>
        /// System-menu command id of the Close item. EnableMenuItem greys or restores it by this
        /// id, and the title-bar close box follows the menu item's state.
        /// </summary>
        private const uint SC_CLOSE = 0xF060;

        /// <summary>
        /// Built once from GlobalVars.CultureString. It is given to the UI thread in the
        /// constructor and to every worker thread before Start, so culture-dependent text and
        /// formatting match on both threads.
        /// </summary>
        private CultureInfo cultureInfo;
        /// <summary>
        /// Folder of the running assembly. Source config files, the images under img, the
        /// certificates under certs, the shortcut icon and the Path entry are all built from it, so
        /// every step depends on it being set in Load.
        /// </summary>
        private string rootDir;
        /// <summary>
        /// Full path of the main executable. StartWebScan starts it and CreateAdminShortcut uses it
        /// as the shortcut target.
        /// </summary>
        private string wsExePath;
        /// <summary>
        /// Folder that holds PostInstall.log. Load creates it before opening the log.
        /// </summary>
        private string postInstallDir;
        /// <summary>
        /// Path of the append-only log. The copy-config error text also shows it, so a user is
        /// pointed to the details.
        /// </summary>
        private string logPath;
        /// <summary>
        /// Writer opened in Load and used by both the UI thread and the worker. Its buffered lines
        /// are only released in PiForm_FormClosing, so entries can sit in memory until the form
        /// closes.
        /// </summary>
        private StreamWriter logWriter;
        /// <summary>
        /// Difference between the form's outer width and its client width, measured once in Load.
        /// Adding it to a panel's width sizes the form so that panel fills the client area;
        /// heightMod does the same for height.
        /// </summary>
        private int widthMod;
        private int heightMod;
        /// <summary>
        /// True when an earlier install is found, through permset.xml or the old registry key,
        /// unless CheckForLegacyEncryption resets it. Update runs skip page one, keep the existing
        /// updater and domain files unless an answer file is present, and skip the Path step.
        /// </summary>
        private bool isUpdate;
        /// <summary>
        /// Set by SetAnswerFileVals as soon as the answer file exists, even if reading its values
        /// fails later. On an update it makes SetUpdateXml and SetOriginPolicy rewrite their files.
        /// </summary>
        private bool answerFilePresent;
        /// <summary>
        /// Worker that runs RunPostInstallSubs. It is started from Load for quiet and update runs
        /// or from nextButton_Click otherwise, and is never joined.
        /// </summary>
        private Thread piSubsThread;
        #endregion

        #region Native Methods
        /// <summary>
        /// With bRevert false, returns the handle of the window's current system menu without
        /// resetting it, so the Close state set by EnableMenuItem sticks.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetSystemMenu")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// uEnable 1 is MF_GRAYED and 0 is MF_ENABLED. Because MF_BYCOMMAND is 0, itemId is read as
        /// a command id such as SC_CLOSE, not as a position.
        /// </summary>
        [DllImport("user32", EntryPoint = "EnableMenuItem")]
        public static extern bool EnableMenuItem(IntPtr hMenu, uint itemId, uint uEnable);
        #endregion

        #region Constructor
        /// <summary>
        /// Sets both thread cultures before InitializeComponent and SetDesignerResources run. The
        /// localized Strings texts that replace the designer's placeholders are therefore read
        /// under the configured culture.
        /// </summary>
        public PiForm()
        {
            cultureInfo = new CultureInfo(GlobalVars.CultureString);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            InitializeComponent();
            SetDesignerResources();
        }
        #endregion

        #region Events
        /// <summary>
        /// Startup logic. It must open the log before any helper that logs, set isUpdate before
        /// CheckForLegacyEncryption can revise it, and read the answer file before the quiet test
        /// and the control prefill that depend on GlobalVars.
        /// </summary>
        private void PiForm_Load(object sender,EventArgs e)
        {
            try
            {
                #region Init General Settings
                // Location is the assembly's file path, so its directory part is the install
                // folder.
                rootDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Joined with Path.Combine: Mono also starts "<rootDir>\WebScanCapture.exe", but then
                // takes the folder above rootDir for the program's own folder.
                wsExePath = Path.Combine(rootDir, "WebScanCapture.exe");

                // Reset here; only SetAnswerFileVals sets it to true.
                answerFilePresent = false;

                // CreateDirectory below also creates missing parent folders, so the whole chain
                // under CommonApplicationData appears on a first run.
                postInstallDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + 
                                    "\\WELSAVO\\WebScan\\Update";
                logPath = postInstallDir + "\\" + "PostInstall.log";

                if (!Directory.Exists(postInstallDir))
                    Directory.CreateDirectory(postInstallDir);

                // The second argument true opens the file for appending, so each run adds to the
                // same log. The writer has to exist before CheckForLegacyEncryption and
                // SetAnswerFileVals, which both write to it.
                logWriter = new StreamWriter(logPath, true);
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Post-Install loaded...");
                logWriter.WriteLine("");
                logWriter.WriteLine("");

                // A permset.xml left by an earlier run marks this run as an update. The registry
                // key is checked only when that file is missing.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                "\\WELSAVO\\WebScan\\PostInstall\\permset.xml"))
                {
                    isUpdate = true;
                }
                else
                {
                    // An older install is recognised by this key, which is deleted so later runs
                    // rely on permset.xml alone. DeleteSubKey throws, for example when the key has
                    // subkeys or access is denied; the failure is only logged and the run still
                    // counts as an update.
                    if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WebScanCapture")!=null)
                    {
                        isUpdate = true;

                        try
                        {
                            Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKey("WebScanCapture");
                        }
                        catch (Exception cE)
                        {
                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Failed to delete old reg key: " + cE.Message);
                        }
                    }
                    else
                    {
                        isUpdate = false;
                    }                
                }

                // Must come after isUpdate is set. It can only turn an update into a new install,
                // when permset.xml's crypto flag is missing or not TRUE.
                CheckForLegacyEncryption();

                // Runs before the quiet test below because the answer file can switch
                // GlobalVars.isQuiet on. It also fills UpdateURL, ChkUpdates and DomainString
                // while they are empty, before the prefill further down reads them.
                SetAnswerFileVals();
                // Only an interactive new install makes the window normal and puts it in the
                // taskbar. Quiet and update runs keep the designer's minimized, taskbar-less
                // window and go straight to the worker.
                if (!GlobalVars.isQuiet && !isUpdate)
                {
                    ShowInTaskbar = true;
                    WindowState = FormWindowState.Normal;

                    // Under Mono these two lines rebuild the form's windows with subsPanelsContainer
                    // over panel1, after which a hidden step row gets no window when it is shown. So
                    // the container goes back under page one, and the rows get their windows now.
                    subsPanelsContainer.SendToBack();
                    // The stepHandle values are never used. Reading Handle creates each row's
                    // window and each child's window as a side effect, and that side effect is all
                    // this loop does.
                    foreach (Control step in subsPanelsContainer.Controls)
                    {
                        IntPtr stepHandle = step.Handle;
                        foreach (Control part in step.Controls)
                            stepHandle = part.Handle;
                    }
                }

                #region Disable close button
                // Load runs on the UI thread, so the direct branch is the one normally taken. 1u
                // greys Close until RunPostInstallSubs passes 0u at the end of an interactive run;
                // quiet and update runs keep it greyed until the form closes.
                if (InvokeRequired)
                {
                    Invoke(new CloseIconDelegate(Del_CloseIcon), 1u);
                }
                else
                {
                    EnableMenuItem(GetSystemMenu(Handle, false), SC_CLOSE, 1u);
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Close Disabled");
                #endregion

                #region Set Form Size
                // Example: with an outer size of 450×418 around the 434×379 client area, widthMod
                // is 16 and heightMod 39. The form then becomes 352+16 by 373+39, so panel1
                // (352×373 in the designer) fills the client area.
                widthMod = Width - ClientRectangle.Width;
                heightMod = Height - ClientRectangle.Height;

                Size = new Size(panel1.Width + widthMod, panel1.Height + heightMod);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Form Size Set");
                #endregion
                #endregion

                #region Init Subroutine Completion Prep
                // Prefills the URL from GlobalVars. A null or whitespace-only value leaves the
                // designer's empty text box.
                if (GlobalVars.UpdateURL!=null && GlobalVars.UpdateURL.Trim().Length>0)
                    updateUrlTextBox.Text = GlobalVars.UpdateURL;

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Update URL Set");

                // Setting Checked to false raises checkUpdatesCheckBox_CheckedChanged, which
                // clears the URL set just above and makes the box read-only. A ChkUpdates of "n"
                // or "N" therefore always ends with no update URL on screen.
                if (GlobalVars.ChkUpdates != null && GlobalVars.ChkUpdates.ToUpper()=="N")
                    checkUpdatesCheckBox.Checked = false;

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Update Checkbox Set");

                // Only a non-blank DomainString fills the list, so an empty or missing value
                // leaves it empty. An interactive user must then add at least one domain before
                // Next succeeds.
                if (GlobalVars.DomainString != null && GlobalVars.DomainString.Trim().Length > 0)
                {
                    // Entries are separated by '|'. SetAnswerFileVals joins entries with " | ",
                    // and the Trim below removes the spaces around each one.
                    string[] remoteDomains=GlobalVars.DomainString.Split('|');

                    for (int i = 0; i < remoteDomains.Length; i++)
                    {
                        string testDomain = remoteDomains[i].Trim();

                        Uri uriRemDomain;
                        if (Uri.TryCreate(testDomain, UriKind.Absolute, out uriRemDomain) &&
                            (uriRemDomain.Scheme == Uri.UriSchemeHttp || uriRemDomain.Scheme == Uri.UriSchemeHttps || uriRemDomain.Scheme == Uri.UriSchemeFile))
                            remoteDomainListBox.Items.Add(testDomain);                        
                    }
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Domains Loaded");
                #endregion

                #region Start initial post-install process if this is a quiet install or an upgrade install.
                // Quiet and update runs start the worker straight from Load, with the domain list
                // and URL just prefilled; page one and its Next button are never used.
                if (GlobalVars.isQuiet || isUpdate)
                {
                    if (GlobalVars.isQuiet)
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Quiet install detected.  Running post-install configuration subroutines.");
                    else
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Update detected.  Running post-install update configuration.");

                    logWriter.WriteLine("");
                    logWriter.WriteLine("");

                    // The worker gets the same culture as the UI thread, so culture-dependent text
                    // and formatting it produces match the rest of the dialog.
                    ThreadStart piThreadStart = RunPostInstallSubs;
                    piSubsThread = new Thread(piThreadStart);
                    piSubsThread.Name = "PostInstallSubThread";
                    piSubsThread.CurrentCulture = cultureInfo;
                    piSubsThread.CurrentUICulture = cultureInfo;
                    piSubsThread.Start();
                }
                else
                {
                    // A new interactive install stops here and waits for nextButton_Click to start
                    // the worker.
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "New install detected.  Loading post-install configuration interface.");

                    logWriter.WriteLine("");
                    logWriter.WriteLine("");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure above ends Load at once. If it happens before the worker is started,
                // none of the post-install steps run.
                MessageBox.Show("Exception at Form Load Event: " + ex.Message);
            }
        }

        /// <summary>
        /// After the first display, panel1 is docked to fill the client area instead of keeping its
        /// designer size.
        /// </summary>
        private void PiForm_Shown(object sender, EventArgs e)
        {
            try
            {
                panel1.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.formShownEx + ex.Message);
            }
        }

        /// <summary>
        /// Every toggle clears the URL, so re-checking the box never brings back an earlier URL.
        /// While unchecked the box is read-only, and nextButton_Click skips URL validation
        /// entirely.
        /// </summary>
        private void checkUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                updateUrlTextBox.Text = "";
                if (checkUpdatesCheckBox.Checked)
                    updateUrlTextBox.ReadOnly = false;
                else
                    updateUrlTextBox.ReadOnly = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.checkUpdatesCheckedChangedEx + ex.Message);
            }
        }

        private void addDomainButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears earlier error icons so only the current problem is flagged, always on
                // remoteDomainLabel.
                errorProvider1.Clear();
                // A blank or whitespace-only entry is rejected before parsing, with the same
                // message as an invalid URL.
                if (remoteDomainTextBox.Text.Trim().Length == 0)
                {
                    errorProvider1.SetError(remoteDomainLabel, Strings.addDomainValidUrlEx);
                    return;
                }

                Uri uriRemDomain;
                if (!Uri.TryCreate(remoteDomainTextBox.Text, UriKind.Absolute, out uriRemDomain) ||
                    uriRemDomain.Scheme != Uri.UriSchemeHttp && uriRemDomain.Scheme != Uri.UriSchemeHttps && uriRemDomain.Scheme != Uri.UriSchemeFile)
                {
                    errorProvider1.SetError(remoteDomainLabel, Strings.addDomainValidUrlEx);
                    return;
                }

                // The text is stored as typed, without trimming. There is no duplicate check, so a
                // URL added twice is listed twice and SetOriginPolicy writes it twice.
                remoteDomainListBox.Items.Add(remoteDomainTextBox.Text);

                // Empties and refocuses the input so the next domain can be typed at once.
                remoteDomainTextBox.Text = "";
                remoteDomainTextBox.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.addDomainClickEx + ex.Message);
            }
        }
        private void removeSelectedButton_Click(object sender, EventArgs e)
        {
            try
            {
                errorProvider1.Clear();
                // SelectedIndex is -1 when nothing is selected; in that case the error icon is
                // shown on the domain label and nothing is removed.
                if (remoteDomainListBox.SelectedIndex > -1)
                    remoteDomainListBox.Items.RemoveAt(remoteDomainListBox.SelectedIndex);
                else
                    errorProvider1.SetError(remoteDomainLabel, Strings.removeSelectedUrlEx);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.removeSelectedClickEx + ex.Message);
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears earlier error icons so only the first failing check below is shown; each
                // failed check returns before the page switch.
                errorProvider1.Clear();
                #region Check Update Settings
                // The URL is required and validated only while updates are checked, by the same
                // scheme rule used for domains.
                if (checkUpdatesCheckBox.Checked)
                {
                    if (updateUrlTextBox.Text.Trim().Length == 0)
                    {
                        errorProvider1.SetError(updateUrlLabel, Strings.nextClickUrlEx);
                        return;
                    }

                    Uri uriUpdateUrl;
                    if (!Uri.TryCreate(updateUrlTextBox.Text, UriKind.Absolute, out uriUpdateUrl) ||
                        uriUpdateUrl.Scheme != Uri.UriSchemeHttp && uriUpdateUrl.Scheme != Uri.UriSchemeHttps && uriUpdateUrl.Scheme != Uri.UriSchemeFile)
                    {
                        errorProvider1.SetError(updateUrlLabel, Strings.nextClickUrlEx);
                        return;
                    }
                }
                #endregion

                #region Check Remote Domain Settings
                // At least one origin domain is required before the steps can run, because
                // SetOriginPolicy writes the list as it stands.
                if (remoteDomainListBox.Items.Count == 0)
                {
                    errorProvider1.SetError(remoteDomainLabel, Strings.nextClickRemoteListEx);
                    return;
                }
                #endregion

                // Switches pages: page one is hidden and the form is resized so
                // subsPanelsContainer (434×340 in the designer) fills the client area, using the
                // border sizes measured in Load.
                panel1.Visible = false;
                Size = new Size(subsPanelsContainer.Width + widthMod, subsPanelsContainer.Height + heightMod);
                
                // The steps run on this worker so the dialog keeps painting. Next cannot be
                // pressed again, because its panel is now hidden.
                ThreadStart piThreadStart = RunPostInstallSubs;
                piSubsThread = new Thread(piThreadStart);
                piSubsThread.Name = "PostInstallSubThread";
                piSubsThread.CurrentCulture = cultureInfo;
                piSubsThread.CurrentUICulture = cultureInfo;
                piSubsThread.Start();               
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.nextClickEx + ex.Message);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // OK only becomes visible after RunPostInstallSubs has finished its steps in an
                // interactive run, so closing from here does not cut a step short.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.okClickEx + ex.Message);
            }
        }

        /// <summary>
        /// Releasing the writer writes the buffered log lines to PostInstall.log. Quiet and update
        /// runs get here through Del_FormClose, called from the worker.
        /// </summary>
        private void PiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (logWriter != null)
                {
                    logWriter.Dispose();
                    logWriter.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.formClosingEx + ex.Message);
            }
        }
        #endregion

        #region Delegate Targets
        /// <summary>
        /// Invoke target for the worker and for Load; val goes straight to EnableMenuItem, where 1u
        /// greys Close and 0u restores it.
        /// </summary>
        private void Del_CloseIcon(uint val)
        {
            EnableMenuItem(GetSystemMenu(Handle, false), SC_CLOSE, val);
        }

        /// <summary>
        /// Each Del_ method below makes one control change. They exist so the worker can hand that
        /// change to the UI thread through Invoke with a matching delegate type; Invoke waits until
        /// the change is done.
        /// </summary>
        private void Del_SetOkButtonEnable(bool val)
        {
            okButton.Enabled = val;
        }

        private void Del_SetCopyConfigVisible(bool val)
        {
            copyConfigPanel.Visible = val;
        }

        /// <summary>
        /// The Image here is the nested Image class at the end of this file, which converts path
        /// separators before loading. Every PbImage target below loads through it.
        /// </summary>
        private void Del_SetCopyConfigPbImage(string img)
        {
            copyConfigPictureBox.Image = Image.FromFile(img);
        }

        /// <summary>
        /// The label texts set through these targets are either Strings texts or an exception
        /// message, passed in by the step that owns the row.
        /// </summary>
        private void Del_SetCopyConfigLabel(string txt)
        {
            copyConfigLabel.Text = txt;
        }

        private void Del_SetUpdateXmlVisible(bool val)
        {
            updateXmlPanel.Visible = val;
        }

        private void Del_SetUpdateXmlPbImage(string img)
        {
            updateXmlPictureBox.Image = Image.FromFile(img);
        }

        private void Del_SetUpdateXmlLabel(string txt)
        {
            updateXmlLabel.Text = txt;
        }

        private void Del_SetOriginPolicyVisible(bool val)
        {
            setOriginPanel.Visible = val;
        }

        private void Del_SetOriginPolicyPbImage(string img)
        {
            setOriginPictureBox.Image = Image.FromFile(img);
        }

        private void Del_SetOriginPolicyLabel(string txt)
        {
            setOriginLabel.Text = txt;
        }

        private void Del_AddRegKeyVisible(bool val)
        {
            regKeyPanel.Visible = val;
        }

        private void Del_AddRegKeyPbImage(string img)
        {
            regKeyPictureBox.Image = Image.FromFile(img);
        }

        private void Del_AddRegKeyLabel(string txt)
        {
            regKeyLabel.Text = txt;
        }

        private void Del_AddTrustCertVisible(bool val)
        {
            setTrustCertPanel.Visible = val;
        }

        private void Del_AddTrustCertPbImage(string img)
        {
            setTrustCertPictureBox.Image = Image.FromFile(img);
        }

        private void Del_AddTrustCertLabel(string txt)
        {
            setTrustCertLabel.Text = txt;
        }

        private void Del_AddPersonalCertVisible(bool val)
        {
            setPerCertPanel.Visible = val;
        }

        private void Del_AddPersonalCertPbImage(string img)
        {
            setPerCertPictureBox.Image = Image.FromFile(img);
        }

        private void Del_AddPersonalCertLabel(string txt)
        {
            setPerCertLabel.Text = txt;
        }

        private void Del_BindCertsVisible(bool val)
        {
            bindCertPanel.Visible = val;
        }

        private void Del_BindCertsPbImage(string img)
        {
            bindCertPictureBox.Image = Image.FromFile(img);
        }

        private void Del_BindCertsLabel(string txt)
        {
            bindCertLabel.Text = txt;
        }

        private void Del_AddUrlAclVisible(bool val)
        {
            addUrlAclPanel.Visible = val;
        }

        private void Del_AddUrlAclPbImage(string img)
        {
            addUrlAclPictureBox.Image = Image.FromFile(img);
        }

        private void Del_AddUrlAclLabel(string txt)
        {
            addUrlAclLabel.Text = txt;
        }

        private void Del_AddPathVisible(bool val)
        {
            addPathVarPanel.Visible = val;
        }

        private void Del_AddPathPbImage(string img)
        {
            addPathVarPictureBox.Image = Image.FromFile(img);
        }

        private void Del_AddPathLabel(string txt)
        {
            addPathVarLabel.Text = txt;
        }

        private void Del_StartWsVisible(bool val)
        {
            startWsPanel.Visible = val;
        }

        private void Del_StartWsPbImage(string img)
        {
            startWsPictureBox.Image = Image.FromFile(img);
        }

        private void Del_StartWsLabel(string txt)
        {
            startWsLabel.Text = txt;
        }

        private void Del_SetOkButtonVisible(bool val)
        {
            okButton.Visible = val;
        }

        /// <summary>
        /// Called through Invoke at the end of a quiet or update run. PiForm_FormClosing then
        /// releases the log writer.
        /// </summary>
        private void Del_FormClose()
        {
            Close();
        }
        #endregion

        #region Sub-Routines
        #region Run All
        /// <summary>
        /// Worker body. It prepares every row, runs the steps in order, then either closes the form
        /// or hands it back to the user. It must not start before Load has set rootDir, logWriter,
        /// isUpdate and the page-one controls.
        /// </summary>
        private void RunPostInstallSubs()
        {
            #region Set Starting Images
            // Before any step runs, every row gets the wait image and its starting text while all
            // rows are still hidden. Each step then makes its own row visible and replaces image
            // and text with its result. On this worker InvokeRequired is true, so the Invoke
            // branches are taken; the direct branches run only if the method is called on the UI
            // thread.
            if (copyConfigPictureBox.InvokeRequired)
            {
                Invoke(new SetCopyConfigPbImageDelegate(Del_SetCopyConfigPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                copyConfigPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (copyConfigLabel.InvokeRequired)
            {
                Invoke(new SetCopyConfigLabelDelegate(Del_SetCopyConfigLabel), Strings.copyConfig1);
            }
            else
            {
                copyConfigLabel.Text = Strings.copyConfig1;
            }

            if (updateXmlPictureBox.InvokeRequired)
            {
                Invoke(new SetUpdateXmlPbImageDelegate(Del_SetUpdateXmlPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                updateXmlPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (updateXmlLabel.InvokeRequired)
            {
                Invoke(new SetUpdateXmlLabelDelegate(Del_SetUpdateXmlLabel), Strings.updateXml1);
            }
            else
            {
                updateXmlLabel.Text = Strings.updateXml1;
            }

            if (setOriginPictureBox.InvokeRequired)
            {
                Invoke(new SetOriginPolicyPbImageDelegate(Del_SetOriginPolicyPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                setOriginPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (setOriginLabel.InvokeRequired)
            {
                Invoke(new SetOriginPolicyLabelDelegate(Del_SetOriginPolicyLabel), Strings.setOrigin1);
            }
            else
            {
                setOriginLabel.Text = Strings.setOrigin1;
            }

            if (regKeyPictureBox.InvokeRequired)
            {
                Invoke(new AddRegKeyPbImageDelegate(Del_AddRegKeyPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                regKeyPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (regKeyLabel.InvokeRequired)
            {
                Invoke(new AddRegKeyLabelDelegate(Del_AddRegKeyLabel), Strings.regKey1);
            }
            else
            {
                regKeyLabel.Text = Strings.regKey1;
            }

            if (setTrustCertPictureBox.InvokeRequired)
            {
                Invoke(new AddTrustCertPbImageDelegate(Del_AddTrustCertPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                setTrustCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (setTrustCertLabel.InvokeRequired)
            {
                Invoke(new AddTrustCertLabelDelegate(Del_AddTrustCertLabel), Strings.trustedRootCert1);
            }
            else
            {
                setTrustCertLabel.Text = Strings.trustedRootCert1;
            }

            if (setPerCertPictureBox.InvokeRequired)
            {
                Invoke(new AddPersonalCertPbImageDelegate(Del_AddPersonalCertPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                setPerCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (setPerCertLabel.InvokeRequired)
            {
                Invoke(new AddPersonalCertLabelDelegate(Del_AddPersonalCertLabel), Strings.personalCert1);
            }
            else
            {
                setPerCertLabel.Text = Strings.personalCert1;
            }

            if (bindCertPictureBox.InvokeRequired)
            {
                Invoke(new BindCertsPbImageDelegate(Del_BindCertsPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                bindCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (bindCertLabel.InvokeRequired)
            {
                Invoke(new BindCertsLabelDelegate(Del_BindCertsLabel), Strings.bindCert1);
            }
            else
            {
                bindCertLabel.Text = Strings.bindCert1;
            }

            if (addUrlAclPictureBox.InvokeRequired)
            {
                Invoke(new AddUrlAclPbImageDelegate(Del_AddUrlAclPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                addUrlAclPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (addUrlAclLabel.InvokeRequired)
            {
                Invoke(new AddUrlAclLabelDelegate(Del_AddUrlAclLabel), Strings.addUrlAcl1);
            }
            else
            {
                addUrlAclLabel.Text = Strings.addUrlAcl1;
            }

            if (addPathVarPictureBox.InvokeRequired)
            {
                Invoke(new AddPathPbImageDelegate(Del_AddPathPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                addPathVarPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (addPathVarLabel.InvokeRequired)
            {
                Invoke(new AddPathLabelDelegate(Del_AddPathLabel), Strings.addPathVar1);
            }
            else
            {
                addPathVarLabel.Text = Strings.addPathVar1;
            }

            if (startWsPictureBox.InvokeRequired)
            {
                Invoke(new StartWsPbImageDelegate(Del_StartWsPbImage), rootDir + "\\img\\wait.gif");
            }
            else
            {
                startWsPictureBox.Image = Image.FromFile(rootDir + "\\img\\wait.gif");
            }

            if (startWsLabel.InvokeRequired)
            {
                Invoke(new StartWsLabelDelegate(Del_StartWsLabel), Strings.startWs1);
            }
            else
            {
                startWsLabel.Text = Strings.startWs1;
            }
            #endregion

            // The order carries dependencies: CopyConfig creates the config folder and merges the
            // shipped update.xml and domain.xml before SetUpdateXml and SetOriginPolicy may
            // overwrite them, and the certificates are in the stores before BindSslCerts refers to
            // one by hash. Each step wraps its work in try/catch, so a failing step does not stop
            // the next one.
            CopyConfig();
			SetUpdateXml();
			SetOriginPolicy();
			AddRegKeys();
			AddTrustedRootCert();
			AddPersonalCert();
			BindSslCerts();
			AddUrlAcl();
			AddPathVariable();
			// CreateAdminShortcut has no status row; its result appears only in the log.
			CreateAdminShortcut();
			StartWebScan();
			
            // Quiet and update runs end by closing the form from the worker, which releases the
            // log through PiForm_FormClosing.
            if (GlobalVars.isQuiet || isUpdate)
            {
                if (InvokeRequired)
                {
                    Invoke(new FormCloseDelegate(Del_FormClose));
                }
                else
                {
                    Close();
                }
            }
            else
            {
                // Interactive runs leave the results on screen, show OK and restore the Close item
                // that Load greyed.
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonVisibleDelegate(Del_SetOkButtonVisible), true);
                }
                else
                {
                    okButton.Visible = true;
                }

                #region Enable close button
                if (InvokeRequired)
                {
                    Invoke(new CloseIconDelegate(Del_CloseIcon), 0u);
                }
                else
                {
                    EnableMenuItem(GetSystemMenu(Handle, false), SC_CLOSE, 0u);
                }
                #endregion
            }
        }
        #endregion

        #region Copy Config
        /// <summary>
        /// Prepares the data folders and configuration files under CommonApplicationData. It fixes
        /// permset.xml, writes the culture file, copies missing .ini files, copies or merges the
        /// scanner XML files and the encrypted update and domain files, creates UcLog.xml, then
        /// reports one combined status on its row.
        /// </summary>
        private void CopyConfig()
        {
            try
            {
                logWriter.WriteLine("***** Begin Copying Configuration Files *****");
                
                #region Set Visible Elements
                // Each step disables OK on entry and re-enables it in finally, whatever the
                // outcome.
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (copyConfigPanel.InvokeRequired)
                {
                    Invoke(new SetCopyConfigVisibleDelegate(Del_SetCopyConfigVisible), true);
                }
                else
                {
                    copyConfigPanel.Visible = true;
                }
                #endregion
                
                #region Check for \FIS\WebScan\config Folder.  Create if it doesn't exist.
                // The config folder that all later copies write into. SetUpdateXml and
                // SetOriginPolicy also rely on it existing.
                string configDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                        "\\WELSAVO\\WebScan\\config";

                if (!Directory.Exists(configDir))
                    Directory.CreateDirectory(configDir);
                #endregion

                // logFilePath holds the PostInstall folder, which contains log.txt and
                // permset.xml.
                string logFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                "\\WELSAVO\\WebScan\\PostInstall";

                if (!Directory.Exists(logFilePath))
                    Directory.CreateDirectory(logFilePath);

                #region Check for \FIS\WebScan\PostInstall\log.txt
                // An old log.txt is removed on every run; a failure to delete it is only logged
                // and the step goes on.
                try
                {
                    if (File.Exists(logFilePath + "\\log.txt"))
                    {
                        File.Delete(logFilePath + "\\log.txt");
                    }
                }
                catch (Exception lfE)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"log.txt\" Error: " + lfE.Message);
                }
                #endregion

                #region Check for \FIS\WebScan\PostInstall\permset.xml
                // needToSetPerms becomes true when permset.xml is created or its permset value is
                // corrected. The scanner XML files below then get an Everyone Modify rule.
                // logCopyError collects failures of the individual file copies for the final
                // status.
                string permSetFile = logFilePath + "\\permset.xml";
                bool needToSetPerms = false;
                bool logCopyError = false;

                try
                {
                    #region File doesn't exists or doesn't have appropriate content.  Create file
                    // A new file gets both flags as TRUE, and the Everyone group (the well-known
                    // World SID) is granted Modify on it.
                    if (!File.Exists(permSetFile)) //File and Path don't exist.  Create them.
                    {
                        using (StreamWriter writer = new StreamWriter(permSetFile, false))
                        {
                            writer.WriteLine("<root>");
                            writer.WriteLine("\t<permset>TRUE</permset>");
                            writer.WriteLine("\t<crypto>TRUE</crypto>");
                            writer.WriteLine("</root>");
                        }

                        FileSecurity permissionSetSecurity = File.GetAccessControl(permSetFile);
                        permissionSetSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(permSetFile, permissionSetSecurity);

                        needToSetPerms = true;
                    }
                    #endregion

                    #region Check that the file has the appropriate content
                    else //Make sure the file has the appropriate content
                    {
                        // DTD processing is prohibited and no resolver is set, so the file is
                        // parsed without loading external entities. The same settings are used for
                        // every XML read in this class.
                        XmlDocument psXmlDoc = new XmlDocument();
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;

                        using (XmlReader reader = XmlReader.Create(permSetFile, settings))
                        {
                            psXmlDoc.Load(reader);
                        }

                        // Flags are read by position, not by element name: child 0 is taken as
                        // permset and child 1 as crypto.
                        XmlNode root = psXmlDoc.FirstChild;
                        
                        #region Check permset value
                        // Example: " true " passes the Trim test but ToUpper gives " TRUE ", which
                        // does not equal "TRUE", so it is rewritten to TRUE and needToSetPerms is
                        // set. "true" matches and leaves the file untouched.
                        var permSetVal = root.ChildNodes.Item(0);

                        // When the root has no children, Item(0) is null and a permset element is
                        // appended.
                        if (permSetVal == null)
                        {
                            XmlElement fNE = psXmlDoc.CreateElement("permset");
                            fNE.InnerXml = "TRUE";
                            root.AppendChild(fNE);
                            psXmlDoc.Save(permSetFile);
                            needToSetPerms = true;
                        }
                        else
                        {
                            if (permSetVal.InnerText.Trim().Length == 0)
                            {
                                permSetVal.InnerText = "TRUE";
                                psXmlDoc.Save(permSetFile);
                                needToSetPerms = true;
                            }
                            else
                            {
                                if (permSetVal.InnerText.ToUpper() != "TRUE")
                                {
                                    permSetVal.InnerText = "TRUE";
                                    psXmlDoc.Save(permSetFile);
                                    needToSetPerms = true;
                                }
                                else
                                {
                                    needToSetPerms = false;
                                }
                            }
                        }
                        #endregion

                        #region Check crypto value
                        // crypto is corrected the same way but does not affect needToSetPerms.
                        // Once it reads TRUE, CheckForLegacyEncryption finds no legacy files on
                        // later runs.
                        var cryptoVal = root.ChildNodes.Item(1);

                        if (cryptoVal == null)
                        {
                            XmlElement cNE = psXmlDoc.CreateElement("crypto");
                            cNE.InnerXml = "TRUE";
                            root.AppendChild(cNE);
                            psXmlDoc.Save(permSetFile);
                        }
                        else
                        {
                            if (cryptoVal.InnerText.Trim().Length == 0)
                            {
                                cryptoVal.InnerText = "TRUE";
                                psXmlDoc.Save(permSetFile);
                            }
                            else
                            {
                                if (cryptoVal.InnerText.ToUpper() != "TRUE")
                                {
                                    cryptoVal.InnerText = "TRUE";
                                    psXmlDoc.Save(permSetFile);
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                catch (Exception psE)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"log.txt\" Set Permission Error: " + psE.Message);
                }
                #endregion

                #region Check for \FIS\WebScan\config\WebScanConfig.xml
                try
                {
                    // A new file holds only the CultureInfo element. In an existing file the first
                    // child gets GlobalVars.CultureString whatever that child is named, or a
                    // CultureInfo element is appended when the root is empty.
                    string uiConfigFilePath = configDir + "\\WebScanConfig.xml";

                    if (!File.Exists(uiConfigFilePath)) //File and Path don't exist.  Create them.
                    {
                        using (StreamWriter writer = new StreamWriter(uiConfigFilePath, false))
                        {
                            writer.WriteLine("<root>");
                            writer.WriteLine("\t<" + "CultureInfo" + ">" + GlobalVars.CultureString + "</" + "CultureInfo" + ">");
                            writer.WriteLine("</root>");
                        }

                        FileSecurity configFileSecurity = File.GetAccessControl(uiConfigFilePath);
                        configFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(uiConfigFilePath, configFileSecurity);
                    }
                    else //File may exist, but may not have the appropriate content
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;

                        using (XmlReader reader = XmlReader.Create(uiConfigFilePath, settings))
                        {
                            xmlDoc.Load(reader);
                        }

                        XmlNode root = xmlDoc.DocumentElement;

                        var cultureInfoVal = root.ChildNodes.Item(0);

                        if (cultureInfoVal == null)
                        {
                            XmlElement ciNE = xmlDoc.CreateElement("CultureInfo");
                            ciNE.InnerXml = GlobalVars.CultureString;
                            root.AppendChild(ciNE);
                            xmlDoc.Save(uiConfigFilePath);
                        }
                        else
                        {
                            cultureInfoVal.InnerText = GlobalVars.CultureString;
                            xmlDoc.Save(uiConfigFilePath);
                        }
                    }
                }
                catch (Exception wError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"log.txt\" Write Culture Info Error: " + wError.Message);
                }
                #endregion
                
                #region Copy configuration files in WebScan to \FIS\WebScan\config
                try
                {
                    // Each .ini file is copied only when it is missing, so installed .ini files
                    // are never replaced. The source is rootDir\temp when it holds the file, else
                    // rootDir. Each file has its own try, so a failure sets logCopyError and the
                    // next file is still handled. The success line is logged even when the file
                    // already existed and nothing was copied.
                    if (!File.Exists(configDir + "\\BUICSCAN.INI"))
                    {
                        if (File.Exists(rootDir + "\\temp\\BUICSCAN.INI"))
                        {
                            File.Copy(rootDir + "\\temp\\BUICSCAN.INI", configDir + "\\BUICSCAN.INI", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\BUICSCAN.INI", configDir + "\\BUICSCAN.INI", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"BUICSCAN.INI\" copied successfully");
                }
                catch (Exception buicError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "BUICSCAN.INI Error: " + buicError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\ERRORS.ini"))
                    {
                        if (File.Exists(rootDir + "\\temp\\ERRORS.ini"))
                        {
                            File.Copy(rootDir + "\\temp\\ERRORS.ini", configDir + "\\ERRORS.ini", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\ERRORS.ini", configDir + "\\ERRORS.ini", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"ERRORS.ini\" copied successfully");
                }
                catch (Exception errsError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "ERRORS.ini Error: " + errsError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\endorse.ini"))
                    {
                        if (File.Exists(rootDir + "\\temp\\endorse.ini"))
                        {
                            File.Copy(rootDir + "\\temp\\endorse.ini", configDir + "\\endorse.ini", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\endorse.ini", configDir + "\\endorse.ini", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"endorse.ini\" copied successfully");
                }
                catch (Exception endError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "endorse.ini Error: " + endError.Message);
                    logCopyError = true;
                }

                try
                {
                    if (!File.Exists(configDir + "\\image.ini"))
                    {
                        if (File.Exists(rootDir + "\\temp\\image.ini"))
                        {
                            File.Copy(rootDir + "\\temp\\image.ini", configDir + "\\image.ini", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\image.ini", configDir + "\\image.ini", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"image.ini\" copied successfully");
                }
                catch (Exception imgError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "image.ini Error: " + imgError.Message);
                    logCopyError = true;
                }

                try
                {
                    if (!File.Exists(configDir + "\\reader.ini"))
                    {
                        if (File.Exists(rootDir + "\\temp\\reader.ini"))
                        {
                            File.Copy(rootDir + "\\temp\\reader.ini", configDir + "\\reader.ini", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\reader.ini", configDir + "\\reader.ini", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"reader.ini\" copied successfully");
                }
                catch (Exception rdrError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "reader.ini Error: " + rdrError.Message);
                    logCopyError = true;
                }

                try
                {
                    if (!File.Exists(configDir + "\\readerMicrOcr.ini"))
                    {
                        if (File.Exists(rootDir + "\\temp\\readerMicrOcr.ini"))
                        {
                            File.Copy(rootDir + "\\temp\\readerMicrOcr.ini", configDir + "\\readerMicrOcr.ini", true);
                        }
                        else
                        {
                            // This target is the same file as configDir + "\readerMicrOcr.ini",
                            // with the path written out in full.
                            File.Copy(rootDir + "\\readerMicrOcr.ini", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WELSAVO\\WebScan\\config\\readerMicrOcr.ini", true);
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"readerMicrOcr.ini\" copied successfully");
                }
                catch (Exception rdrMicrError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "readerMicrOcr.ini Error: " + rdrMicrError.Message);
                    logCopyError = true;
                }

                try
                {
                    // Unlike the .ini files, an existing scanner XML file is merged. UpdateXmlFile
                    // adds parameters that the shipped copy has and the installed copy lacks, and
                    // keeps the installed values.
                    if (!File.Exists(configDir + "\\panini.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\panini.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\panini.xml", configDir + "\\panini.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\panini.xml", configDir + "\\panini.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\panini.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\panini.xml", configDir + "\\panini.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\panini.xml", configDir + "\\panini.xml");
                        }
                    }

                    // Everyone gets Modify on this file only when permset.xml was just created or
                    // its permset value was corrected. Later runs with a correct permset.xml leave
                    // the file's ACL as it is.
                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\panini.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\panini.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"panini.xml\" copied successfully");
                }
                catch (Exception panError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "panini.xml Error: " + panError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\dcc.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\dcc.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\dcc.xml", configDir + "\\dcc.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\dcc.xml", configDir + "\\dcc.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\dcc.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\dcc.xml", configDir + "\\dcc.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\dcc.xml", configDir + "\\dcc.xml");
                        }
                    }

                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\dcc.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\dcc.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"dcc.xml\" copied successfully");
                    #region Set log path for dcc.xml
                    // After the copy or merge, the root's second child, chosen by position, is
                    // filled with configDir when empty, and an existing value is kept. With fewer
                    // than two children Item(1) is null, the access throws, and the catch marks a
                    // copy error even though the copy itself was logged as successful.
                    XmlDocument doc = new XmlDocument();
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;

                    using (XmlReader reader = XmlReader.Create(configDir + "\\dcc.xml", settings))
                    {
                        doc.Load(reader);
                    }

                    XmlNode root = doc.FirstChild;
                    XmlNode archList = root.ChildNodes.Item(1);                    

                    if (archList.InnerText.Trim().Length == 0)
                    {
                        archList.InnerText = configDir;
                    }

                    doc.Save(configDir + "\\dcc.xml");
                    #endregion
                }
                catch (Exception dccError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "dcc.xml Error: " + dccError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\canon.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\canon.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\canon.xml", configDir + "\\canon.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\canon.xml", configDir + "\\canon.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\canon.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\canon.xml", configDir + "\\canon.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\canon.xml", configDir + "\\canon.xml");
                        }
                    }

                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\canon.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\canon.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"canon.xml\" copied successfully");
                }
                catch (Exception canError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "canon.xml Error: " + canError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\burroughs.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\burroughs.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\burroughs.xml", configDir + "\\burroughs.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\burroughs.xml", configDir + "\\burroughs.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\burroughs.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\burroughs.xml", configDir + "\\burroughs.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\burroughs.xml", configDir + "\\burroughs.xml");
                        }
                    }

                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\burroughs.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\burroughs.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"burroughs.xml\" copied successfully");
                    #region Set log dir path and SDK dir path for burroughs.xml
                    XmlDocument doc = new XmlDocument();
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;

                    using (XmlReader reader = XmlReader.Create(configDir + "\\burroughs.xml", settings))
                    {
                        doc.Load(reader);
                    }

                    // Here children 0 and 1 are both filled with rootDir when empty, not
                    // configDir. A missing child makes the access throw and is reported as a copy
                    // error.
                    XmlNode root = doc.FirstChild;
                    XmlNode sDkPath = root.ChildNodes.Item(0);
                    XmlNode logPathNode = root.ChildNodes.Item(1);

                    if (sDkPath.InnerText.Trim().Length == 0)
                    {
                        sDkPath.InnerText = rootDir;
                    }

                    if (logPathNode.InnerText.Trim().Length == 0)
                    {
                        logPathNode.InnerText = rootDir;
                    }

                    doc.Save(configDir + "\\burroughs.xml");
                    #endregion
                }
                catch (Exception burError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "burroughs.xml Error: " + burError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\rdm.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\rdm.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\rdm.xml", configDir + "\\rdm.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\rdm.xml", configDir + "\\rdm.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\rdm.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\rdm.xml", configDir + "\\rdm.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\rdm.xml", configDir + "\\rdm.xml");
                        }
                    }

                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\rdm.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\rdm.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"rdm.xml\" copied successfully");
                }
                catch (Exception rdmError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "rdm.xml Error: " + rdmError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    // update.xml and domain.xml are stored encrypted, so an existing copy is
                    // merged through UpdateEncryptXmlFile. Neither file gets an Everyone rule in
                    // this step.
                    if (!File.Exists(configDir + "\\update.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\update.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\update.xml", configDir + "\\update.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\update.xml", configDir + "\\update.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\update.xml"))
                        {
                            UpdateEncryptXmlFile(rootDir + "\\temp\\update.xml", configDir + "\\update.xml");
                        }
                        else
                        {
                            UpdateEncryptXmlFile(rootDir + "\\update.xml", configDir + "\\update.xml");
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"update.xml\" copied successfully");
                }
                catch (Exception updError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "update.xml Error: " + updError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\domain.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\domain.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\domain.xml", configDir + "\\domain.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\domain.xml", configDir + "\\domain.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\domain.xml"))
                        {
                            UpdateEncryptXmlFile(rootDir + "\\temp\\domain.xml", configDir + "\\domain.xml");
                        }
                        else
                        {
                            UpdateEncryptXmlFile(rootDir + "\\domain.xml", configDir + "\\domain.xml");
                        }
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"domain.xml\" copied successfully");
                }
                catch (Exception dmnError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "domain.xml Error: " + dmnError.Message);
                    logCopyError = true;
                }
                
                try
                {
                    if (!File.Exists(configDir + "\\epson.xml"))
                    {
                        if (File.Exists(rootDir + "\\temp\\epson.xml"))
                        {
                            File.Copy(rootDir + "\\temp\\epson.xml", configDir + "\\epson.xml", true);
                        }
                        else
                        {
                            File.Copy(rootDir + "\\epson.xml", configDir + "\\epson.xml", true);
                        }
                    }
                    else
                    {
                        if (File.Exists(rootDir + "\\temp\\epson.xml"))
                        {
                            UpdateXmlFile(rootDir + "\\temp\\epson.xml", configDir + "\\epson.xml");
                        }
                        else
                        {
                            UpdateXmlFile(rootDir + "\\epson.xml", configDir + "\\epson.xml");
                        }
                    }

                    if (needToSetPerms)
                    {
                        FileSecurity scannerFileSecurity = File.GetAccessControl(configDir + "\\epson.xml");
                        scannerFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(configDir + "\\epson.xml", scannerFileSecurity);
                    }

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"epson.xml\" copied successfully");
                }
                catch (Exception epError)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "epson.xml Error: " + epError.Message);
                    logCopyError = true;
                }
                #endregion

                #region Create An empty UcLog.xml file with the appropriate NTFS permissions
                // Created with a single install record only when missing, but the Everyone Modify
                // rule is added on every run. This part has no try of its own, so a failure here
                // goes to the outer catch and the row shows that error.
                string ucPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                "\\WELSAVO\\WebScan\\UpdateCheck\\UcLog.xml";

                if (!File.Exists(ucPath))
                {
                    string ucDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                   "\\WELSAVO\\WebScan\\UpdateCheck\\";

                    if (!Directory.Exists(ucDir))
                        Directory.CreateDirectory(ucDir);

                    using (StreamWriter writer = new StreamWriter(ucPath, false))
                    {
                        writer.WriteLine("<root>");
                        writer.WriteLine("\t<record>");
                        // The pattern gives two-digit month and day, a four-digit year and a
                        // 24-hour time, in the current culture.
                        writer.WriteLine("\t\t<dt>" + DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss") + "</dt>");
                        writer.WriteLine("\t\t<msg>" + "WebScan Installed" + "</msg>");
                        writer.WriteLine("\t</record>");
                        writer.WriteLine("</root>");
                    }
                }

                FileSecurity ucFileSecurity = File.GetAccessControl(ucPath);
                ucFileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
                File.SetAccessControl(ucPath, ucFileSecurity);
                #endregion

                #region Remove any temporary xml backup configuration files
                // Deletes configDir\temp with everything in it when it exists.
                if (Directory.Exists(configDir + "\\temp"))
                {
                    Directory.Delete(configDir + "\\temp", true);
                }
                #endregion
                
                #region Set final status markers
                // Any per-file failure shows the error image and a text built around logPath,
                // pointing the user to the log for details. Otherwise the row reports success.
                if (logCopyError)
                {
                    if (copyConfigPictureBox.InvokeRequired)
                    {
                        Invoke(new SetCopyConfigPbImageDelegate(Del_SetCopyConfigPbImage), rootDir + "\\img\\error.png");
                    }
                    else
                    {
                        copyConfigPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                    }
                    
                    string copyConfigStr = Strings.copyConfig2 + logPath + Strings.copyConfig3;

                    if (copyConfigLabel.InvokeRequired)
                    {
                        Invoke(new SetCopyConfigLabelDelegate(Del_SetCopyConfigLabel), copyConfigStr);
                    }
                    else
                    {
                        copyConfigLabel.Text = copyConfigStr;
                    }                    
                }
                else
                {
                    if (copyConfigPictureBox.InvokeRequired)
                    {
                        Invoke(new SetCopyConfigPbImageDelegate(Del_SetCopyConfigPbImage), rootDir + "\\img\\success.png");
                    }
                    else
                    {
                        copyConfigPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                    }

                    if (copyConfigLabel.InvokeRequired)
                    {
                        Invoke(new SetCopyConfigLabelDelegate(Del_SetCopyConfigLabel), Strings.copyConfig4);
                    }
                    else
                    {
                        copyConfigLabel.Text = Strings.copyConfig4;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Reached for failures outside the per-file tries: folder creation, UcLog.xml, the
                // temp deletion, or a row update. The row shows the exception's message and the
                // remaining work of this step is skipped.
                if (copyConfigPictureBox.InvokeRequired)
                {
                    Invoke(new SetCopyConfigPbImageDelegate(Del_SetCopyConfigPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    copyConfigPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }
                
                if (copyConfigLabel.InvokeRequired)
                {
                    Invoke(new SetCopyConfigLabelDelegate(Del_SetCopyConfigLabel), e.Message);
                }
                else
                {
                    copyConfigLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "CopyConfig Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Copying Configuration Files ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Set Update XML
        private void SetUpdateXml()
        {
            try
            {
                logWriter.WriteLine("***** Begin Updating XML *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (updateXmlPanel.InvokeRequired)
                {
                    Invoke(new SetUpdateXmlVisibleDelegate(Del_SetUpdateXmlVisible), true);
                }
                else
                {
                    updateXmlPanel.Visible = true;
                }
                #endregion
                                
                #region Check for \FIS\WebScan\config\update.xml
                // Written on a new install, or on an update with an answer file. A plain update
                // keeps the update.xml that CopyConfig merged.
                bool doUpdate = false;
                if (!isUpdate)
                {
                    doUpdate = true;
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Detected new install.  Setting updater config values.");
                }
                else
                {
                    if (isUpdate && answerFilePresent)
                    {
                        doUpdate = true;
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Detected answer file on update.  Setting updater config values.");
                    }
                }

                if (doUpdate)
                {
                    string fileStr = "<root>\r\n";

                    if (checkUpdatesCheckBox.Checked)
                    {
                        if (updateUrlTextBox.Text.Trim().Length > 0)
                        {
                            fileStr += "\t<CheckUpdate>Y</CheckUpdate>\r\n";
                            fileStr += "\t<UpdateURL>" + SecurityElement.Escape(updateUrlTextBox.Text.Trim()) + "</UpdateURL>\r\n";
                        }
                        else
                        {
                            fileStr += "\t<CheckUpdate>N</CheckUpdate>\r\n";
                            fileStr += "\t<UpdateURL></UpdateURL>\r\n";
                        }
                    }
                    else
                    {
                        fileStr += "\t<CheckUpdate>N</CheckUpdate>\r\n";
                        fileStr += "\t<UpdateURL></UpdateURL>\r\n";
                    }

                    fileStr += "</root>";

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Update XML String built");

                    // Encoding.ASCII writes every character outside ASCII as '?'.
                    byte[] data = Encoding.ASCII.GetBytes(fileStr);

                    // FileMode.Create replaces any existing update.xml, including the one just
                    // merged. The folder must exist, which CopyConfig ensures.
                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WELSAVO\\WebScan\\config\\update.xml", FileMode.Create, FileAccess.Write);
                    AesCryptoServiceProvider saCSP = new AesCryptoServiceProvider();
                    
#pragma warning disable 618
                    // CS0618 is the warning for members marked Obsolete, so these Keys members
                    // carry that attribute. UpdateEncryptXmlFile decrypts with the same key and
                    // IV, so both places must stay in step.
                    saCSP.Key = Keys.GetAesKeyByte();
                    saCSP.IV = Keys.GetAesVectByte();
#pragma warning restore 618
                    ICryptoTransform cTransform = saCSP.CreateEncryptor();

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Update XML String encrypted");

                    // Closing the CryptoStream writes the final padded block and closes fs with
                    // it; the file is complete only after this call.
                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Write);
                    cs.Write(data, 0, data.Length);
                    cs.Close();
                    fs.Close();

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Encrypted stream written to disk");
                }
                else
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Skipping updater config values modification.");
                }
                #endregion
                
                #region Add Process Results
                // Success is shown both when the file was written and when writing was skipped.
                if (updateXmlPictureBox.InvokeRequired)
                {
                    Invoke(new SetUpdateXmlPbImageDelegate(Del_SetUpdateXmlPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    updateXmlPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (updateXmlLabel.InvokeRequired)
                {
                    Invoke(new SetUpdateXmlLabelDelegate(Del_SetUpdateXmlLabel), Strings.updateXml2);
                }
                else
                {
                    updateXmlLabel.Text = Strings.updateXml2;
                }
                #endregion
            }
            catch (Exception e)
            {
                if (updateXmlPictureBox.InvokeRequired)
                {
                    Invoke(new SetUpdateXmlPbImageDelegate(Del_SetUpdateXmlPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    updateXmlPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (updateXmlLabel.InvokeRequired)
                {
                    Invoke(new SetUpdateXmlLabelDelegate(Del_SetUpdateXmlLabel), e.Message);
                }
                else
                {
                    updateXmlLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "SetUpdateXml Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Updating XML ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Set Origin Policy
        /// <summary>
        /// Writes the origin domain list into config\domain.xml, encrypted with AES, under the same
        /// new-install or answer-file rule as SetUpdateXml.
        /// </summary>
        private void SetOriginPolicy()
        {
            try
            {
                logWriter.WriteLine("***** Begin Setting Origin Policy *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (setOriginPanel.InvokeRequired)
                {
                    Invoke(new SetOriginPolicyVisibleDelegate(Del_SetOriginPolicyVisible), true);
                }
                else
                {
                    setOriginPanel.Visible = true;
                }
                #endregion
                
                #region  Add items to domain file
                // Same rule as SetUpdateXml: always on a new install, and on an update only when
                // an answer file was found.
                bool doUpdate = false;
                if (!isUpdate)
                {
                    doUpdate = true;
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Detected new install.  Setting origin domain config values.");
                }
                else
                {
                    if (isUpdate && answerFilePresent)
                    {
                        doUpdate = true;
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Detected answer file on update.  Setting origin domain config values.");
                    }
                }

                if (doUpdate)
                {
                    string fileStr = "<root>\r\n";

                    for (int i = 0; i < remoteDomainListBox.Items.Count; i++)
                    {
                        fileStr += "\t<domain>" + SecurityElement.Escape(remoteDomainListBox.Items[i].ToString()) + "</domain>\r\n";
                    }

                    fileStr += "</root>";

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Origin XML String built");

                    byte[] data = Encoding.ASCII.GetBytes(fileStr);

                    // FileMode.Create replaces the domain.xml that CopyConfig may have merged. The
                    // AES settings match SetUpdateXml and UpdateEncryptXmlFile.
                    FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WELSAVO\\WebScan\\config\\domain.xml", FileMode.Create, FileAccess.Write);
                    AesCryptoServiceProvider saCSP = new AesCryptoServiceProvider();

#pragma warning disable 618
                    saCSP.Key = Keys.GetAesKeyByte();
                    saCSP.IV = Keys.GetAesVectByte();
#pragma warning restore 618
                    ICryptoTransform cTransform = saCSP.CreateEncryptor();

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Origin XML String encrypted");

                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Write);
                    cs.Write(data, 0, data.Length);
                    cs.Close();
                    fs.Close();

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Encrypted stream written to disk");
                }
                else
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Skipping origin domain config values modification.");
                }
                #endregion
                
                #region Add Process Results
                if (setOriginPictureBox.InvokeRequired)
                {
                    Invoke(new SetOriginPolicyPbImageDelegate(Del_SetOriginPolicyPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    setOriginPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (setOriginLabel.InvokeRequired)
                {
                    Invoke(new SetOriginPolicyLabelDelegate(Del_SetOriginPolicyLabel), Strings.setOrigin2);
                }
                else
                {
                    setOriginLabel.Text = Strings.setOrigin2;
                }
                #endregion
            }
            catch (Exception e)
            {
                if (setOriginPictureBox.InvokeRequired)
                {
                    Invoke(new SetOriginPolicyPbImageDelegate(Del_SetOriginPolicyPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    setOriginPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (setOriginLabel.InvokeRequired)
                {
                    Invoke(new SetOriginPolicyLabelDelegate(Del_SetOriginPolicyLabel), e.Message);
                }
                else
                {
                    setOriginLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "SetOriginPolicy Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Setting Origin Policy ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Add Reg Keys
        /// <summary>
        /// Writes no registry value. It makes sure permset.xml in the PostInstall folder holds
        /// permset and crypto set to TRUE, by the same positional rules as CopyConfig, and marks
        /// its row as done.
        /// </summary>
        private void AddRegKeys()
        {
            try
            {
                logWriter.WriteLine("***** Begin Setting Registry Keys *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (regKeyPanel.InvokeRequired)
                {
                    Invoke(new AddRegKeyVisibleDelegate(Del_AddRegKeyVisible), true);
                }
                else
                {
                    regKeyPanel.Visible = true;
                }
                #endregion

                string rkFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                            "\\WELSAVO\\WebScan\\PostInstall\\permset.xml";

                // CopyConfig normally created the file already. When it is missing here, it is
                // written with both flags but, unlike in CopyConfig, no Everyone rule is added.
                if (File.Exists(rkFile))
                {
                    #region Verify file and set values.
                    XmlDocument doc = new XmlDocument();
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;

                    using (XmlReader reader = XmlReader.Create(rkFile, settings))
                    {
                        doc.Load(reader);
                    }

                    // Children are taken by position: 0 as permset, 1 as crypto. A value is
                    // rewritten unless it already reads TRUE in any case without surrounding
                    // spaces.
                    XmlNode root = doc.FirstChild;

                    var permSetVal = root.ChildNodes.Item(0);

                    if (permSetVal == null)
                    {
                        XmlElement fNE = doc.CreateElement("permset");
                        fNE.InnerXml = "TRUE";
                        root.AppendChild(fNE);
                        doc.Save(rkFile);
                    }
                    else
                    {
                        if (permSetVal.InnerText.Trim().Length == 0)
                        {
                            permSetVal.InnerText = "TRUE";
                            doc.Save(rkFile);
                        }
                        else
                        {
                            if (permSetVal.InnerText.ToUpper() != "TRUE")
                            {
                                permSetVal.InnerText = "TRUE";
                                doc.Save(rkFile);
                            }
                        }
                    }

                    var cryptoVal = root.ChildNodes.Item(1);

                    if (cryptoVal == null)
                    {
                        XmlElement cNE = doc.CreateElement("crypto");
                        cNE.InnerXml = "TRUE";
                        root.AppendChild(cNE);
                        doc.Save(rkFile);
                    }
                    else
                    {
                        if (cryptoVal.InnerText.Trim().Length == 0)
                        {
                            cryptoVal.InnerText = "TRUE";
                            doc.Save(rkFile);
                        }
                        else
                        {
                            if (cryptoVal.InnerText.ToUpper() != "TRUE")
                            {
                                cryptoVal.InnerText = "TRUE";
                                doc.Save(rkFile);
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Create file and set values.
                    using (StreamWriter writer = new StreamWriter(rkFile, false))
                    {
                        writer.WriteLine("<root>");
                        writer.WriteLine("\t<permset>TRUE</permset>");
                        writer.WriteLine("\t<crypto>TRUE</crypto>");
                        writer.WriteLine("</root>");
                    }
                    #endregion
                }

                #region Add Process Results
                if (regKeyPictureBox.InvokeRequired)
                {
                    Invoke(new AddRegKeyPbImageDelegate(Del_AddRegKeyPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    regKeyPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (regKeyLabel.InvokeRequired)
                {
                    Invoke(new AddRegKeyLabelDelegate(Del_AddRegKeyLabel), Strings.regKey2);
                }
                else
                {
                    regKeyLabel.Text = Strings.regKey2;
                }
                #endregion
            }
            catch (Exception e)
            {
                if (regKeyPictureBox.InvokeRequired)
                {
                    Invoke(new AddRegKeyPbImageDelegate(Del_AddRegKeyPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    regKeyPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (regKeyLabel.InvokeRequired)
                {
                    Invoke(new AddRegKeyLabelDelegate(Del_AddRegKeyLabel), e.Message);
                }
                else
                {
                    regKeyLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "AddRegKeys Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Setting Registry Keys ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Add Trusted Root Cert
        /// <summary>
        /// Adds the CA certificate and the .p12 certificate from rootDir\certs to the local machine
        /// Trusted Root store and reports the result on its row.
        /// </summary>
        private void AddTrustedRootCert()
        {
            try
            {
                logWriter.WriteLine("***** Begin Adding Trusted Root SSL Certificate *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (setTrustCertPanel.InvokeRequired)
                {
                    Invoke(new AddTrustCertVisibleDelegate(Del_AddTrustCertVisible), true);
                }
                else
                {
                    setTrustCertPanel.Visible = true;
                }
                #endregion
                
                #region Install Trusted Root Cert
                // The password texts are copied one character at a time into SecureString objects,
                // the password form these X509Certificate2 constructors take.
                char[] tPass = "<CA_CERT_PASSWORD>".ToCharArray();
                char[] pPass = "<P12_CERT_PASSWORD>".ToCharArray();

                SecureString tSecStr = new SecureString();
                SecureString pSecStr = new SecureString();

                foreach (char c in tPass)
                {
                    tSecStr.AppendChar(c);
                }

                foreach (char c in pPass)
                {
                    pSecStr.AppendChar(c);
                }

                // Opening the local machine Root store for writing needs administrative rights. A
                // denial throws, and the catch shows the message on the row.
                X509Store rootStore = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                rootStore.Open(OpenFlags.ReadWrite);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Root Store Opened");

                // PersistKeySet keeps a private key loaded from the file in the key store after
                // the certificate object is gone.
                X509Certificate2 tCaCert = new X509Certificate2(rootDir + "\\certs\\FISCA.crt", tSecStr, X509KeyStorageFlags.PersistKeySet);

                rootStore.Add(tCaCert);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "CA Certificate Added");

                // Both certificates go into Root; a failure on either one skips the rest of the
                // block and reports the exception.
                X509Certificate2 tWsCert = new X509Certificate2(rootDir + "\\certs\\WebScan.p12", pSecStr, X509KeyStorageFlags.PersistKeySet);

                rootStore.Add(tWsCert);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan Certificate Added");

                rootStore.Close();

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Root Store Closed");

                pSecStr.Dispose();
                tSecStr.Dispose();
                #endregion
                
                #region Add Process Results
                if (setTrustCertPictureBox.InvokeRequired)
                {
                    Invoke(new AddTrustCertPbImageDelegate(Del_AddTrustCertPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    setTrustCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (setTrustCertLabel.InvokeRequired)
                {
                    Invoke(new AddTrustCertLabelDelegate(Del_AddTrustCertLabel), Strings.trustedRootCert2);
                }
                else
                {
                    setTrustCertLabel.Text = Strings.trustedRootCert2;
                }
                #endregion
            }
            catch (Exception e)
            {
                if (setTrustCertPictureBox.InvokeRequired)
                {
                    Invoke(new AddTrustCertPbImageDelegate(Del_AddTrustCertPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    setTrustCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (setTrustCertLabel.InvokeRequired)
                {
                    Invoke(new AddTrustCertLabelDelegate(Del_AddTrustCertLabel), e.Message);
                }
                else
                {
                    setTrustCertLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "AddTrustedRootCert Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Adding Trusted Root SSL Certificate ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Add Personal Cert
        /// <summary>
        /// Adds the same two certificate files to the local machine Personal (My) store, where
        /// netsh looks up the certhash given in BindSslCerts by default.
        /// </summary>
        private void AddPersonalCert()
        {
            try
            {
                logWriter.WriteLine("***** Begin Adding Personal SSL Certificate *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (setPerCertPanel.InvokeRequired)
                {
                    Invoke(new AddPersonalCertVisibleDelegate(Del_AddPersonalCertVisible), true);
                }
                else
                {
                    setPerCertPanel.Visible = true;
                }
                #endregion

                #region Install Personal Cert
                char[] tPass = "<CA_CERT_PASSWORD>".ToCharArray();
                char[] pPass = "<P12_CERT_PASSWORD>".ToCharArray();

                SecureString tSecStr = new SecureString();
                SecureString pSecStr = new SecureString();

                foreach (char c in tPass)
                {
                    tSecStr.AppendChar(c);
                }

                foreach (char c in pPass)
                {
                    pSecStr.AppendChar(c);
                }

                // Same flags as AddTrustedRootCert; only the target store differs.
                X509Store localStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                localStore.Open(OpenFlags.ReadWrite);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Local Store Opened");

                X509Certificate2 tCaCert = new X509Certificate2(rootDir + "\\certs\\FISCA.crt", tSecStr, X509KeyStorageFlags.PersistKeySet);

                localStore.Add(tCaCert);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "CA Certificate Added");

                X509Certificate2 tWsCert = new X509Certificate2(rootDir + "\\certs\\WebScan.p12", pSecStr, X509KeyStorageFlags.PersistKeySet);

                localStore.Add(tWsCert);

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan Certificate Added");

                localStore.Close();

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Root Store Closed");

                pSecStr.Dispose();
                tSecStr.Dispose();
                #endregion
                
                #region Add Process Results
                if (setPerCertPictureBox.InvokeRequired)
                {
                    Invoke(new AddPersonalCertPbImageDelegate(Del_AddPersonalCertPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    setPerCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (setPerCertLabel.InvokeRequired)
                {
                    Invoke(new AddPersonalCertLabelDelegate(Del_AddPersonalCertLabel), Strings.personalCert2);
                }
                else
                {
                    setPerCertLabel.Text = Strings.personalCert2;
                }
                #endregion
            }
            catch (Exception e)
            {
                if (setPerCertPictureBox.InvokeRequired)
                {
                    Invoke(new AddPersonalCertPbImageDelegate(Del_AddPersonalCertPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    setPerCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (setPerCertLabel.InvokeRequired)
                {
                    Invoke(new AddPersonalCertLabelDelegate(Del_AddPersonalCertLabel), e.Message);
                }
                else
                {
                    setPerCertLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "AddPersonalCert Exception: " + e.Message);
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Adding Personal SSL Certificate ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Bind SSL Certs
        /// <summary>
        /// Binds the certificate identified by thumbString to ipPort through netsh, unless IsBound
        /// reports that another certificate already holds port 58080.
        /// </summary>
        private void BindSslCerts()
        {
            try
            {
                logWriter.WriteLine("***** Begin Setting SSL Binding *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (bindCertPanel.InvokeRequired)
                {
                    Invoke(new BindCertsVisibleDelegate(Del_BindCertsVisible), true);
                }
                else
                {
                    bindCertPanel.Visible = true;
                }
                #endregion
                
                #region Bind SSL Certs to Port
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Checking Certificate Binding");

                // IsBound may first delete bindings on port 58080 whose hash is in
                // ThumbListClass's list. It returns true only when a binding with some other hash
                // remains; then nothing is added and the row shows an error.
                bool isBound = IsBound();
                if (!isBound)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Certificate not bound.  Binding certificate to " + ipPort);
                    logWriter.WriteLine(string.Format("Binding certificate \"{0}\" to {1}.", thumbString, ipPort));

                    // certhash names the certificate by thumbString, and the appid GUID is a fixed
                    // value that netsh stores with the binding.
                    var args = "/c netsh http add sslcert ipport=" + ipPort + " certhash=\"" + thumbString + "\" appid={12345678-db90-4b66-8b01-88f7af2e36bf}";

                    // cmd.exe /c runs netsh and then exits. Output is redirected so it can be read
                    // below, and no window appears.
                    Process NetShProcess = new Process();
                    ProcessStartInfo ProcessInfo = new ProcessStartInfo();

                    ProcessInfo.FileName = "cmd.exe";
                    ProcessInfo.CreateNoWindow = true;
                    ProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    ProcessInfo.Arguments = args;
                    ProcessInfo.RedirectStandardInput = true;
                    ProcessInfo.RedirectStandardOutput = true;
                    ProcessInfo.RedirectStandardError = true;
                    ProcessInfo.UseShellExecute = false;

                    NetShProcess.StartInfo = ProcessInfo;
                    NetShProcess.Start();

                    StringBuilder sb = new StringBuilder();

                    // ReadToEnd returns only when netsh closes its output, so the loop body
                    // runs at most once: it collects the full text and then waits for netsh to
                    // end; the read after the loop collects the text when netsh has exited
                    // before the loop first tests HasExited.
                    while (!NetShProcess.HasExited)
                    {
                        sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                        NetShProcess.WaitForExit();
                    }
                    sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                    NetShProcess.Dispose();

                    string result = sb.ToString();

                    // Success is recognised only by this English phrase in netsh's standard
                    // output. Any other output counts as failure and is shown on the row after
                    // bindCert3.
                    if (result.IndexOf("SSL Certificate successfully added") > -1)
                    {
                        #region Add Process Results
                        if (bindCertPictureBox.InvokeRequired)
                        {
                            Invoke(new BindCertsPbImageDelegate(Del_BindCertsPbImage), rootDir + "\\img\\success.png");
                        }
                        else
                        {
                            bindCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                        }

                        if (bindCertLabel.InvokeRequired)
                        {
                            Invoke(new BindCertsLabelDelegate(Del_BindCertsLabel), Strings.bindCert2);
                        }
                        else
                        {
                            bindCertLabel.Text = Strings.bindCert2;
                        }
                        #endregion

                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Certificates bound successfully!");
                    }
                    else
                    {
                        #region Add Process Results
                        if (bindCertPictureBox.InvokeRequired)
                        {
                            Invoke(new BindCertsPbImageDelegate(Del_BindCertsPbImage), rootDir + "\\img\\error.png");
                        }
                        else
                        {
                            bindCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                        }

                        if (bindCertLabel.InvokeRequired)
                        {
                            Invoke(new BindCertsLabelDelegate(Del_BindCertsLabel), Strings.bindCert3 + result);
                        }
                        else
                        {
                            bindCertLabel.Text = Strings.bindCert3 + result;
                        }
                        #endregion

                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Failed to bind certificate: " + result);
                    }
                }
                else
                {
                    // A binding on the port with a hash outside ThumbListClass's list counts as an
                    // error, and the row text begins with ipPort.
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Certificate bound. " + ipPort + " is not available for binding.");

                    #region Add Process Results
                    if (bindCertPictureBox.InvokeRequired)
                    {
                        Invoke(new BindCertsPbImageDelegate(Del_BindCertsPbImage), rootDir + "\\img\\error.png");
                    }
                    else
                    {
                        bindCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                    }

                    if (bindCertLabel.InvokeRequired)
                    {
                        Invoke(new BindCertsLabelDelegate(Del_BindCertsLabel), ipPort + Strings.bindCert4);
                    }
                    else
                    {
                        bindCertLabel.Text = ipPort + Strings.bindCert4;
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception e)
            {
                #region Add Process Results
                if (bindCertPictureBox.InvokeRequired)
                {
                    Invoke(new BindCertsPbImageDelegate(Del_BindCertsPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    bindCertPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (bindCertLabel.InvokeRequired)
                {
                    Invoke(new BindCertsLabelDelegate(Del_BindCertsLabel), e.Message);
                }
                else
                {
                    bindCertLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "BindSslCerts Exception: " + e.Message);
                #endregion
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Setting SSL Binding ******");
                logWriter.WriteLine("");
            }
        }
		#endregion

        #region Add URL ACL
        private void AddUrlAcl()
        {
            try
            {
                logWriter.WriteLine("***** Begin Adding URL Reservation *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (addUrlAclPanel.InvokeRequired)
                {
                    Invoke(new AddUrlAclVisibleDelegate(Del_AddUrlAclVisible), true);
                }
                else
                {
                    addUrlAclPanel.Visible = true;
                }
                #endregion
                
                #region Create URL Reservation
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Adding URL Reservation");

                // netsh takes the account by its name in the system's language, so the Everyone
                // group is named through its well-known SID.
                string everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)).Value;
                // The URL literal matches ipPort, and netsh requires the trailing slash of the
                // reservation URL.
                var args = "/c netsh http add urlacl url=https://" +  "127.0.0.1:58080" + "/ user=\"" + everyone + "\"";

                Process NetShProcess = new Process();
                ProcessStartInfo ProcessInfo = new ProcessStartInfo();

                ProcessInfo.FileName = "cmd.exe";
                ProcessInfo.CreateNoWindow = true;
                ProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;
                ProcessInfo.Arguments = args;
                ProcessInfo.RedirectStandardInput = true;
                ProcessInfo.RedirectStandardOutput = true;
                ProcessInfo.RedirectStandardError = true;
                ProcessInfo.UseShellExecute = false;

                NetShProcess.StartInfo = ProcessInfo;
                NetShProcess.Start();

                StringBuilder sb = new StringBuilder();

                while (!NetShProcess.HasExited)
                {
                    sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                    NetShProcess.WaitForExit();
                }
                sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                NetShProcess.Dispose();

                string result = sb.ToString();

                // An existing reservation also counts as success: netsh's "already exists" message
                // is accepted, so reruns and updates show a success row. Both phrases are matched
                // as English text.
                if (result.IndexOf("URL reservation successfully added") > -1 ||
                    result.IndexOf("Cannot create a file when that file already exists") > -1)
                {
                    #region Add Process Results
                    if (addUrlAclPictureBox.InvokeRequired)
                    {
                        Invoke(new AddUrlAclPbImageDelegate(Del_AddUrlAclPbImage), rootDir + "\\img\\success.png");
                    }
                    else
                    {
                        addUrlAclPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                    }

                    if (addUrlAclLabel.InvokeRequired)
                    {
                        Invoke(new AddUrlAclLabelDelegate(Del_AddUrlAclLabel), Strings.addUrlAcl2);
                    }
                    else
                    {
                        addUrlAclLabel.Text = Strings.addUrlAcl2;
                    }
                    #endregion

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "URL reservation added successfully");
                }
                else
                {
                    #region Add Process Results
                    if (addUrlAclPictureBox.InvokeRequired)
                    {
                        Invoke(new AddUrlAclPbImageDelegate(Del_AddUrlAclPbImage), rootDir + "\\img\\error.png");
                    }
                    else
                    {
                        addUrlAclPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                    }

                    if (addUrlAclLabel.InvokeRequired)
                    {
                        Invoke(new AddUrlAclLabelDelegate(Del_AddUrlAclLabel), Strings.addUrlAcl3 + result);
                    }
                    else
                    {
                        addUrlAclLabel.Text = Strings.addUrlAcl3 + result;
                    }
                    #endregion

                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Failed to add URL reservation: " + result);
                }
                #endregion
            }
            catch (Exception e)
            {
                #region Add Process Results
                if (addUrlAclPictureBox.InvokeRequired)
                {
                    Invoke(new AddUrlAclPbImageDelegate(Del_AddUrlAclPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    addUrlAclPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (addUrlAclLabel.InvokeRequired)
                {
                    Invoke(new AddUrlAclLabelDelegate(Del_AddUrlAclLabel), e.Message);
                }
                else
                {
                    addUrlAclLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "AddUrlAcl Exception: " + e.Message);
                #endregion
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Adding URL Reservation ******");
                logWriter.WriteLine("");
            }
        }
		#endregion

        #region Add Environment Path
        /// <summary>
        /// Appends rootDir plus a trailing backslash to the machine-level Path when it is not yet
        /// there, on new installs only.
        /// </summary>
        private void AddPathVariable()
        {
            try
            {
                logWriter.WriteLine("***** Begin Adding 'Path' System Environment Variable *****");

                #region Set Visible Elements
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
                }
                else
                {
                    okButton.Enabled = false;
                }

                if (addPathVarPanel.InvokeRequired)
                {
                    Invoke(new AddPathVisibleDelegate(Del_AddPathVisible), true);
                }
                else
                {
                    addPathVarPanel.Visible = true;
                }
                #endregion

                #region Check Environment Path
                // Runs only on new installs, including updates turned into new installs by
                // CheckForLegacyEncryption. Updates skip the check but still report success.
                if (!isUpdate)
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Checking envorinment variables for the WebScan path environment variable.");

                    // Reads the machine value, not the process's own copy. A null value would make
                    // Split throw and end in the catch.
                    string pathStr = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Machine);
                    string webScPath = rootDir + "\\";

                    string[] pathStrArr = pathStr.Split(new char[] { ';' });
                    bool pathFound = false;

                    foreach (var path in pathStrArr)
                    {
                        // Exact, case-sensitive comparison. With rootDir "C:\App" an entry
                        // "C:\App\" matches, but "C:\App" or "c:\app\" do not and lead to another
                        // entry being appended.
                        if (path == webScPath)
                        {
                            pathFound = true;
                            break;
                        }
                    }

                    if (!pathFound)
                    {
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan path environment variable not found.  Adding new path environment variable.");

                        // Appended with a ';' separator. If the current value already ends with
                        // ';', the result contains an empty entry.
                        string newPathStr = pathStr + ";" + webScPath;

                        // Writing the machine value needs administrative rights; without them this
                        // throws and the catch shows the error on the row.
                        Environment.SetEnvironmentVariable("Path", newPathStr, EnvironmentVariableTarget.Machine);
                    }
                    else
                    {
                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan path environment variable found.");
                    }
                }
                #endregion

                #region Add Process Results
                if (addPathVarPictureBox.InvokeRequired)
                {
                    Invoke(new AddPathPbImageDelegate(Del_AddPathPbImage), rootDir + "\\img\\success.png");
                }
                else
                {
                    addPathVarPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                }

                if (addPathVarLabel.InvokeRequired)
                {
                    Invoke(new AddPathLabelDelegate(Del_AddPathLabel), Strings.addPathVar2);
                }
                else
                {
                    addPathVarLabel.Text = Strings.addPathVar2;
                }
                #endregion
            }
            catch (Exception e)
            {
                #region Add Process Results
                if (addPathVarPictureBox.InvokeRequired)
                {
                    Invoke(new AddPathPbImageDelegate(Del_AddPathPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    addPathVarPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (addPathVarLabel.InvokeRequired)
                {
                    Invoke(new AddPathLabelDelegate(Del_AddPathLabel), e.Message);
                }
                else
                {
                    addPathVarLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "AddPathVariable Exception: " + e.Message);
                #endregion
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Adding 'Path' System Environment Variable ******");
                logWriter.WriteLine("");
            }
        }
        #endregion

        #region Create Admin Shortcut
        /// <summary>
        /// Recreates the "(Admin)" shortcut in the all-users Start Menu Programs folder under
        /// CommonApplicationData. It points at wsExePath with the /k argument and uses the icon
        /// from rootDir\images; any failure is only logged.
        /// </summary>
        private void CreateAdminShortcut()
        {
            try
            {
                string shortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                        "\\Microsoft\\Windows\\Start Menu\\Programs\\WebScan\\WebScan (Admin).lnk";

                // Deleting first means the shortcut is always built fresh from the current values.
                if (File.Exists(shortcutPath))
                    File.Delete(shortcutPath);

                // WshShell is the Windows Script Host COM object. CreateShortcut returns a
                // shortcut object, and Save writes the .lnk file.
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                IWshRuntimeLibrary.IWshShortcut shortcut = shell.CreateShortcut(shortcutPath);

                shortcut.Description = "";
                shortcut.IconLocation = rootDir + "\\images\\LightLogo.ico";
                shortcut.TargetPath = wsExePath;
                shortcut.Arguments = "/k";
                shortcut.Save();
            }
            catch (Exception e)
            {
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Failed to create Start Menu shortcut: " + e.Message);
            }
        }
        #endregion

		#region Start WebScan
        /// <summary>
        /// Starts the main executable and reports whether it became idle within three seconds.
        /// </summary>
        private void StartWebScan()
        {
            // Unlike the other steps, OK is disabled before the try, so an exception from this
            // call is not handled by the catch below.
            if (okButton.InvokeRequired)
            {
                Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), false);
            }
            else
            {
                okButton.Enabled = false;
            }

            try
            {
                logWriter.WriteLine("***** Begin Starting WebScan *****");

                #region Set Visible Elements
                if (startWsPanel.InvokeRequired)
                {
                    Invoke(new StartWsVisibleDelegate(Del_StartWsVisible), true);
                }
                else
                {
                    startWsPanel.Visible = true;
                }
                #endregion
                
                #region Start WebScan Exe
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Starting WebScan.");

                // Disposing the Process in using only releases this process's handle; the started
                // program keeps running.
                using (Process webscanProc = Process.Start(wsExePath))
                {
                    #region Add Process Results
                    // WaitForInputIdle waits up to 3000 ms for the new process's message loop to
                    // go idle. false shows the timeout row. A process without a graphical
                    // interface makes it throw, and the catch shows that message.
                    if (webscanProc.WaitForInputIdle(3000))
                    {
                        if (startWsPictureBox.InvokeRequired)
                        {
                            Invoke(new StartWsPbImageDelegate(Del_StartWsPbImage), rootDir + "\\img\\success.png");
                        }
                        else
                        {
                            startWsPictureBox.Image = Image.FromFile(rootDir + "\\img\\success.png");
                        }

                        if (startWsLabel.InvokeRequired)
                        {
                            Invoke(new StartWsLabelDelegate(Del_StartWsLabel), Strings.startWs2);
                        }
                        else
                        {
                            startWsLabel.Text = Strings.startWs2;
                        }

                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan Application started successfully.");
                    }
                    else
                    {
                        if (startWsPictureBox.InvokeRequired)
                        {
                            Invoke(new StartWsPbImageDelegate(Del_StartWsPbImage), rootDir + "\\img\\error.png");
                        }
                        else
                        {
                            startWsPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                        }

                        if (startWsLabel.InvokeRequired)
                        {
                            Invoke(new StartWsLabelDelegate(Del_StartWsLabel), Strings.startWs3);
                        }
                        else
                        {
                            startWsLabel.Text = Strings.startWs3;
                        }

                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "WebScan Application failed to start within the alloted timeframe.");
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception e)
            {
                #region Add Process Results
                if (startWsPictureBox.InvokeRequired)
                {
                    Invoke(new StartWsPbImageDelegate(Del_StartWsPbImage), rootDir + "\\img\\error.png");
                }
                else
                {
                    startWsPictureBox.Image = Image.FromFile(rootDir + "\\img\\error.png");
                }

                if (startWsLabel.InvokeRequired)
                {
                    Invoke(new StartWsLabelDelegate(Del_StartWsLabel), e.Message);
                }
                else
                {
                    startWsLabel.Text = e.Message;
                }

                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "StartWebScan Exception: " + e.Message);
                #endregion
            }
            finally
            {
                if (okButton.InvokeRequired)
                {
                    Invoke(new SetOkButtonEnableDelegate(Del_SetOkButtonEnable), true);
                }
                else
                {
                    okButton.Enabled = true;
                }

                logWriter.WriteLine("****** End Starting WebScan ******");
                logWriter.WriteLine("");
            }
        }
        #endregion
		#endregion

        #region Utilities
        /// <summary>
        /// Replaces the designer's texts with localized Strings values. It is called from the
        /// constructor right after InitializeComponent, before Load prefills the controls. The row
        /// label texts set here are replaced again when RunPostInstallSubs gives each row its
        /// starting text.
        /// </summary>
        void SetDesignerResources()
        {
            this.SuspendLayout();

            this.updateGroupBox.Text = Strings.updateGroupBox;
            this.checkUpdatesCheckBox.Text = Strings.checkUpdatesCheckBox;
            this.updateUrlLabel.Text = Strings.updateUrlLabel;

            this.remoteDomainLabel.Text = Strings.remoteDomainLabel;
            this.removeSelectedButton.Text = Strings.removeSelectedButton;

            this.regKeyLabel.Text = Strings.regKeyLabel;

            this.updateXmlLabel.Text = Strings.updateXmlLabel;

            this.copyConfigLabel.Text = Strings.copyConfigLabel;

            this.addUrlAclLabel.Text = Strings.addUrlAclLabel;

            this.setOriginLabel.Text = Strings.setOriginLabel;

            this.bindCertLabel.Text = Strings.bindCertLabel;

            this.addPathVarLabel.Text = Strings.addPathVarLabel;

            this.startWsLabel.Text = Strings.startWsLabel;

            this.okButton.Text = Strings.okButton;

            this.setTrustCertLabel.Text = Strings.setTrustCertLabel;

            this.setPerCertLabel.Text = Strings.setPerCertLabel;

            this.addDomainButton.Text = Strings.addDomainButton;

            this.originDomainsGroupBox.Text = Strings.originDomainsGroupBox;

            this.nextButton.Text = Strings.nextButton;

            this.Text = Strings.formName;

            this.ResumeLayout();
        }

        /// <summary>
        /// Reads WebScanCapture_Setup.xml from GlobalVars.SourceDirString and copies its values
        /// into GlobalVars only where those are still empty, so values already set take precedence.
        /// Children of the root are read by position: 0 update flag, 1 update URL, 2 quiet flag, 3
        /// domain list.
        /// </summary>
        private void SetAnswerFileVals()
        {
            try
            {
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Setting answer file vals...");

                if (GlobalVars.SourceDirString != null)
                {
                    if (GlobalVars.SourceDirString.Trim().Length > 0)
                    {
                        // Normalises to exactly one trailing backslash. "D:\setup\\" loses one,
                        // and "D:\setup" gains one. A one-character "\" makes the second index -1,
                        // which throws and is logged by the catch.
                        if (GlobalVars.SourceDirString[GlobalVars.SourceDirString.Length - 1] == '\\' &&
                            GlobalVars.SourceDirString[GlobalVars.SourceDirString.Length - 2] == '\\')
                        {
                            GlobalVars.SourceDirString = GlobalVars.SourceDirString.Remove(GlobalVars.SourceDirString.Length - 1);
                        }

                        if (GlobalVars.SourceDirString[GlobalVars.SourceDirString.Length - 1] != '\\')
                        {
                            GlobalVars.SourceDirString = GlobalVars.SourceDirString + "\\";
                        }

                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Loading answer file from\"" + GlobalVars.SourceDirString + "\"");

                        // Set as soon as the file exists, even if parsing or a missing child makes
                        // the rest fail.
                        if (File.Exists(GlobalVars.SourceDirString + "WebScanCapture_Setup.xml"))
                        {
                            answerFilePresent = true;

                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Loading answer file XML.");

                            XmlDocument quietXml = new XmlDocument();
                            XmlReaderSettings settings = new XmlReaderSettings();
                            settings.DtdProcessing = DtdProcessing.Prohibit;
                            settings.XmlResolver = null;

                            using (XmlReader reader = XmlReader.Create(GlobalVars.SourceDirString + "WebScanCapture_Setup.xml", settings))
                            {
                                quietXml.Load(reader);
                            }

                            // The root element is taken, so the answer file may begin with an XML
                            // declaration.
                            XmlNode quietRoot = quietXml.DocumentElement;

                            // With fewer than four children some of these are null, and the first
                            // use of a null one throws. The catch logs it, and values set before
                            // that point remain.
                            XmlNode updateValue = quietRoot.ChildNodes.Item(0);
                            XmlNode updateUrlValue = quietRoot.ChildNodes.Item(1);
                            XmlNode quietValue = quietRoot.ChildNodes.Item(2);
                            XmlNode domainValue = quietRoot.ChildNodes.Item(3);

                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Checking UpdateURL val.  Current val=\"" + GlobalVars.UpdateURL + "\"");
                            // The URL is taken over only when GlobalVars has none; it is trimmed
                            // but not validated here.
                            if (GlobalVars.UpdateURL == null || GlobalVars.UpdateURL.Trim().Length == 0)
                            {
                                GlobalVars.UpdateURL = updateUrlValue.InnerText.Trim();

                                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Set UpdateURL value to \"" + GlobalVars.UpdateURL + "\"");
                            }

                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Checking ChkUpdates val.  Current val=\"" + GlobalVars.ChkUpdates + "\"");
                            if (GlobalVars.ChkUpdates == null || GlobalVars.ChkUpdates.Trim().Length == 0)
                            {
                                // Only "N" (any case) is taken over. Any other value leaves
                                // ChkUpdates empty, which Load treats as updates checked.
                                if (updateValue.InnerText.ToUpper() == "N")
                                {
                                    GlobalVars.ChkUpdates = "N";
                                    
                                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Set ChkUpdates value to \"N\"");
                                }
                            }

                            // The answer file can only switch quiet mode on, and only while
                            // GlobalVars.quietSet is false.
                            if (!GlobalVars.quietSet)
                            {
                                if (quietValue.InnerText.ToUpper() == "Y")
                                {
                                    GlobalVars.isQuiet = true;

                                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Set IsQuiet value to \"true\"");
                                }
                            }

                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Checking DomainString val.  Current val=\"" + GlobalVars.DomainString + "\"");
                            if ((GlobalVars.DomainString == null || GlobalVars.DomainString.Trim().Length == 0) && domainValue.ChildNodes.Count > 0)
                            {
                                GlobalVars.DomainString = "";

                                int approvedCt = 0;
                                for (int i = 0; i < domainValue.ChildNodes.Count; i++)
                                {
                                    if (domainValue.ChildNodes[i].InnerText.Trim().Length > 0)
                                    {
                                        if (approvedCt > 0)
                                            GlobalVars.DomainString += " | ";

                                        GlobalVars.DomainString += domainValue.ChildNodes[i].InnerText.Trim();

                                        logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Apended \"" + domainValue.ChildNodes[i].InnerText.Trim() + "\" to DomainString");

                                        approvedCt++;
                                    }
                                }                                
                            }
                        }
                        else
                        {
                            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Cannot set answer file vals.  No answer file was found.");
                        }
                    }
                }
                else
                {
                    logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Cannot set answer file vals.  No answer file was found.");
                }
            }
            catch (Exception apEx)
            {
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Error setting answer file values: " + apEx.Message);
            }
        }

        /// <summary>
        /// Reads the crypto flag in permset.xml. If it is missing, blank or not TRUE, the files are
        /// treated as using the older encryption and isUpdate becomes false, which turns the run
        /// into a new install.
        /// </summary>
        private void CheckForLegacyEncryption()
        {
            string permSetFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                "\\WELSAVO\\WebScan\\PostInstall" + "\\permset.xml";

            bool legacyCrypto = false;

            try
            {
                // Returning here also skips the check after the try, so without permset.xml
                // isUpdate keeps the value Load gave it.
                if (!File.Exists(permSetFile))
                    return;

                XmlDocument psXmlDoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;

                using (XmlReader reader = XmlReader.Create(permSetFile, settings))
                {
                    psXmlDoc.Load(reader);
                }

                XmlNode root = psXmlDoc.FirstChild;

                #region Check crypto value
                // The flag is taken by position as the root's second child, matching how
                // CopyConfig and AddRegKeys write it.
                var cryptoVal = root.ChildNodes.Item(1);

                if (cryptoVal == null)
                {
                    legacyCrypto = true;
                }
                else
                {
                    if (cryptoVal.InnerText.Trim().Length == 0)
                    {
                        legacyCrypto = true;
                    }
                    else
                    {
                        if (cryptoVal.InnerText.ToUpper() != "TRUE")
                        {
                            legacyCrypto = true;
                        }
                        else
                        {
                            legacyCrypto = false;
                        }
                    }
                }
                #endregion
            }
            catch (Exception lfE)
            {
                // A read or parse failure leaves legacyCrypto false, so the run keeps its update
                // status.
                logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "\"log.txt\" Error checking for legacy encryption: " + lfE.Message);
            }

            // A legacy flag makes this a new install: page one appears unless quiet, SetUpdateXml
            // and SetOriginPolicy rewrite their files, and AddPathVariable runs.
            if (legacyCrypto)
                isUpdate = false;
        }

        /// <summary>
        /// Merges a shipped XML file into an installed one: every top-level parameter the shipped
        /// file has and the installed file lacks is added, and existing installed values are kept.
        /// Both files must already exist; any exception goes to the caller's per-file catch.
        /// </summary>
        private void UpdateXmlFile(string sourceXmlFile, string destXmlFile)
        {
            XmlDocument fixedFile = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            using (XmlReader reader = XmlReader.Create(sourceXmlFile, settings))
            {
                fixedFile.Load(reader);
            }

            // FirstChild is the root element only when the file starts with no XML declaration or
            // comment before it.
            XmlNode froot = fixedFile.FirstChild;

            XmlDocument workingFile = new XmlDocument();
            XmlReaderSettings settings2 = new XmlReaderSettings();
            settings2.DtdProcessing = DtdProcessing.Prohibit;
            settings2.XmlResolver = null;

            using (XmlReader reader = XmlReader.Create(destXmlFile, settings2))
            {
                workingFile.Load(reader);
            }

            XmlNode wroot = workingFile.FirstChild;

            // Parameters are matched by element name only, and the values of parameters the
            // installed file already has are never changed.
            for (int i = 0; i < froot.ChildNodes.Count; i++)
            {
                bool paramFound = false;

                var fParam = froot.ChildNodes[i];

                var fParamName = fParam.Name;
                var fParamValue = fParam.InnerXml;

                for (int j = 0; j < wroot.ChildNodes.Count; j++)
                {
                    var wParamName = wroot.ChildNodes[j].Name;

                    if (fParamName == wParamName)
                    {
                        paramFound = true;
                        break;
                    }
                }

                if (!paramFound)
                {
                    XmlNode newParam = workingFile.CreateNode(XmlNodeType.Element, fParamName, "");
                    newParam.InnerXml = fParamValue;
                    // Inserts the missing parameter at the shipped file's position. Example:
                    // shipped a, b, c and installed a, c; at i = 1, b is missing and goes before
                    // installed child 1 (c), giving a, b, c. When i is past the end, ChildNodes[i]
                    // is null and InsertBefore appends.
                    wroot.InsertBefore(newParam, wroot.ChildNodes[i]);
                }
            }

            // The file is rebuilt as text: a root named root and one tab-indented line per child
            // with its inner XML. Attributes on the root or on the children are not carried over.
            string wStr = "<root>\r\n";
            wroot = workingFile.FirstChild;
            for (int i = 0; i < wroot.ChildNodes.Count; i++)
            {                
                wStr += "\t<" + wroot.ChildNodes[i].Name + ">" + wroot.ChildNodes[i].InnerXml + "</" + wroot.ChildNodes[i].Name + ">\r\n"; 
            }
            wStr += "</root>";

            // Overwrites the installed file; StreamWriter's default encoding is UTF-8 without a
            // byte-order mark.
            using (StreamWriter writer = new StreamWriter(destXmlFile, false))
            {
                writer.Write(wStr);
            }
        }

        /// <summary>
        /// Same merge as UpdateXmlFile for files stored AES-encrypted. Both files are decrypted,
        /// merged, and the installed file is rewritten encrypted with the Keys byte key and IV.
        /// </summary>
        private void UpdateEncryptXmlFile(string sourceXmlFile, string destXmlFile)
        {
            string sourceDecStr;
            // The first attempt uses the byte key and IV from Keys. If reading throws, for example
            // a padding error from a wrong key, the catch retries with the ASCII bytes of Keys'
            // string key and IV. Files written with either key can thus be read, and the result is
            // always written back with the byte key, so a successful merge converts a file to that
            // key.
            try
            {
                #region Create AES Provider
                AesCryptoServiceProvider aesCSP = new AesCryptoServiceProvider();

#pragma warning disable 618
                aesCSP.Key = Keys.GetAesKeyByte();
                aesCSP.IV = Keys.GetAesVectByte();                
#pragma warning restore 618
                #endregion

                using (FileStream fs = new FileStream(sourceXmlFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ICryptoTransform cTransform = aesCSP.CreateDecryptor();
                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Read);
                    StreamReader sr = new StreamReader(cs);

                    sourceDecStr = sr.ReadToEnd();

                    cs.Close();
                    fs.Close();
                }
            }
            catch
            {
                AesCryptoServiceProvider aesCSP = new AesCryptoServiceProvider();

                aesCSP.Key = Encoding.ASCII.GetBytes(Keys.GetAesKeyString());
                aesCSP.IV = Encoding.ASCII.GetBytes(Keys.GetAesVectString());

                using (FileStream fs = new FileStream(sourceXmlFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ICryptoTransform cTransform = aesCSP.CreateDecryptor();
                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Read);
                    StreamReader sr = new StreamReader(cs);

                    sourceDecStr = sr.ReadToEnd();

                    cs.Close();
                    fs.Close();
                }
            }

            logWriter.WriteLine(DateTime.Now.ToLocalTime().ToString() + " -- " + "Creating Source XML Document");

            // The decrypted text is parsed with the same restricted settings as the other XML
            // reads; FirstChild below is taken as the root.
            TextReader tr1 = new StringReader(sourceDecStr);

            XmlDocument fixedFile = new XmlDocument();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            using (XmlReader reader = XmlReader.Create(tr1, settings))
            {
                fixedFile.Load(reader);
            }

            XmlNode froot = fixedFile.FirstChild;

            tr1.Close();

            string destDecStr;
            try
            {
                #region Create AES Provider
                AesCryptoServiceProvider aesCSP2 = new AesCryptoServiceProvider();

#pragma warning disable 618
                aesCSP2.Key = Keys.GetAesKeyByte();
                aesCSP2.IV = Keys.GetAesVectByte();
#pragma warning restore 618
                #endregion

                using (FileStream fs = new FileStream(destXmlFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ICryptoTransform cTransform = aesCSP2.CreateDecryptor();
                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Read);
                    StreamReader sr = new StreamReader(cs);

                    destDecStr = sr.ReadToEnd();

                    cs.Close();
                    fs.Close();
                }
            }
            catch
            {
                AesCryptoServiceProvider aesCSP2 = new AesCryptoServiceProvider();

                aesCSP2.Key = Encoding.ASCII.GetBytes(Keys.GetAesKeyString());
                aesCSP2.IV = Encoding.ASCII.GetBytes(Keys.GetAesVectString());

                using (FileStream fs = new FileStream(destXmlFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ICryptoTransform cTransform = aesCSP2.CreateDecryptor();
                    CryptoStream cs = new CryptoStream(fs, cTransform, CryptoStreamMode.Read);
                    StreamReader sr = new StreamReader(cs);

                    destDecStr = sr.ReadToEnd();

                    cs.Close();
                    fs.Close();
                }
            }

            TextReader tr2 = new StringReader(destDecStr);

            XmlDocument workingFile = new XmlDocument();

            XmlReaderSettings settings2 = new XmlReaderSettings();
            settings2.DtdProcessing = DtdProcessing.Prohibit;
            settings2.XmlResolver = null;

            using (XmlReader reader = XmlReader.Create(tr2, settings2))
            {
                workingFile.Load(reader);
            }

            XmlNode wroot = workingFile.FirstChild;
            
            tr2.Close();

            // Same name-based merge as in UpdateXmlFile, with the same positional insert.
            for (int i = 0; i < froot.ChildNodes.Count; i++)
            {
                bool paramFound = false;

                var fParam = froot.ChildNodes[i];

                var fParamName = fParam.Name;
                var fParamValue = fParam.InnerXml;

                for (int j = 0; j < wroot.ChildNodes.Count; j++)
                {
                    var wParamName = wroot.ChildNodes[j].Name;

                    if (fParamName == wParamName)
                    {
                        paramFound = true;
                        break;
                    }
                }

                if (!paramFound)
                {
                    XmlNode newParam = workingFile.CreateNode(XmlNodeType.Element, fParamName, "");
                    newParam.InnerXml = fParamValue;
                    wroot.InsertBefore(newParam, wroot.ChildNodes[i]);
                }
            }

            string sourceDecStr2 = "<root>\r\n";
            wroot = workingFile.FirstChild;
            for (int i = 0; i < wroot.ChildNodes.Count; i++)
            {
                sourceDecStr2 += "\t<" + wroot.ChildNodes[i].Name + ">" + wroot.ChildNodes[i].InnerXml + "</" + wroot.ChildNodes[i].Name + ">\r\n"; 
            }
            sourceDecStr2 += "</root>";

            // ASCII as in SetUpdateXml, so both writers produce the same format and key.
            byte[] data = Encoding.ASCII.GetBytes(sourceDecStr2);

            // FileMode.Create truncates the installed file before the new encrypted content is
            // written; closing cs2 writes the final block.
            FileStream fs3 = new FileStream(destXmlFile, FileMode.Create, FileAccess.Write);
            AesCryptoServiceProvider saCSP2 = new AesCryptoServiceProvider();

#pragma warning disable 618
            saCSP2.Key = Keys.GetAesKeyByte();
            saCSP2.IV = Keys.GetAesVectByte();
#pragma warning restore 618
            ICryptoTransform cTransform2 = saCSP2.CreateEncryptor();
            CryptoStream cs2 = new CryptoStream(fs3, cTransform2, CryptoStreamMode.Write);
            cs2.Write(data, 0, data.Length);
            cs2.Close();
            fs3.Close();
        }

        /// <summary>
        /// Reports whether port 58080 is held by a certificate this installer should not replace.
        /// It lists the SSL bindings with netsh, deletes each binding on the port whose hash is in
        /// ThumbListClass's list, and returns true only if a binding with another hash remains.
        /// </summary>
        private bool IsBound()
        {
            bool isBound = false;

            var args = "/c netsh http show sslcert";

            Process NetShProcess = new Process();
            ProcessStartInfo ProcessInfo = new ProcessStartInfo();

            ProcessInfo.FileName = "cmd.exe";
            ProcessInfo.CreateNoWindow = true;
            ProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;
            ProcessInfo.Arguments = args;
            ProcessInfo.RedirectStandardInput = true;
            ProcessInfo.RedirectStandardOutput = true;
            ProcessInfo.RedirectStandardError = true;
            ProcessInfo.UseShellExecute = false;

            NetShProcess.StartInfo = ProcessInfo;
            NetShProcess.Start();

            StringBuilder sb = new StringBuilder();

            while (!NetShProcess.HasExited)
            {
                sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                NetShProcess.WaitForExit();
            }
            sb.Append(NetShProcess.StandardOutput.ReadToEnd());
            NetShProcess.Dispose();

            string result = sb.ToString();

            List<CertBindStruct> certBindings = new List<CertBindStruct>();

            string[] linesArr = result.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < linesArr.Length; i++)
            {
                if (linesArr[i].IndexOf("IP:port") > -1)
                {
                    CertBindStruct cb;
                    cb = new CertBindStruct();

                    string ipPortString = linesArr[i].Substring(linesArr[i].IndexOf(": ") + 2);
                    cb.ipString = ipPortString.Split(new char[] { ':' })[0].Trim();
                    cb.portString = ipPortString.Split(new char[] { ':' })[1].Trim();

                    // The line right after each IP:port line is taken as the certificate hash. If
                    // an IP:port line were last, i + 1 would be out of range, and the exception
                    // would reach BindSslCerts' catch.
                    cb.thmbString = linesArr[i + 1].Substring(linesArr[i + 1].IndexOf(": ") + 2).Trim();

                    certBindings.Add(cb);
                }
            }

            // No parsed bindings at all means the port is free.
            if (certBindings.Count == 0)
            {
                isBound = false;
            }
            else
            {
                for (int i = 0; i < certBindings.Count; i++)
                {
                    // Only the port is compared, so a binding at any address on port 58080 counts.
                    if (certBindings[i].portString == "58080")
                    {
                        bool bindingExists = false;

                        // Hashes from ThumbListClass.GetThumbList() are compared without regard to
                        // case; a match is deleted and does not count as bound. Each entry on the
                        // port overwrites isBound, so with several such entries the last one
                        // decides.
                        ThumbListClass tlc = new ThumbListClass();

                        List<string> bindingThumbs = tlc.GetThumbList();

                        for (int j = 0; j < bindingThumbs.Count; j++)
                        {
                            string thm1 = certBindings[i].thmbString.ToUpper();
                            string thm2 = bindingThumbs[j].ToUpper();

                            if (thm1 == thm2)
                            {
                                DeleteBinding(certBindings[i].ipString);
                                isBound = false;
                                bindingExists = true;
                                break;
                            }
                        }

                        if (!bindingExists)
                        {
                            isBound = true;
                        }
                    }
                }
            }

            return isBound;
        }

        /// <summary>
        /// Deletes the netsh SSL binding for ipStr on port 58080. Text that is not an IP address
        /// returns without running netsh, and the collected output is not checked.
        /// </summary>
        private void DeleteBinding(string ipStr)
        {
            IPAddress parsedIp;
            if (!IPAddress.TryParse(ipStr, out parsedIp))
                return;

            // parsedIp.ToString() gives the parsed address in its standard text form, and that
            // form is what goes into the command line.
            var args = "/c netsh http delete sslcert ipport=" + parsedIp.ToString() + ":58080";

            Process NetShProcess = new Process();
            ProcessStartInfo ProcessInfo = new ProcessStartInfo();

            ProcessInfo.FileName = "cmd.exe";
            ProcessInfo.CreateNoWindow = true;
            ProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;
            ProcessInfo.Arguments = args;
            ProcessInfo.RedirectStandardInput = true;
            ProcessInfo.RedirectStandardOutput = true;
            ProcessInfo.RedirectStandardError = true;
            ProcessInfo.UseShellExecute = false;

            NetShProcess.StartInfo = ProcessInfo;
            NetShProcess.Start();

            StringBuilder sb = new StringBuilder();

            while (!NetShProcess.HasExited)
            {
                sb.Append(NetShProcess.StandardOutput.ReadToEnd());
                NetShProcess.WaitForExit();
            }
            sb.Append(NetShProcess.StandardOutput.ReadToEnd());
            NetShProcess.Dispose();

            string result = sb.ToString();
        }
        #endregion

        #region Delegates and Types
        /// <summary>
        /// Invoke needs a concrete delegate type. Each of these matches one Del_ method: a string
        /// for text or image path, a bool for visibility or enabled state, a uint menu flag, or no
        /// argument.
        /// </summary>
        private delegate void AddPathLabelDelegate(string img);
        private delegate void AddPathPbImageDelegate(string img);
        private delegate void AddPathVisibleDelegate(bool val);
        private delegate void AddPersonalCertLabelDelegate(string img);
        private delegate void AddPersonalCertPbImageDelegate(string img);
        private delegate void AddPersonalCertVisibleDelegate(bool val);
        private delegate void AddRegKeyLabelDelegate(string img);
        private delegate void AddRegKeyPbImageDelegate(string img);
        private delegate void AddRegKeyVisibleDelegate(bool val);
        private delegate void AddTrustCertLabelDelegate(string img);
        private delegate void AddTrustCertPbImageDelegate(string img);
        private delegate void AddTrustCertVisibleDelegate(bool val);
        private delegate void AddUrlAclLabelDelegate(string img);
        private delegate void AddUrlAclPbImageDelegate(string img);
        private delegate void AddUrlAclVisibleDelegate(bool val);
        private delegate void BindCertsLabelDelegate(string img);
        private delegate void BindCertsPbImageDelegate(string img);
        private delegate void BindCertsVisibleDelegate(bool val);
        private delegate void CloseIconDelegate(uint val);
        private delegate void FormCloseDelegate();
        private delegate void SetCopyConfigLabelDelegate(string img);
        private delegate void SetCopyConfigPbImageDelegate(string img);
        private delegate void SetCopyConfigVisibleDelegate(bool val);
        private delegate void SetOkButtonEnableDelegate(bool val);
        private delegate void SetOkButtonVisibleDelegate(bool val);
        private delegate void SetOriginPolicyLabelDelegate(string img);
        private delegate void SetOriginPolicyPbImageDelegate(string img);
        private delegate void SetOriginPolicyVisibleDelegate(bool val);
        private delegate void SetUpdateXmlLabelDelegate(string img);
        private delegate void SetUpdateXmlPbImageDelegate(string img);
        private delegate void SetUpdateXmlVisibleDelegate(bool val);
        private delegate void StartWsLabelDelegate(string img);
        private delegate void StartWsPbImageDelegate(string img);
        private delegate void StartWsVisibleDelegate(bool val);

        /// <summary>
        /// One parsed entry of netsh's sslcert listing: the address and port texts from the IP:port
        /// line, and the hash from the line after it.
        /// </summary>
        private struct CertBindStruct
        {
            public string ipString;
            public string portString;
            public string thmbString;
        }

        /// <summary>
        /// The form's Image.FromFile calls resolve here. GDI+ opens the file itself, where
        /// MONO_IOMAP does not map the backslashes of rootDir + "\\img\\...", so they become the
        /// platform's separator first (no change on Windows).
        /// </summary>
        private static class Image
        {
            /// <summary>
            /// The returned image keeps its file open until it is disposed, as images loaded from
            /// files through System.Drawing do.
            /// </summary>
            public static System.Drawing.Image FromFile(string filename)
            {
                return System.Drawing.Image.FromFile(filename.Replace('\\', Path.DirectorySeparatorChar));
            }
        }
        #endregion
    }
}
