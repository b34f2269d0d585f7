/*
 * Provides the Windows Forms window for configuring and switching a high-availability server
 * service, and it talks to that service only through the configuration handler and the pipe
 * handler passed to its constructor. Settings are loaded from the configuration file into the
 * Setup controls. Edits go back through Apply, which validates them, writes them with
 * UpdateConfiguration and then asks the service to enable or disable over the pipe. Status changes
 * arrive through UpdateUIFromServerStatus, which reads the shared HAServerStatus instance and
 * switches the controls between the enabled, disabled and waiting layouts. A Property tab holds
 * language and timing values kept in seconds on screen and milliseconds in the configuration, a
 * Version tab shows a build-derived version string, and a client list tab is built but not shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using HAUtility;
using HAUtility.Network;
using HAServerUi.Handler;
using HAUtility.LangLib;
using System.Net.NetworkInformation;
using HAServerUi.Properties;
using System.Collections.Generic;
using HAUtility.DataDefinition;
using HAUtility.Util;
using System.ServiceProcess;
using log4net;
using System.Reflection;
using HAUtility.Encryption;
using SHDocVw;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using HAUtility.Configuration;

namespace HAServerUi
{
    /// <summary>
    /// Configuration window whose lifetime outlives its visible periods: closing only hides it, so
    /// the same instance, its handlers and its cached network card list stay in use until the
    /// process ends.
    /// </summary>
    public class HAServer : Form
    {
        private IContainer components;
        private TabControl ServerTab;
        private TabPage SetupPage;
        private Label labelServerAddress;
        private Label labelServerPort;
        private Label labelSMAddress;
        private TextBox textBoxServerPort;
        private TextBox textBoxSMPort;
        private TextBox textBoxSMAddress;
        private Label labelSMPort;
        private PictureBox pictureBox1;
        private Button buttonCancel;
        private TextBox textBoxFailoverPeriod;
        private Label labelFailoverPeriod;
        private ComboBox comboBoxNetworkCard;
        private Label labelNetworkCard;
        private TextBox textBoxPassword;
        private Label labelPassword;
        private Button buttonChangePassword;
        private Label labelStatus;
        private ComboBox comboBoxServerAddress;
        private Button buttonDisable;
        private Button buttonEnable;
        private TabPage ClientListPage;
        private ListView ClientlistView;
        /// <summary>
        /// Snapshot of the machine's network interfaces, taken once when the form is constructed
        /// and not refreshed afterwards.
        /// </summary>
        private System.Net.NetworkInformation.NetworkInterface[] interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        /// <summary>
        /// Maps a language key shown in the Property combo box (the element name from the language
        /// list file) to the value stored in the configuration; it is static, so every instance of
        /// the form shares it.
        /// </summary>
        private static Dictionary<string, string> _languageDic = new Dictionary<string, string>();
        /// <summary>
        /// Plain holder for one client row (address, mode, state) that AddClient turns into a list
        /// view item; Release blanks all three fields to empty strings.
        /// </summary>
        private class ClientItem
        {
            public string _ip;
            public string _mode;
            public string _state;

            public ClientItem(string ip, string mode, string state)
            {
                _ip = ip;
                _mode = mode;
                _state = state;
            }
            public void Set(string ip, string mode, string state)
            {
                _ip = ip;
                _mode = mode;
                _state = state;
            }
            public void Release()
            {
                _ip = string.Empty;
                _mode = string.Empty;
                _state = string.Empty;
            }
        };
        
        private TabPage PropertyPage;
        private TabPage VersionPage;
        private Label LabelVersionViewCopyright;
        private Label Label_Version_VersionValue;
        private Label LabelVersionViewVersion;
        private ComboBox comboBox_Property_Language;
        private Label label_Property_Language;
        private NumericUpDown numericUpDown_Property_FailbackTimeout;
        private NumericUpDown numericUpDown_Property_FailoverTimeout;
        private NumericUpDown numericUpDown_Property_FailoverDection;
        private Label label_Property_FailbackTimeout;
        private Label label_Property_FailoverTimeout;
        private Label label_Property_FailOverDectionTime;
        private GroupBox groupBox1;
        private Button button_Property_Save;
        private Button button_Property_Modify;
        private Button button_Property_Default;
        private Button button_ClientList_Detail;

        private readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Owns the in-memory configuration; every control on the Setup and Property pages is
        /// filled from it and written back into it before UpdateConfiguration persists it.
        /// </summary>
        private readonly ServerConfigurationHandler configurationHandler;
        /// <summary>
        /// Channel to the service; enable, disable and configuration-updated notices are sent
        /// through it after the configuration has been saved.
        /// </summary>
        private readonly PipeHandler pipeHandler;
        private RedisHandler redisHandler;
        /// <summary>
        /// Record the server address and port as last loaded from the configuration file by
        /// UpdateUIFromConfigFile.
        /// </summary>
        private string currentServerAddress;
        private int currentServerPort;
        /// <summary>
        /// Non-null only while the change-password dialog is open, which keeps a second click from
        /// opening another one.
        /// </summary>
        private ChangePasswordUi changePasswordUi = null;
        private Label labelHATitle2;
        private Label labelHATitle;
        /// <summary>
        /// Shared status object; UpdateUIFromServerStatus and ChangeLicense read its State,
        /// ErrInfo, OldState and WaitingState to choose the layout.
        /// </summary>
        private HAServerStatus serverStatus = HAServerStatus.GetInstance();
        /// <summary>
        /// Maps a network card combo index to the card name added at that index; it is filled only
        /// by comboBoxNetworkCard_MouseDown and read to turn the selected index back into a name.
        /// </summary>
        private Dictionary<int, string> serverNICList = new Dictionary<int, string>();
        /// <summary>
        /// The service is asked to start before any control exists, and nothing here catches a
        /// failure from that call, so it propagates out of the constructor. The handlers must be
        /// assigned before UpdateUIFromConfigFile and LoadLanguage, because both read the
        /// configuration.
        /// </summary>
        public HAServer(ServerConfigurationHandler configurationHandler, PipeHandler pipeHandler)
        {
            StartHAServerService();

            InitializeComponent();
            Icon = HAServerUi.Properties.Resources.HAServer;

            this.configurationHandler = configurationHandler;
            this.pipeHandler = pipeHandler;

            UpdateUIFromConfigFile();
            InitVersionView();

            // Only the Setup and Version tabs stay visible; the client list and property pages are
            // built by InitializeComponent and then detached from the tab control.
            ServerTab.Controls.Remove(ClientListPage);
            ServerTab.Controls.Remove(PropertyPage);
            LoadLanguage();
        }

        /// <summary>
        /// Standard designer disposal: it releases the component container when disposing, then
        /// defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The Modify and Save buttons share one position and
        /// EnablePropertyViewControl shows one at a time. The two timeout spinners allow 30 to 600
        /// seconds, while the detection spinner keeps the NumericUpDown default range of 0 to 100.
        /// The period text box and its label start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HAServer));
            this.ServerTab = new System.Windows.Forms.TabControl();
            this.SetupPage = new System.Windows.Forms.TabPage();
            this.buttonDisable = new System.Windows.Forms.Button();
            this.buttonEnable = new System.Windows.Forms.Button();
            this.comboBoxServerAddress = new System.Windows.Forms.ComboBox();
            this.buttonChangePassword = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.comboBoxNetworkCard = new System.Windows.Forms.ComboBox();
            this.labelNetworkCard = new System.Windows.Forms.Label();
            this.textBoxFailoverPeriod = new System.Windows.Forms.TextBox();
            this.textBoxSMPort = new System.Windows.Forms.TextBox();
            this.textBoxSMAddress = new System.Windows.Forms.TextBox();
            this.labelFailoverPeriod = new System.Windows.Forms.Label();
            this.labelSMPort = new System.Windows.Forms.Label();
            this.labelSMAddress = new System.Windows.Forms.Label();
            this.textBoxServerPort = new System.Windows.Forms.TextBox();
            this.labelServerPort = new System.Windows.Forms.Label();
            this.labelServerAddress = new System.Windows.Forms.Label();
            this.ClientListPage = new System.Windows.Forms.TabPage();
            this.button_ClientList_Detail = new System.Windows.Forms.Button();
            this.ClientlistView = new System.Windows.Forms.ListView();
            this.PropertyPage = new System.Windows.Forms.TabPage();
            this.button_Property_Default = new System.Windows.Forms.Button();
            this.button_Property_Save = new System.Windows.Forms.Button();
            this.button_Property_Modify = new System.Windows.Forms.Button();
            this.numericUpDown_Property_FailbackTimeout = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Property_FailoverTimeout = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Property_FailoverDection = new System.Windows.Forms.NumericUpDown();
            this.label_Property_FailbackTimeout = new System.Windows.Forms.Label();
            this.label_Property_FailoverTimeout = new System.Windows.Forms.Label();
            this.label_Property_FailOverDectionTime = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_Property_Language = new System.Windows.Forms.ComboBox();
            this.label_Property_Language = new System.Windows.Forms.Label();
            this.VersionPage = new System.Windows.Forms.TabPage();
            this.labelHATitle2 = new System.Windows.Forms.Label();
            this.labelHATitle = new System.Windows.Forms.Label();
            this.LabelVersionViewCopyright = new System.Windows.Forms.Label();
            this.Label_Version_VersionValue = new System.Windows.Forms.Label();
            this.LabelVersionViewVersion = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.ServerTab.SuspendLayout();
            this.SetupPage.SuspendLayout();
            this.ClientListPage.SuspendLayout();
            this.PropertyPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailbackTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailoverTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailoverDection)).BeginInit();
            this.VersionPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ServerTab
            // 
            this.ServerTab.Controls.Add(this.SetupPage);
            this.ServerTab.Controls.Add(this.ClientListPage);
            this.ServerTab.Controls.Add(this.PropertyPage);
            this.ServerTab.Controls.Add(this.VersionPage);
            this.ServerTab.Font = new System.Drawing.Font("Tahoma", 9F);
            this.ServerTab.Location = new System.Drawing.Point(3, 2);
            this.ServerTab.Name = "ServerTab";
            this.ServerTab.SelectedIndex = 0;
            this.ServerTab.Size = new System.Drawing.Size(481, 349);
            this.ServerTab.TabIndex = 0;
            this.ServerTab.SelectedIndexChanged += new System.EventHandler(this.ServerTab_SelectedIndexChanged);
            // 
            // SetupPage
            // 
            this.SetupPage.BackColor = System.Drawing.Color.White;
            this.SetupPage.Controls.Add(this.buttonDisable);
            this.SetupPage.Controls.Add(this.buttonEnable);
            this.SetupPage.Controls.Add(this.comboBoxServerAddress);
            this.SetupPage.Controls.Add(this.buttonChangePassword);
            this.SetupPage.Controls.Add(this.textBoxPassword);
            this.SetupPage.Controls.Add(this.labelPassword);
            this.SetupPage.Controls.Add(this.comboBoxNetworkCard);
            this.SetupPage.Controls.Add(this.labelNetworkCard);
            this.SetupPage.Controls.Add(this.textBoxFailoverPeriod);
            this.SetupPage.Controls.Add(this.textBoxSMPort);
            this.SetupPage.Controls.Add(this.textBoxSMAddress);
            this.SetupPage.Controls.Add(this.labelFailoverPeriod);
            this.SetupPage.Controls.Add(this.labelSMPort);
            this.SetupPage.Controls.Add(this.labelSMAddress);
            this.SetupPage.Controls.Add(this.textBoxServerPort);
            this.SetupPage.Controls.Add(this.labelServerPort);
            this.SetupPage.Controls.Add(this.labelServerAddress);
            this.SetupPage.Font = new System.Drawing.Font("Tahoma", 9F);
            this.SetupPage.Location = new System.Drawing.Point(4, 23);
            this.SetupPage.Name = "SetupPage";
            this.SetupPage.Padding = new System.Windows.Forms.Padding(3);
            this.SetupPage.Size = new System.Drawing.Size(473, 322);
            this.SetupPage.TabIndex = 0;
            this.SetupPage.Text = "Setup";
            // 
            // buttonDisable
            // 
            this.buttonDisable.Font = new System.Drawing.Font("Tahoma", 9F);
            this.buttonDisable.Location = new System.Drawing.Point(245, 245);
            this.buttonDisable.Name = "buttonDisable";
            this.buttonDisable.Size = new System.Drawing.Size(208, 59);
            this.buttonDisable.TabIndex = 29;
            this.buttonDisable.Text = "Disable";
            this.buttonDisable.UseVisualStyleBackColor = true;
            this.buttonDisable.Click += new System.EventHandler(this.buttonDisable_Click);
            // 
            // buttonEnable
            // 
            this.buttonEnable.Font = new System.Drawing.Font("Tahoma", 9F);
            this.buttonEnable.Location = new System.Drawing.Point(15, 245);
            this.buttonEnable.Name = "buttonEnable";
            this.buttonEnable.Size = new System.Drawing.Size(208, 59);
            this.buttonEnable.TabIndex = 15;
            this.buttonEnable.Text = "Enable";
            this.buttonEnable.UseVisualStyleBackColor = true;
            this.buttonEnable.Click += new System.EventHandler(this.buttonEnable_Click);
            // 
            // comboBoxServerAddress
            // 
            this.comboBoxServerAddress.AllowDrop = true;
            this.comboBoxServerAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServerAddress.FormattingEnabled = true;
            this.comboBoxServerAddress.Location = new System.Drawing.Point(229, 45);
            this.comboBoxServerAddress.Name = "comboBoxServerAddress";
            this.comboBoxServerAddress.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.comboBoxServerAddress.Size = new System.Drawing.Size(224, 22);
            this.comboBoxServerAddress.TabIndex = 28;
            this.comboBoxServerAddress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBoxServerAddress_MouseDown);
            // 
            // buttonChangePassword
            // 
            this.buttonChangePassword.Location = new System.Drawing.Point(358, 213);
            this.buttonChangePassword.Name = "buttonChangePassword";
            this.buttonChangePassword.Size = new System.Drawing.Size(95, 23);
            this.buttonChangePassword.TabIndex = 26;
            this.buttonChangePassword.Text = "Change P/W";
            this.buttonChangePassword.UseVisualStyleBackColor = true;
            this.buttonChangePassword.Click += new System.EventHandler(this.buttonChangePassword_Click);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Font = new System.Drawing.Font("Tahoma", 9F);
            this.textBoxPassword.Location = new System.Drawing.Point(229, 185);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.ReadOnly = true;
            this.textBoxPassword.Size = new System.Drawing.Size(224, 22);
            this.textBoxPassword.TabIndex = 25;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelPassword.Location = new System.Drawing.Point(15, 188);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(66, 14);
            this.labelPassword.TabIndex = 24;
            this.labelPassword.Text = "Password :";
            // 
            // comboBoxNetworkCard
            // 
            this.comboBoxNetworkCard.AllowDrop = true;
            this.comboBoxNetworkCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNetworkCard.FormattingEnabled = true;
            this.comboBoxNetworkCard.Location = new System.Drawing.Point(229, 17);
            this.comboBoxNetworkCard.Name = "comboBoxNetworkCard";
            this.comboBoxNetworkCard.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.comboBoxNetworkCard.Size = new System.Drawing.Size(224, 22);
            this.comboBoxNetworkCard.TabIndex = 23;
            this.comboBoxNetworkCard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBoxNetworkCard_MouseDown);
            // 
            // labelNetworkCard
            // 
            this.labelNetworkCard.AutoSize = true;
            this.labelNetworkCard.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelNetworkCard.Location = new System.Drawing.Point(15, 20);
            this.labelNetworkCard.Name = "labelNetworkCard";
            this.labelNetworkCard.Size = new System.Drawing.Size(94, 14);
            this.labelNetworkCard.TabIndex = 22;
            this.labelNetworkCard.Text = "Network Card : ";
            // 
            // textBoxFailoverPeriod
            // 
            this.textBoxFailoverPeriod.Font = new System.Drawing.Font("Tahoma", 9F);
            this.textBoxFailoverPeriod.Location = new System.Drawing.Point(229, 157);
            this.textBoxFailoverPeriod.Name = "textBoxFailoverPeriod";
            this.textBoxFailoverPeriod.Size = new System.Drawing.Size(224, 22);
            this.textBoxFailoverPeriod.TabIndex = 7;
            this.textBoxFailoverPeriod.Visible = false;
            // 
            // textBoxSMPort
            // 
            this.textBoxSMPort.Font = new System.Drawing.Font("Tahoma", 9F);
            this.textBoxSMPort.Location = new System.Drawing.Point(229, 129);
            this.textBoxSMPort.Name = "textBoxSMPort";
            this.textBoxSMPort.Size = new System.Drawing.Size(224, 22);
            this.textBoxSMPort.TabIndex = 7;
            // 
            // textBoxSMAddress
            // 
            this.textBoxSMAddress.Font = new System.Drawing.Font("Tahoma", 9F);
            this.textBoxSMAddress.Location = new System.Drawing.Point(229, 101);
            this.textBoxSMAddress.Name = "textBoxSMAddress";
            this.textBoxSMAddress.Size = new System.Drawing.Size(224, 22);
            this.textBoxSMAddress.TabIndex = 6;
            // 
            // labelFailoverPeriod
            // 
            this.labelFailoverPeriod.AutoSize = true;
            this.labelFailoverPeriod.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelFailoverPeriod.Location = new System.Drawing.Point(15, 160);
            this.labelFailoverPeriod.Name = "labelFailoverPeriod";
            this.labelFailoverPeriod.Size = new System.Drawing.Size(49, 14);
            this.labelFailoverPeriod.TabIndex = 5;
            this.labelFailoverPeriod.Text = "Period :";
            this.labelFailoverPeriod.Visible = false;
            // 
            // labelSMPort
            // 
            this.labelSMPort.AutoSize = true;
            this.labelSMPort.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelSMPort.Location = new System.Drawing.Point(15, 132);
            this.labelSMPort.Name = "labelSMPort";
            this.labelSMPort.Size = new System.Drawing.Size(58, 14);
            this.labelSMPort.TabIndex = 5;
            this.labelSMPort.Text = "SM Port :";
            // 
            // labelSMAddress
            // 
            this.labelSMAddress.AutoSize = true;
            this.labelSMAddress.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelSMAddress.Location = new System.Drawing.Point(15, 104);
            this.labelSMAddress.Name = "labelSMAddress";
            this.labelSMAddress.Size = new System.Drawing.Size(78, 14);
            this.labelSMAddress.TabIndex = 4;
            this.labelSMAddress.Text = "SM Address :";
            // 
            // textBoxServerPort
            // 
            this.textBoxServerPort.Font = new System.Drawing.Font("Tahoma", 9F);
            this.textBoxServerPort.Location = new System.Drawing.Point(229, 73);
            this.textBoxServerPort.Name = "textBoxServerPort";
            this.textBoxServerPort.Size = new System.Drawing.Size(224, 22);
            this.textBoxServerPort.TabIndex = 3;
            // 
            // labelServerPort
            // 
            this.labelServerPort.AutoSize = true;
            this.labelServerPort.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelServerPort.Location = new System.Drawing.Point(15, 76);
            this.labelServerPort.Name = "labelServerPort";
            this.labelServerPort.Size = new System.Drawing.Size(81, 14);
            this.labelServerPort.TabIndex = 2;
            this.labelServerPort.Text = "Server Port : ";
            // 
            // labelServerAddress
            // 
            this.labelServerAddress.AutoSize = true;
            this.labelServerAddress.Font = new System.Drawing.Font("Tahoma", 9F);
            this.labelServerAddress.Location = new System.Drawing.Point(15, 48);
            this.labelServerAddress.Name = "labelServerAddress";
            this.labelServerAddress.Size = new System.Drawing.Size(117, 14);
            this.labelServerAddress.TabIndex = 0;
            this.labelServerAddress.Text = "HA Server Address :";
            // 
            // ClientListPage
            // 
            this.ClientListPage.BackColor = System.Drawing.Color.White;
            this.ClientListPage.Controls.Add(this.button_ClientList_Detail);
            this.ClientListPage.Controls.Add(this.ClientlistView);
            this.ClientListPage.Location = new System.Drawing.Point(4, 23);
            this.ClientListPage.Name = "ClientListPage";
            this.ClientListPage.Padding = new System.Windows.Forms.Padding(3);
            this.ClientListPage.Size = new System.Drawing.Size(473, 322);
            this.ClientListPage.TabIndex = 1;
            this.ClientListPage.Text = "Client List";
            // 
            // button_ClientList_Detail
            // 
            this.button_ClientList_Detail.Location = new System.Drawing.Point(356, 293);
            this.button_ClientList_Detail.Name = "button_ClientList_Detail";
            this.button_ClientList_Detail.Size = new System.Drawing.Size(100, 23);
            this.button_ClientList_Detail.TabIndex = 1;
            this.button_ClientList_Detail.Text = "Detail View";
            this.button_ClientList_Detail.UseVisualStyleBackColor = true;
            this.button_ClientList_Detail.Click += new System.EventHandler(this.button_ClientList_Detail_Click);
            // 
            // ClientlistView
            // 
            this.ClientlistView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ClientlistView.ForeColor = System.Drawing.Color.Blue;
            this.ClientlistView.FullRowSelect = true;
            this.ClientlistView.GridLines = true;
            this.ClientlistView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ClientlistView.HideSelection = false;
            this.ClientlistView.Location = new System.Drawing.Point(17, 23);
            this.ClientlistView.MultiSelect = false;
            this.ClientlistView.Name = "ClientlistView";
            this.ClientlistView.Size = new System.Drawing.Size(439, 266);
            this.ClientlistView.TabIndex = 0;
            this.ClientlistView.UseCompatibleStateImageBehavior = false;
            this.ClientlistView.View = System.Windows.Forms.View.Details;
            this.ClientlistView.SelectedIndexChanged += new System.EventHandler(this.ClientlistView_SelectedIndexChanged);
            this.ClientlistView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ClientlistView_MouseDoubleClick);
            // 
            // PropertyPage
            // 
            this.PropertyPage.BackColor = System.Drawing.Color.White;
            this.PropertyPage.Controls.Add(this.button_Property_Default);
            this.PropertyPage.Controls.Add(this.button_Property_Save);
            this.PropertyPage.Controls.Add(this.button_Property_Modify);
            this.PropertyPage.Controls.Add(this.numericUpDown_Property_FailbackTimeout);
            this.PropertyPage.Controls.Add(this.numericUpDown_Property_FailoverTimeout);
            this.PropertyPage.Controls.Add(this.numericUpDown_Property_FailoverDection);
            this.PropertyPage.Controls.Add(this.label_Property_FailbackTimeout);
            this.PropertyPage.Controls.Add(this.label_Property_FailoverTimeout);
            this.PropertyPage.Controls.Add(this.label_Property_FailOverDectionTime);
            this.PropertyPage.Controls.Add(this.groupBox1);
            this.PropertyPage.Controls.Add(this.comboBox_Property_Language);
            this.PropertyPage.Controls.Add(this.label_Property_Language);
            this.PropertyPage.Location = new System.Drawing.Point(4, 23);
            this.PropertyPage.Name = "PropertyPage";
            this.PropertyPage.Padding = new System.Windows.Forms.Padding(3);
            this.PropertyPage.Size = new System.Drawing.Size(473, 322);
            this.PropertyPage.TabIndex = 2;
            this.PropertyPage.Text = "Property";
            // 
            // button_Property_Default
            // 
            this.button_Property_Default.Location = new System.Drawing.Point(13, 293);
            this.button_Property_Default.Name = "button_Property_Default";
            this.button_Property_Default.Size = new System.Drawing.Size(100, 23);
            this.button_Property_Default.TabIndex = 6;
            this.button_Property_Default.Text = "Default";
            this.button_Property_Default.UseVisualStyleBackColor = true;
            this.button_Property_Default.Click += new System.EventHandler(this.button_Property_Default_Click);
            // 
            // button_Property_Save
            // 
            this.button_Property_Save.Location = new System.Drawing.Point(356, 293);
            this.button_Property_Save.Name = "button_Property_Save";
            this.button_Property_Save.Size = new System.Drawing.Size(100, 23);
            this.button_Property_Save.TabIndex = 5;
            this.button_Property_Save.Text = "저장";
            this.button_Property_Save.UseVisualStyleBackColor = true;
            this.button_Property_Save.Click += new System.EventHandler(this.button_Property_Save_Click);
            // 
            // button_Property_Modify
            // 
            this.button_Property_Modify.Location = new System.Drawing.Point(356, 293);
            this.button_Property_Modify.Name = "button_Property_Modify";
            this.button_Property_Modify.Size = new System.Drawing.Size(100, 23);
            this.button_Property_Modify.TabIndex = 4;
            this.button_Property_Modify.Text = "변경";
            this.button_Property_Modify.UseVisualStyleBackColor = true;
            this.button_Property_Modify.Click += new System.EventHandler(this.button_Property_Modify_Click);
            // 
            // numericUpDown_Property_FailbackTimeout
            // 
            this.numericUpDown_Property_FailbackTimeout.Location = new System.Drawing.Point(336, 146);
            this.numericUpDown_Property_FailbackTimeout.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numericUpDown_Property_FailbackTimeout.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numericUpDown_Property_FailbackTimeout.Name = "numericUpDown_Property_FailbackTimeout";
            this.numericUpDown_Property_FailbackTimeout.Size = new System.Drawing.Size(120, 22);
            this.numericUpDown_Property_FailbackTimeout.TabIndex = 3;
            this.numericUpDown_Property_FailbackTimeout.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // numericUpDown_Property_FailoverTimeout
            // 
            this.numericUpDown_Property_FailoverTimeout.Location = new System.Drawing.Point(336, 111);
            this.numericUpDown_Property_FailoverTimeout.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numericUpDown_Property_FailoverTimeout.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numericUpDown_Property_FailoverTimeout.Name = "numericUpDown_Property_FailoverTimeout";
            this.numericUpDown_Property_FailoverTimeout.Size = new System.Drawing.Size(120, 22);
            this.numericUpDown_Property_FailoverTimeout.TabIndex = 2;
            this.numericUpDown_Property_FailoverTimeout.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // numericUpDown_Property_FailoverDection
            // 
            this.numericUpDown_Property_FailoverDection.Location = new System.Drawing.Point(336, 77);
            this.numericUpDown_Property_FailoverDection.Name = "numericUpDown_Property_FailoverDection";
            this.numericUpDown_Property_FailoverDection.Size = new System.Drawing.Size(120, 22);
            this.numericUpDown_Property_FailoverDection.TabIndex = 1;
            this.numericUpDown_Property_FailoverDection.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // label_Property_FailbackTimeout
            // 
            this.label_Property_FailbackTimeout.AutoSize = true;
            this.label_Property_FailbackTimeout.Location = new System.Drawing.Point(13, 148);
            this.label_Property_FailbackTimeout.Name = "label_Property_FailbackTimeout";
            this.label_Property_FailbackTimeout.Size = new System.Drawing.Size(154, 14);
            this.label_Property_FailbackTimeout.TabIndex = 23;
            this.label_Property_FailbackTimeout.Text = "Failback Timeout(단위: 초) :";
            // 
            // label_Property_FailoverTimeout
            // 
            this.label_Property_FailoverTimeout.AutoSize = true;
            this.label_Property_FailoverTimeout.Location = new System.Drawing.Point(13, 113);
            this.label_Property_FailoverTimeout.Name = "label_Property_FailoverTimeout";
            this.label_Property_FailoverTimeout.Size = new System.Drawing.Size(153, 14);
            this.label_Property_FailoverTimeout.TabIndex = 22;
            this.label_Property_FailoverTimeout.Text = "Failover Timeout(단위: 초) :";
            // 
            // label_Property_FailOverDectionTime
            // 
            this.label_Property_FailOverDectionTime.AutoSize = true;
            this.label_Property_FailOverDectionTime.Location = new System.Drawing.Point(13, 79);
            this.label_Property_FailOverDectionTime.Name = "label_Property_FailOverDectionTime";
            this.label_Property_FailOverDectionTime.Size = new System.Drawing.Size(151, 14);
            this.label_Property_FailOverDectionTime.TabIndex = 21;
            this.label_Property_FailOverDectionTime.Text = "Failover 판정 시간(단위: 초) :";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(10, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(450, 1);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            // 
            // comboBox_Property_Language
            // 
            this.comboBox_Property_Language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Property_Language.FormattingEnabled = true;
            this.comboBox_Property_Language.Location = new System.Drawing.Point(295, 18);
            this.comboBox_Property_Language.Name = "comboBox_Property_Language";
            this.comboBox_Property_Language.Size = new System.Drawing.Size(161, 22);
            this.comboBox_Property_Language.TabIndex = 0;
            // 
            // label_Property_Language
            // 
            this.label_Property_Language.AutoSize = true;
            this.label_Property_Language.Location = new System.Drawing.Point(13, 21);
            this.label_Property_Language.Name = "label_Property_Language";
            this.label_Property_Language.Size = new System.Drawing.Size(35, 14);
            this.label_Property_Language.TabIndex = 20;
            this.label_Property_Language.Text = "언어 :";
            // 
            // VersionPage
            // 
            this.VersionPage.BackColor = System.Drawing.Color.White;
            this.VersionPage.Controls.Add(this.labelHATitle2);
            this.VersionPage.Controls.Add(this.labelHATitle);
            this.VersionPage.Controls.Add(this.LabelVersionViewCopyright);
            this.VersionPage.Controls.Add(this.Label_Version_VersionValue);
            this.VersionPage.Controls.Add(this.LabelVersionViewVersion);
            this.VersionPage.Controls.Add(this.pictureBox1);
            this.VersionPage.Location = new System.Drawing.Point(4, 23);
            this.VersionPage.Name = "VersionPage";
            this.VersionPage.Padding = new System.Windows.Forms.Padding(3);
            this.VersionPage.Size = new System.Drawing.Size(473, 322);
            this.VersionPage.TabIndex = 3;
            this.VersionPage.Text = "Version";
            // 
            // labelHATitle2
            // 
            this.labelHATitle2.AutoSize = true;
            this.labelHATitle2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHATitle2.Location = new System.Drawing.Point(183, 105);
            this.labelHATitle2.Name = "labelHATitle2";
            this.labelHATitle2.Size = new System.Drawing.Size(0, 12);
            this.labelHATitle2.TabIndex = 17;
            // 
            // labelHATitle
            // 
            this.labelHATitle.AutoSize = true;
            this.labelHATitle.Font = new System.Drawing.Font("Tahoma", 25F);
            this.labelHATitle.Location = new System.Drawing.Point(172, 69);
            this.labelHATitle.Name = "labelHATitle";
            this.labelHATitle.Size = new System.Drawing.Size(137, 41);
            this.labelHATitle.TabIndex = 16;
            this.labelHATitle.Text = "SSM-HA";
            // 
            // LabelVersionViewCopyright
            // 
            this.LabelVersionViewCopyright.AutoSize = true;
            this.LabelVersionViewCopyright.Location = new System.Drawing.Point(76, 292);
            this.LabelVersionViewCopyright.Name = "LabelVersionViewCopyright";
            this.LabelVersionViewCopyright.Size = new System.Drawing.Size(305, 14);
            this.LabelVersionViewCopyright.TabIndex = 14;
            this.LabelVersionViewCopyright.Text = "Copyright 2015 ELMEBEX VELNELOR. All right reserved";
            // 
            // Label_Version_VersionValue
            // 
            this.Label_Version_VersionValue.AutoSize = true;
            this.Label_Version_VersionValue.Location = new System.Drawing.Point(178, 143);
            this.Label_Version_VersionValue.Name = "Label_Version_VersionValue";
            this.Label_Version_VersionValue.Size = new System.Drawing.Size(47, 14);
            this.Label_Version_VersionValue.TabIndex = 13;
            this.Label_Version_VersionValue.Text = "0.0.0.0";
            // 
            // LabelVersionViewVersion
            // 
            this.LabelVersionViewVersion.AutoSize = true;
            this.LabelVersionViewVersion.Location = new System.Drawing.Point(89, 143);
            this.LabelVersionViewVersion.Name = "LabelVersionViewVersion";
            this.LabelVersionViewVersion.Size = new System.Drawing.Size(47, 14);
            this.LabelVersionViewVersion.TabIndex = 12;
            this.LabelVersionViewVersion.Text = "Version";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(222, 77);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 31);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Font = new System.Drawing.Font("Tahoma", 9F);
            this.buttonCancel.Location = new System.Drawing.Point(405, 357);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 27);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(11, 365);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(40, 12);
            this.labelStatus.TabIndex = 14;
            this.labelStatus.Text = "Status";
            // 
            // HAServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 387);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.ServerTab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HAServer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HA Server Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HAServer_FormClosing);
            this.ServerTab.ResumeLayout(false);
            this.SetupPage.ResumeLayout(false);
            this.SetupPage.PerformLayout();
            this.ClientListPage.ResumeLayout(false);
            this.PropertyPage.ResumeLayout(false);
            this.PropertyPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailbackTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailoverTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Property_FailoverDection)).EndInit();
            this.VersionPage.ResumeLayout(false);
            this.VersionPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitVersionView()
        {
        }

        private void LoadLanguageVersionView()
        {
            // The version label is derived from the assembly version: the Build field is taken as
            // a day count added to a fixed local base date.
            System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
            DateTime buildDate = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
            buildDate = buildDate.AddDays(version.Build);

            VersionPage.Text = LangManager.TransLanguage(66);
            LabelVersionViewVersion.Text = LangManager.TransLanguage(66);
            // Each date part is printed with two digits, and Year % 100 keeps only the last two
            // digits of the year, so the suffix always has six digits in year, month, day order.
            Label_Version_VersionValue.Text = string.Format("v1.60.0_{0:D02}{1:D02}{2:D02}", buildDate.Year % 100, buildDate.Month, buildDate.Day);
            LabelVersionViewCopyright.Text = "Copyright 2015 ELMEBEX VELNELOR. All right reserved";
        }

        /// <summary>
        /// Decodes bytes with the system's default ANSI code page through Encoding.Default, so the
        /// result depends on the machine's locale.
        /// </summary>
        private static string BytesToString(byte[] bytes)
        {
            return Encoding.Default.GetString(bytes);
        }


        /// <summary>
        /// Cancelling the close and hiding instead keeps the form object and its state alive for
        /// the next time it is shown; buttonCancel_Click's Close ends up here as well.
        /// </summary>
        private void HAServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        public void UpdateUIFromConfigFile()
        {
            // Nothing is touched unless the file loads; on failure the controls keep whatever they
            // showed before and only an error is logged.
            if (configurationHandler.LoadConfiguration() == ERROR_CODE.SUCCESS)
            {
                // This method may be called from a non-UI thread, so the work is marshalled with
                // Invoke. The two branches repeat the same steps and must be kept in step. Both
                // refill the card list from the live adapters when no card is configured.
                if (this.InvokeRequired)
                {
                    this.Invoke(((MethodInvoker)delegate {
                        int longestEntry = 0;
                        if (comboBoxNetworkCard.Items.Count > 0)
                        {
                            comboBoxNetworkCard.Items.Clear();
                        }
                        // A configured card is shown as the only entry, without filling
                        // serverNICList, so later index lookups in Apply and
                        // UpdateComboBoxServerAddress fall back to the card name. The drop-down
                        // width is estimated at 7 pixels per character, for example 20 characters
                        // gives 140.
                        if (!String.IsNullOrEmpty(configurationHandler.NetworkCard))
                        {
                            comboBoxNetworkCard.Items.Add(configurationHandler.NetworkCard);
                            comboBoxNetworkCard.Text = configurationHandler.NetworkCard;
                            if (longestEntry == 0 || longestEntry < (configurationHandler.NetworkCard.Length * 7))
                            {
                                longestEntry = (configurationHandler.NetworkCard.Length * 7);
                            }
                            if (longestEntry != 0)
                            {
                                comboBoxNetworkCard.DropDownWidth = longestEntry;
                            }
                        }
                        else
                        {
                            // With no configured card, the full adapter list is loaded by calling
                            // the mouse-down handler directly with null arguments, which it never
                            // reads.
                            comboBoxNetworkCard_MouseDown(null, null);
                        }

                        UpdateComboBoxServerAddress();

                        // If the saved address is not among the addresses just listed for the
                        // card, the card's list is queried again and the address is added only
                        // when it really belongs to that card, so an address the card no longer
                        // has leaves the combo box empty.
                        if (!String.IsNullOrEmpty(configurationHandler.ServerAddress))
                        {
                            if (comboBoxServerAddress.Items.IndexOf(configurationHandler.ServerAddress) >= 0)
                            {
                                comboBoxServerAddress.Text = configurationHandler.ServerAddress;
                            }
                            else
                            {
                                Dictionary<string, List<string>> interfaceList;
                                if (NetworkConfigurator.GetIPAddressList(configurationHandler.NetworkCard, out interfaceList))
                                {
                                    List<string> ipaddresses = null;
                                    if (interfaceList.TryGetValue(configurationHandler.NetworkCard, out ipaddresses) && ipaddresses != null)
                                    {
                                        foreach (string item in ipaddresses)
                                        {
                                            if (item == configurationHandler.ServerAddress)
                                            {
                                                comboBoxServerAddress.Items.Add(item);
                                                comboBoxServerAddress.Text = item;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        textBoxServerPort.Text = configurationHandler.ServerPort.ToString();

                        textBoxSMAddress.Text = configurationHandler.SMAddress;
                        textBoxSMPort.Text = configurationHandler.SMPort.ToString();
                        textBoxFailoverPeriod.Text = configurationHandler.FailureDetectionTime.ToString();

                        // The stored password is decrypted for display; the text box masks it with
                        // '*' and is read-only, so it changes only through the change-password
                        // dialog.
                        textBoxPassword.Text = AES256Cipher.Decrypt(configurationHandler.Password, HAEnvironment.AES256_CIPHER_KEY);

                        currentServerAddress = configurationHandler.ServerAddress;
                        currentServerPort = configurationHandler.ServerPort;

                        labelStatus.Text = serverStatus.State.ToString();

                        // An enabled configuration with no usable address only logs an error; the
                        // controls are not switched and stay in whatever layout they already had.
                        if (configurationHandler.IsHAServerEnable)
                        {
                            if (String.IsNullOrEmpty(comboBoxServerAddress.Text))
                            {
                                log.Error("[HAServer] HAServer : Server Address is invalid, Request Disable");
                            }
                            else
                            {
                                UIControlEnable();
                                DisplayMessage(LangManager.TransLanguage(ID_BUTTON.BUTTON_029));
                            }
                        }
                        else
                        {
                            UIControlDisable();
                        }
                        // The Property page values are refreshed from the same loaded
                        // configuration at the end of each successful load.
                        UpdatePropertyView();
                    }));
                }
                else
                {
                    int longestEntry = 0;
                    if (comboBoxNetworkCard.Items.Count > 0)
                    {
                        comboBoxNetworkCard.Items.Clear();
                    }
                    if (!String.IsNullOrEmpty(configurationHandler.NetworkCard))
                    {
                        comboBoxNetworkCard.Items.Add(configurationHandler.NetworkCard);
                        comboBoxNetworkCard.Text = configurationHandler.NetworkCard;
                        if (longestEntry == 0 || longestEntry < (configurationHandler.NetworkCard.Length * 7))
                        {
                            longestEntry = (configurationHandler.NetworkCard.Length * 7);
                        }
                        if (longestEntry != 0)
                        {
                            comboBoxNetworkCard.DropDownWidth = longestEntry;
                        }
                    }
                    else
                    {
                        comboBoxNetworkCard_MouseDown(null, null);
                    }
                    UpdateComboBoxServerAddress();

                    if (!String.IsNullOrEmpty(configurationHandler.ServerAddress))
                    {
                        if (comboBoxServerAddress.Items.IndexOf(configurationHandler.ServerAddress) >= 0)
                        {
                            comboBoxServerAddress.Text = configurationHandler.ServerAddress;
                        }
                        else
                        {
                            Dictionary<string, List<string>> interfaceList;
                            if (NetworkConfigurator.GetIPAddressList(configurationHandler.NetworkCard, out interfaceList))
                            {
                                List<string> ipaddresses = null;
                                if (interfaceList.TryGetValue(configurationHandler.NetworkCard, out ipaddresses) &&  ipaddresses != null)
                                {
                                    foreach (string item in ipaddresses)
                                    {
                                        if (item == configurationHandler.ServerAddress)
                                        {
                                            comboBoxServerAddress.Items.Add(item);
                                            comboBoxServerAddress.Text = item;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    textBoxServerPort.Text = configurationHandler.ServerPort.ToString();
                    textBoxSMAddress.Text = configurationHandler.SMAddress;
                    textBoxSMPort.Text = configurationHandler.SMPort.ToString();
                    textBoxFailoverPeriod.Text = configurationHandler.FailureDetectionTime.ToString();
                    textBoxPassword.Text = AES256Cipher.Decrypt(configurationHandler.Password, HAEnvironment.AES256_CIPHER_KEY);

                    currentServerAddress = configurationHandler.ServerAddress;
                    currentServerPort = configurationHandler.ServerPort;

                    labelStatus.Text = serverStatus.State.ToString();

                    if (configurationHandler.IsHAServerEnable)
                    {
                        if (String.IsNullOrEmpty(comboBoxServerAddress.Text))
                        {
                            log.Error("[HAServer] HAServer : Server Address is invalid, Request Disable");
                        }
                        else
                        {
                            UIControlEnable();
                            DisplayMessage(LangManager.TransLanguage(ID_BUTTON.BUTTON_029));
                        }
                    }
                    else
                    {
                        UIControlDisable();
                    }
                    UpdatePropertyView();
                }
            }
            else
            {
                log.Error("[HAServer] HAServer : LoadConfiguration Failed");
            }
        }
        /// <summary>
        /// Rebuilds the address list for the selected card. The card name comes from serverNICList
        /// by selected index, falling back to the configured card when the list is empty or nothing
        /// is selected (index -1), and the list is left empty if the address query fails or has no
        /// entry for that name.
        /// </summary>
        private void UpdateComboBoxServerAddress()
        {
            if (comboBoxServerAddress.Items.Count > 0)
            {
                comboBoxServerAddress.Items.Clear();
            }

            int selectedIndex = comboBoxNetworkCard.SelectedIndex;
            string comboNicName;
            string nicName = null;
            if (serverNICList.TryGetValue(selectedIndex, out comboNicName))
            {
                nicName = comboNicName;
            }
            // The configured card is the fallback when the index has no mapping, which is the case
            // after UpdateUIFromConfigFile added only that one card.
            if (nicName == null)
            {
                nicName = configurationHandler.NetworkCard;
            }
            Dictionary<string, List<string>> interfaceList;
            if (comboBoxNetworkCard.Text != null && (nicName != null && (NetworkConfigurator.GetIPAddressList(nicName, out interfaceList))))
            {
                List<string> ipaddresses = null;
                if (interfaceList.TryGetValue(nicName, out ipaddresses) && ipaddresses != null)
                {
                    foreach (string item in ipaddresses)
                    {
                        comboBoxServerAddress.Items.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Puts the controls into the waiting layout before sending the request, so the user cannot
        /// edit settings while the service works on it; the final layout comes later from
        /// UpdateUIFromServerStatus.
        /// </summary>
        private void DoHAServerDisable()
        {
            log.Debug("[HAClient] DoHAServerDisable");
            DisplayRequesting();
            pipeHandler.RequestHAServerDisable();
        }
        /// <summary>
        /// The desktop shortcut is written from the saved configuration before the enable request
        /// is sent; its return value is not checked, so an empty address only skips the shortcut.
        /// </summary>
        private void DoHAServerEnable()
        {
            MakeShortCut();
            log.Debug("[HAClient] DoHAServerEnable");
            DisplayRequesting();
            pipeHandler.RequestHAServerEnable();
        }


        /// <summary>
        /// Switches the language manager to the configured language and then relabels every page;
        /// it runs at construction and again from SaveProperty when the language changes.
        /// </summary>
        public void LoadLanguage()
        {
            LangManager.SetLanguage(configurationHandler.Language);
            Text = LangManager.TransLanguage(ID_LABEL.LABEL_034);
            SetupPage.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_031);
            labelNetworkCard.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_018)} :";
            labelServerAddress.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_019)} :";
            labelServerPort.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_020)} :";
            labelSMAddress.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_022)} :";
            labelSMPort.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_023)} :";
            labelPassword.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_000)} :";
            buttonChangePassword.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_003);
            buttonEnable.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_029);
            buttonDisable.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_030);
            buttonCancel.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_007);

            LoadLanguageClientListView();
            LoadLanguagePropertyView();
            LoadLanguageVersionView();
        }

        /// <summary>
        /// Copies the Setup controls into the configuration and saves it, returning false on any
        /// problem. The card name comes from serverNICList when that list is filled, otherwise from
        /// the combo box text. The password is re-encrypted from the text box each time.
        /// </summary>
        private bool Apply()
        {
            if (serverNICList.Count > 0)
            {
                int selectedIndex = comboBoxNetworkCard.SelectedIndex;
                string comboNicName;
                if (serverNICList.TryGetValue(selectedIndex, out comboNicName))
                {
                    configurationHandler.NetworkCard = comboNicName;
                }
            }
            else
            {
                configurationHandler.NetworkCard = comboBoxNetworkCard.Text;
            }

            configurationHandler.Password = AES256Cipher.Encrypt(textBoxPassword.Text, HAEnvironment.AES256_CIPHER_KEY);

            try
            {
                // The clone taken here is what the Validate failure path uses to put the four
                // address and port fields back.
                ServerConfigurations originalConfig = configurationHandler.Clone() as ServerConfigurations;
                if (!String.IsNullOrEmpty(comboBoxServerAddress.Text))
                {
                    configurationHandler.ServerAddress = comboBoxServerAddress.Text;
                }
                else
                {
                    // A bare exception is used to leave the try block; the catch below logs its
                    // message and turns it into a false result.
                    throw new Exception();
                }

                if (!String.IsNullOrEmpty(textBoxSMAddress.Text))
                {
                    configurationHandler.SMAddress = textBoxSMAddress.Text;
                }
                else
                {
                    throw new Exception();
                }

                if (!String.IsNullOrEmpty(textBoxServerPort.Text))
                {
                    // int.Parse throws FormatException for non-numeric text, and that exception is
                    // also caught below and becomes false.
                    configurationHandler.ServerPort = int.Parse(textBoxServerPort.Text);
                }
                else
                {
                    throw new Exception();
                }

                if (!String.IsNullOrEmpty(textBoxSMPort.Text))
                {
                    configurationHandler.SMPort = int.Parse(textBoxSMPort.Text);
                }
                else
                {
                    throw new Exception();
                }

                // Validate judges the new address and port values; on failure those four fields
                // are restored from the clone and a top-most message box is shown before the
                // exception is raised.
                if (!configurationHandler.Validate())
                {
                    configurationHandler.ServerAddress = originalConfig.ServerAddress;
                    configurationHandler.SMAddress = originalConfig.SMAddress;
                    configurationHandler.ServerPort = originalConfig.ServerPort;
                    configurationHandler.SMPort = originalConfig.SMPort;
                    TopMostMessageBox.Show("Configuration Error! Check the fields!");
                    throw new Exception("IP/Port Validate Exception");
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("[HAServer] Apply : Exception - {0}", ex.Message));
                return false;
            }

            // This is reached only when every field was accepted; the configuration is written to
            // disk here, and a write failure is reported as false.
            if (configurationHandler.UpdateConfiguration() != ERROR_CODE.SUCCESS)
            {
                log.Error("[HAServer] Apply : UpdateConfiguration");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handler for the dialog's ChangePasswordEvent. It checks the three inputs against the
        /// decrypted stored password and returns an ERROR_CODE that the dialog receives. Checks run
        /// in order: any empty input, wrong current password, new and confirm differ, new equals
        /// old, then CheckPasswordCondition on the new password.
        /// </summary>
        private ERROR_CODE ChangePassword(string inputNowPassword, string newPassword, string newPasswordConfirm)
        {
            string currentLang = LangManager.GetCurrentLanguage().ToLower();
            string orgPassword = AES256Cipher.Decrypt(configurationHandler.Password, HAEnvironment.AES256_CIPHER_KEY);
            ERROR_CODE ret = ERROR_CODE.SUCCESS;
            DialogResult ret_dlg;

            if (String.IsNullOrEmpty(inputNowPassword) || String.IsNullOrEmpty(newPassword) || String.IsNullOrEmpty(newPasswordConfirm))
            {
                ret = ERROR_CODE.CHANGEPWD_INPUT_INVALID;
            }
            else if (orgPassword == inputNowPassword)
            {
                if (newPassword == newPasswordConfirm)
                {
                    if (orgPassword != newPassword)
                    {
                        ret = configurationHandler.CheckPasswordCondition(newPassword);
                    }
                    else
                    {
                        ret = ERROR_CODE.CHANGEPWD_SAME_NEW_PWD;
                    }
                }
                else
                {
                    ret = ERROR_CODE.CHANGEPWD_NEWPWD_NOT_MATCH;
                }
            }
            else
            {
                ret = ERROR_CODE.CHANGEPWD_INVALID;
            }

            // Success and the codes from CHANGEPWD_PWD_TOO_SHORT through
            // CHANGEPWD_PWD_INVALID_PATTERN in the enum's numeric order still go on to the
            // confirmation, so this test depends on those codes staying contiguous in the enum.
            if (ret == ERROR_CODE.SUCCESS || (ret >= ERROR_CODE.CHANGEPWD_PWD_TOO_SHORT && ret <= ERROR_CODE.CHANGEPWD_PWD_INVALID_PATTERN))
            {
                // The prompt is chosen by comparing the lowercased current language name with
                // "korean"; any other language gets the English text.
                if (currentLang == "korean")
                {
                    ret_dlg = MessageBox.Show("비밀번호를 변경하시겠습니까?", "Change Password", MessageBoxButtons.YesNo);
                }
                else
                {
                    ret_dlg = MessageBox.Show("Do you want to change?", "Change Password", MessageBoxButtons.YesNo);
                }

                if (ret_dlg == DialogResult.Yes)
                {
                    Invalidate();
                    string plainPassword = newPassword;
                    string cipherPassword = AES256Cipher.Encrypt(newPassword, HAEnvironment.AES256_CIPHER_KEY);
                    if (cipherPassword != null)
                    {
                        // The text box gets the plain new password because Apply re-encrypts the
                        // text box into the configuration; if the text box kept the old value,
                        // Apply would write the old password back.
                        newPassword = cipherPassword;
                        textBoxPassword.Text = plainPassword;
                        ERROR_CODE configResult = configurationHandler.ChangePassword(newPassword);
                        if (configResult == ERROR_CODE.SUCCESS)
                        {
                            // Only after both the handler's password change and a full Apply
                            // succeed is the service notified. The returned value is the earlier
                            // check result, which can be a password-condition code even though the
                            // change was made.
                            if (Apply())
                            {
                                log.Debug("[HAServer] ChangePassword : Changed");
                                pipeHandler.NotifyConfigUpdated();
                                return ret;
                            }
                        }
                        log.Debug("[HAServer] ChangePassword : Failed");
                        return ERROR_CODE.CHANGEPWD_FAILED;
                    }
                    log.Debug("[HAServer] ChangePassword : Encrypt Failed");
                    return ERROR_CODE.CHANGEPWD_ENCRYPT_FAILED;
                }
                log.Debug("[HAServer] ChangePassword : User Selected P/W No Change");
                // Declining the prompt is reported as its own code, so the dialog can tell a
                // refusal apart from a failure.
                ret = ERROR_CODE.CHANGEPWD_USER_SELECT_NO;
            }
            return ret;
        }

        /// <summary>
        /// Sets the status label, marshalling the assignment onto the UI thread when it is called
        /// from another thread, as the pipe and status callbacks may be.
        /// </summary>
        public void DisplayMessage(String message)
        {
            if (labelStatus.InvokeRequired)
            {
                labelStatus.Invoke(((MethodInvoker)delegate { labelStatus.Text = message; }));
            }
            else
            {
                labelStatus.Text = message;
            }
            labelStatus.Invalidate();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog is modal, so this handler blocks until it closes. ChangePassword runs during
        /// that time through the event, and the reference is cleared afterwards so the next click
        /// opens a fresh dialog.
        /// </summary>
        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            if (changePasswordUi == null)
            {
                changePasswordUi = new ChangePasswordUi(configurationHandler.Password);
                changePasswordUi.ChangePasswordEvent += ChangePassword;
                changePasswordUi.ShowDialog();
                changePasswordUi.Dispose();
                changePasswordUi = null;
            }
        }

        /// <summary>
        /// Asks for confirmation only when a Setup field differs from the configuration, and on
        /// refusal puts every field back from it. Any int.Parse failure on the port or period boxes
        /// stops the comparison and is only logged.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            bool isChanged = false;
            if (configurationHandler.ServerAddress != comboBoxServerAddress.Text)
            {
                isChanged = true;
            }
            if (configurationHandler.SMAddress != textBoxSMAddress.Text)
            {
                isChanged = true;
            }
            if (serverNICList.Count > 0)
            {
                int selectedIndex = comboBoxNetworkCard.SelectedIndex;
                string comboNicName;
                if (serverNICList.TryGetValue(selectedIndex, out comboNicName))
                {
                    if (configurationHandler.NetworkCard != comboNicName)
                    {
                        isChanged = true;
                    }
                }
            }
            // The password is compared in encrypted form, by encrypting the text box value and
            // checking it against the stored cipher text.
            if (configurationHandler.Password != AES256Cipher.Encrypt(textBoxPassword.Text, HAEnvironment.AES256_CIPHER_KEY))
            {
                isChanged = true;
            }
            try
            {
                if (configurationHandler.ServerPort != int.Parse(textBoxServerPort.Text))
                {
                    isChanged = true;
                }
                if (configurationHandler.SMPort != int.Parse(textBoxSMPort.Text))
                {
                    isChanged = true;
                }
                // FailureDetectionTime is compared directly with the hidden period box, which
                // UpdateUIFromConfigFile fills with the same stored value.
                if (configurationHandler.FailureDetectionTime != int.Parse(textBoxFailoverPeriod.Text))
                {
                    isChanged = true;
                }
                if (isChanged)
                {
                    DialogResult ret;
                    string currentLang = LangManager.GetCurrentLanguage().ToLower();
                    if (currentLang == "korean")
                    {
                        ret = MessageBox.Show("설정정보를 변경하시겠습니까?", "Server Setup Change", MessageBoxButtons.YesNo);
                    }
                    else
                    {
                        ret = MessageBox.Show("Do you want to change?", "Server Setup Change", MessageBoxButtons.YesNo);
                    }
                    if (ret == DialogResult.Yes)
                    {
                        buttonDisable.Enabled = false;
                        buttonEnable.Enabled = false;
                        Invalidate();
                        if (Apply())
                        {

                        }
                    }
                    else
                    {
                        comboBoxServerAddress.Text = configurationHandler.ServerAddress;
                        textBoxSMAddress.Text = configurationHandler.SMAddress;
                        comboBoxNetworkCard.Text = configurationHandler.NetworkCard;
                        textBoxPassword.Text = AES256Cipher.Decrypt(configurationHandler.Password, HAEnvironment.AES256_CIPHER_KEY);
                        textBoxServerPort.Text = configurationHandler.ServerPort.ToString();
                        textBoxSMPort.Text = configurationHandler.SMPort.ToString();
                        textBoxFailoverPeriod.Text = configurationHandler.FailureDetectionTime.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("[HAServer] Apply : Exception - {0}", ex.Message));
            }
        }

        /// <summary>
        /// Re-enumerates the adapters on every mouse press on the card list, and is also called
        /// directly with nulls. The address list is cleared first because its entries belong to the
        /// previous selection.
        /// </summary>
        private void comboBoxNetworkCard_MouseDown(object sender, MouseEventArgs e)
        {
            comboBoxServerAddress.Items.Clear();
            comboBoxServerAddress.Text = null;
            int longestEntry = 0;
            // The previous text is kept so the same card is selected again after the list is
            // rebuilt.
            string comboEntryPrevious = comboBoxNetworkCard.Text;

            List<string> nicList;
            if (NetworkConfigurator.GetNICList(out nicList))
            {
                comboBoxNetworkCard.Items.Clear();
                serverNICList.Clear();
                int i;
                foreach (string item in nicList)
                {
                    // Items.Add returns the new item's index, and that index becomes the key in
                    // serverNICList, so the map matches combo positions only while both are
                    // rebuilt together here.
                    i = comboBoxNetworkCard.Items.Add(item);
                    serverNICList.Add(i, item);
                    if (comboEntryPrevious == item)
                    {
                        comboBoxNetworkCard.Text = item;
                    }
                    // The drop-down width only grows: with names of 10 and 25 characters it
                    // becomes 70 and then 175, and a later shorter name leaves it at 175.
                    if (longestEntry == 0 || longestEntry < (item.Length * 7))
                    {
                        longestEntry = (item.Length * 7);
                    }
                    if (longestEntry != 0 && comboBoxNetworkCard.DropDownWidth < longestEntry)
                    {
                        comboBoxNetworkCard.DropDownWidth = longestEntry;
                    }
                }
            }
        }

        private void DisplayRequesting()
        {
            UIControlWaiting();
            // Shown directly rather than translated.
            DisplayMessage("Requestring..");
        }

        /// <summary>
        /// The enabled layout locks every setting and leaves only Disable active. The Invoke branch
        /// and the direct branch must set the same ten controls.
        /// </summary>
        private void UIControlEnable()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    comboBoxNetworkCard.Enabled = false;
                    comboBoxServerAddress.Enabled = false;
                    textBoxServerPort.Enabled = false;
                    textBoxSMAddress.Enabled = false;
                    textBoxSMPort.Enabled = false;
                    textBoxFailoverPeriod.Enabled = false;
                    textBoxPassword.Enabled = false;
                    buttonChangePassword.Enabled = false;
                    buttonDisable.Enabled = true;
                    buttonEnable.Enabled = false;
                });
            }
            else
            {
                comboBoxNetworkCard.Enabled = false;
                comboBoxServerAddress.Enabled = false;
                textBoxServerPort.Enabled = false;
                textBoxSMAddress.Enabled = false;
                textBoxSMPort.Enabled = false;
                textBoxFailoverPeriod.Enabled = false;
                textBoxPassword.Enabled = false;
                buttonChangePassword.Enabled = false;
                buttonDisable.Enabled = true;
                buttonEnable.Enabled = false;
            }

            // Called after the controls are switched, outside the Invoke, on whatever thread
            // called this method.
            OnUpdateClientStatus();
        }

        /// <summary>
        /// The disabled layout is the reverse of the enabled one: settings and the password button
        /// become editable and only Enable is active.
        /// </summary>
        private void UIControlDisable()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    comboBoxNetworkCard.Enabled = true;
                    comboBoxServerAddress.Enabled = true;
                    textBoxServerPort.Enabled = true;
                    textBoxSMAddress.Enabled = true;
                    textBoxSMPort.Enabled = true;
                    textBoxFailoverPeriod.Enabled = true;
                    textBoxPassword.Enabled = true;
                    buttonChangePassword.Enabled = true;
                    buttonDisable.Enabled = false;
                    buttonEnable.Enabled = true;
                });
            }
            else
            {
                comboBoxNetworkCard.Enabled = true;
                comboBoxServerAddress.Enabled = true;
                textBoxServerPort.Enabled = true;
                textBoxSMAddress.Enabled = true;
                textBoxSMPort.Enabled = true;
                textBoxFailoverPeriod.Enabled = true;
                textBoxPassword.Enabled = true;
                buttonChangePassword.Enabled = true;
                buttonDisable.Enabled = false;
                buttonEnable.Enabled = true;
            }
        }

        /// <summary>
        /// Waiting locks the controls the same way as the enabled state, but does not call
        /// OnUpdateClientStatus.
        /// </summary>
        private void UIControlWaiting()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    comboBoxNetworkCard.Enabled = false;
                    comboBoxServerAddress.Enabled = false;
                    textBoxServerPort.Enabled = false;
                    textBoxSMAddress.Enabled = false;
                    textBoxSMPort.Enabled = false;
                    textBoxFailoverPeriod.Enabled = false;
                    textBoxPassword.Enabled = false;
                    buttonChangePassword.Enabled = false;
                    buttonDisable.Enabled = true;
                    buttonEnable.Enabled = false;
                });
            }
            else
            {
                comboBoxNetworkCard.Enabled = false;
                comboBoxServerAddress.Enabled = false;
                textBoxServerPort.Enabled = false;
                textBoxSMAddress.Enabled = false;
                textBoxSMPort.Enabled = false;
                textBoxFailoverPeriod.Enabled = false;
                textBoxPassword.Enabled = false;
                buttonChangePassword.Enabled = false;
                buttonDisable.Enabled = true;
                buttonEnable.Enabled = false;
            }
        }

        /// <summary>
        /// Starts the service named "HA Server Service" unless it is running or starting. Start
        /// does not wait for the service to reach Running, and ServiceController throws
        /// InvalidOperationException when no service has that name.
        /// </summary>
        private void StartHAServerService()
        {
            string serviceName = "HA Server Service";
            ServiceController controller = new ServiceController(serviceName);

            if (controller != null)
            {
                if (controller.Status != ServiceControllerStatus.Running && controller.Status != ServiceControllerStatus.StartPending)
                {
                    controller.Start();
                }

                controller.Dispose();
                controller = null;
            }
        }

        /// <summary>
        /// A null error means a plain stop; a license error gets a fixed English message, and any
        /// other error code is cast to int and used directly as a language table id.
        /// </summary>
        private void DisplayDisable(ErrorInfo errinfo)
        {
            UIControlDisable();
            if (errinfo == null)
            {
                DisplayMessage(LangManager.TransLanguage(ID_BUTTON.BUTTON_030));
            }
            else
            {
                if (errinfo.errorType == ERROR_CODE.LICENSE_INVALID_SSM_VERSION)
                {
                    DisplayMessage("Disable : HA Server need SSM-Enterprise or SSM-SI License.");
                }
                else
                {
                    DisplayMessage("Disable : " + LangManager.TransLanguage((int)errinfo.errorType));
                }
            }
        }

        private void DisplayEnable()
        {
            UIControlEnable();
            DisplayMessage(LangManager.TransLanguage(ID_BUTTON.BUTTON_029));
        }

        /// <summary>
        /// Shows the transition as, for example, "Waiting STOPPED -&gt; STARTED..." using the enum
        /// names of the two states.
        /// </summary>
        private void DisplayWaiting(HAServerState oldState, HAServerState waitingState)
        {
            UIControlWaiting();
            DisplayMessage("Waiting " + oldState + " -> " + waitingState + "...");
        }

        /// <summary>
        /// Entry point for service status changes: STOPPED, STARTED and PENDING each select a
        /// layout, and any other state leaves the window unchanged.
        /// </summary>
        public void UpdateUIFromServerStatus()
        {
            switch (serverStatus.State)
            {
                case HAServerState.STOPPED:
                    DisplayDisable(serverStatus.ErrInfo);
                    break;
                case HAServerState.STARTED:
                    DisplayEnable();
                    break;
                case HAServerState.PENDING:
                    DisplayWaiting(serverStatus.OldState, serverStatus.WaitingState);
                    break;
            }
        }

        /// <summary>
        /// Redraws the enabled layout and message only when the service is already started; in any
        /// other state the window is left alone.
        /// </summary>
        public void ChangeLicense()
        {
            if (serverStatus.State == HAServerState.STARTED)
            {
                DisplayEnable();
            }
        }

        private void comboBoxServerAddress_MouseDown(object sender, MouseEventArgs e)
        {
            UpdateComboBoxServerAddress();
        }

        /// <summary>
        /// The enable flag is set before Apply so that it is written to the file as part of the
        /// same save. On failure a disable request is sent and the flag is reset in memory only,
        /// since no save follows.
        /// </summary>
        private void buttonEnable_Click(object sender, EventArgs e)
        {
            buttonDisable.Enabled = true;
            buttonEnable.Enabled = false;
            Invalidate();
            configurationHandler.IsHAServerEnable = true;
            if (Apply())
            {
                DoHAServerEnable();
            }
            else
            {
                // DoHAServerDisable switches to the waiting layout, and DisplayDisable right after
                // replaces it with the disabled layout and message.
                DoHAServerDisable();
                DisplayDisable(serverStatus.ErrInfo);
                buttonDisable.Enabled = false;
                buttonEnable.Enabled = true;
                Invalidate();
                configurationHandler.IsHAServerEnable = false;
            }
        }

        /// <summary>
        /// Sends the disable request and shows the disabled layout at once. The enable flag changes
        /// only in memory here and reaches the file the next time the configuration is saved.
        /// </summary>
        private void buttonDisable_Click(object sender, EventArgs e)
        {
            DoHAServerDisable();
            DisplayDisable(serverStatus.ErrInfo);
            buttonDisable.Enabled = false;
            buttonEnable.Enabled = true;
            Invalidate();
            configurationHandler.IsHAServerEnable = false;
        }

        /// <summary>
        /// Reloads the configuration from file, replacing in-memory values, and writes an Internet
        /// Shortcut file to the desktop pointing at port 8888 of the server address. An existing
        /// file of the same name is overwritten, and false means no address was configured.
        /// </summary>
        private bool MakeShortCut()
        {
            configurationHandler.LoadConfiguration();
            if (String.IsNullOrEmpty(configurationHandler.ServerAddress))
            {
                return false;
            }

            string ssmUrl = "HA Web Viewer.url";
            string iconPath = "http://www.url.com/icon.ico";
            string ssmWebPath = "http://" + configurationHandler.ServerAddress + ":8888/ha/loginPage";
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\" + ssmUrl;

            using (StreamWriter writer = new StreamWriter(desktopPath))
            {
                writer.WriteLine("[InternetShortcut]");
                writer.WriteLine("URL=" + ssmWebPath);
                writer.WriteLine("IconFile=" + iconPath);
                writer.WriteLine("IconIndex=0");
                writer.Flush();
            }
            return true;
        }

        /// <summary>
        /// Fills the language list and shows the saved values with the Property controls locked;
        /// this relies on LoadLanguageList running once, because repeated Adds of the same keys
        /// throw.
        /// </summary>
        private void InitPropertyView()
        {
            LoadLanguageList();
            UpdatePropertyView();
            EnablePropertyViewControl(false);
        }

        private void LoadLanguagePropertyView()
        {
            PropertyPage.Text = LangManager.TransLanguage(ID_LABEL.LABEL_058);
            label_Property_Language.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_059)} :";
            label_Property_FailOverDectionTime.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_060)} :";
            label_Property_FailoverTimeout.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_061)} :";
            label_Property_FailbackTimeout.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_062)} :";
            button_Property_Default.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_063);
            button_Property_Modify.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_064);
            button_Property_Save.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_065);
        }
        /// <summary>
        /// Locks or unlocks the four Property inputs and swaps Modify for Save, which share one
        /// position, so exactly one of the two buttons is visible.
        /// </summary>
        private void EnablePropertyViewControl(bool bEnable = true)
        {
            comboBox_Property_Language.Enabled = bEnable;
            numericUpDown_Property_FailoverDection.Enabled = bEnable;
            numericUpDown_Property_FailoverTimeout.Enabled = bEnable;
            numericUpDown_Property_FailbackTimeout.Enabled = bEnable;

            button_Property_Modify.Visible = !bEnable;
            button_Property_Save.Visible = bEnable;
        }
        /// <summary>
        /// Milliseconds are shown as whole seconds by integer division, for example 5500 becomes 5.
        /// Setting a spinner outside its range throws, and the catch then shows defaults: a 20000
        /// ms failover timeout gives 20, below the minimum of 30.
        /// </summary>
        private void UpdatePropertyView()
        {
            try
            {
                // The combo box shows keys, so the stored language value is turned back into its
                // key by GetLanguageKey.
                comboBox_Property_Language.Text = GetLanguageKey(configurationHandler.Language);
                numericUpDown_Property_FailoverDection.Value = configurationHandler.FailureDetectionTime / 1000;
                numericUpDown_Property_FailoverTimeout.Value = configurationHandler.FailoverSuccessTime / 1000;
                numericUpDown_Property_FailbackTimeout.Value = configurationHandler.FailbackSuccessTime / 1000;
            }
            catch (Exception)
            {
                SetDefaultProperty();
            }
        }

        /// <summary>
        /// Fills the Property page with defaults and unlocks it; nothing is saved until Save is
        /// pressed.
        /// </summary>
        private void button_Property_Default_Click(object sender, EventArgs e)
        {
            SetDefaultProperty();
            EnablePropertyViewControl(true);
        }

       

        private void button_Property_Modify_Click(object sender, EventArgs e)
        {
            EnablePropertyViewControl(true);
        }

        /// <summary>
        /// The result of SaveProperty is ignored, so the page is locked again even when saving
        /// failed.
        /// </summary>
        private void button_Property_Save_Click(object sender, EventArgs e)
        {
            SaveProperty();
            EnablePropertyViewControl(false);
        }

        /// <summary>
        /// Index of the tab shown before the current change, so the handler can tell when the user
        /// has just left the page at index 2.
        /// </summary>
        int _selectedTabIndex = 0;
        /// <summary>
        /// Leaving the tab at index 2, the Property page's position in the designer order, discards
        /// unsaved edits by reloading the saved values and locking the controls.
        /// </summary>
        private void ServerTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (2 != ServerTab.SelectedIndex && 2 == _selectedTabIndex) // When not property page
            {
                UpdatePropertyView();
                EnablePropertyViewControl(false);
            }
            _selectedTabIndex = ServerTab.SelectedIndex;
        }

        /// <summary>
        /// The default language constant is assigned to a drop-down list, so it is selected only if
        /// it matches one of the keys loaded from the language list.
        /// </summary>
        private void SetDefaultProperty()
        {
            comboBox_Property_Language.Text =  DefaultServerConfig.LANGUAGE;
            numericUpDown_Property_FailoverDection.Value = DefaultServerConfig.FAILURE_DETECTION_TIME / 1000;
            numericUpDown_Property_FailoverTimeout.Value = DefaultServerConfig.FAILOVER_SUCCESS_TIME / 1000;
            numericUpDown_Property_FailbackTimeout.Value = DefaultServerConfig.FAILBACK_SUCCESS_TIME / 1000;
        }
        /// <summary>
        /// The selected key must exist in _languageDic, otherwise the indexer throws
        /// KeyNotFoundException. A language change relabels the whole window and then reapplies the
        /// status layout so the status message is shown in the new language.
        /// </summary>
        private bool SaveProperty()
        {
            string changeLang = _languageDic[comboBox_Property_Language.Text];
            if (string.Compare(configurationHandler.Language, changeLang) != 0)
            {
                configurationHandler.Language = changeLang;
                LoadLanguage();
                UpdateUIFromServerStatus();
            }

            // Seconds from the spinners go back to milliseconds, so 60 becomes 60000, the reverse
            // of UpdatePropertyView.
            configurationHandler.FailureDetectionTime = (int)numericUpDown_Property_FailoverDection.Value * 1000;
            configurationHandler.FailoverSuccessTime = (int)numericUpDown_Property_FailoverTimeout.Value * 1000;
            configurationHandler.FailbackSuccessTime = (int)numericUpDown_Property_FailbackTimeout.Value * 1000;

            // All three timing values and any language change are written together; a failure
            // shows an English message box and leaves the in-memory values already changed.
            if (ERROR_CODE.SUCCESS != configurationHandler.UpdateConfiguration())
            {
                MessageBox.Show("Save Property Failed");
                return false;
            }

            return true;
        }

        private bool LoadLanguageList()
        {
            string strPath = HAEnvironment.HA_HOME_PATH;

            // The list file is found by going two directories up from the home path into a
            // Language folder.
            strPath += "\\..\\..\\Language\\HALanguageList.xml";

            XmlReader reader = null;

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                reader = XmlReader.Create(strPath, settings);
            }
            catch (FileNotFoundException)
            {
                return false;
            }

            if (reader == null)
            {
                return false;
            }

            string tmpValue = "";

            using (reader)
            {
                while (reader.Read())
                {
                    // Each element directly under the root gives one language: its name becomes
                    // the combo box key and its text the stored value. ReadString moves the reader
                    // past the text, and Dictionary.Add throws ArgumentException if an element
                    // name repeats.
                    if (reader.Depth == 1)
                    {
                        tmpValue = reader.ReadString();
                        _languageDic.Add(reader.Name, tmpValue);

                        comboBox_Property_Language.Items.Add(reader.Name);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reverse lookup from stored value to display key. The match ignores case and the first
        /// one in enumeration order wins. When nothing matches, the default language constant is
        /// returned.
        /// </summary>
        private string GetLanguageKey(string value)
        {
            foreach (KeyValuePair<string, string> kvp in _languageDic)
            {
                if(string.Compare(kvp.Value, value, true) == 0)
                {
                    return kvp.Key;
                }
            }
            return DefaultServerConfig.LANGUAGE;
        }

        /// <summary>
        /// Creates the three columns, each a third of the list width. The last one is made 18
        /// pixels narrower so a vertical scroll bar fits without a horizontal one, for example a
        /// width of 439 gives 146, 146 and 128.
        /// </summary>
        private void InitClientListView()
        {
            int width = ClientlistView.Width / 3;

            // 초기화 할 때 필요한것만 넣음. 미리 다 해두면 Column 개수를 미리 입력해두던가 해야되고
            //                               삭제했다가 다시 추가하기 힘들어짐.
            ColumnHeader ipAddress = new ColumnHeader();
            ipAddress.Text = LangManager.TransLanguage(ID_LABEL.LABEL_054);
            ipAddress.TextAlign = HorizontalAlignment.Center;
            ipAddress.Width = width;
            ClientlistView.Columns.Add(ipAddress);

            ColumnHeader clientMode = new ColumnHeader();
            clientMode.Text = LangManager.TransLanguage(ID_LABEL.LABEL_055);
            clientMode.TextAlign = HorizontalAlignment.Center;
            clientMode.Width = width;
            ClientlistView.Columns.Add(clientMode);

            ColumnHeader clientState = new ColumnHeader();
            clientState.Text = LangManager.TransLanguage(ID_LABEL.LABEL_056);
            clientState.TextAlign = HorizontalAlignment.Center;
            clientState.Width = width - 18; // Scroll Bar Width
            ClientlistView.Columns.Add(clientState);

            UpdateClientListView();
        }

        /// <summary>
        /// Column headers are renamed only when exactly three exist, so before InitClientListView
        /// has added them only the tab and button text change.
        /// </summary>
        private void LoadLanguageClientListView()
        {
            ClientListPage.Text = LangManager.TransLanguage(ID_LABEL.LABEL_053);
            if (3 == ClientlistView.Columns.Count)
            {
                ClientlistView.Columns[0].Text = LangManager.TransLanguage(ID_LABEL.LABEL_054);
                ClientlistView.Columns[1].Text = LangManager.TransLanguage(ID_LABEL.LABEL_055);
                ClientlistView.Columns[2].Text = LangManager.TransLanguage(ID_LABEL.LABEL_056);
            }
            button_ClientList_Detail.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_057);
        }

        /// <summary>
        /// Clears the selection and disables Detail, because the button stays usable only while a
        /// row is selected.
        /// </summary>
        private void UpdateClientListView()
        {
            button_ClientList_Detail.Enabled = false;
            ClientlistView.SelectedItems.Clear();
        }

        /// <summary>
        /// Appends one row, with address first and then mode and state as sub-items. From another
        /// thread it uses BeginInvoke, so the row is queued for the UI thread and the caller does
        /// not wait.
        /// </summary>
        private void AddClient(ClientItem item)
        {
            if (ClientlistView.InvokeRequired)
            {
                ClientlistView.BeginInvoke((MethodInvoker)delegate
                {
                    ListViewItem lvItem = new ListViewItem(item._ip);
                    lvItem.SubItems.Add(item._mode);
                    lvItem.SubItems.Add(item._state);
                    ClientlistView.Items.Add(lvItem);
                });
            }
            else
            {
                ListViewItem lvItem = new ListViewItem(item._ip);
                lvItem.SubItems.Add(item._mode);
                lvItem.SubItems.Add(item._state);
                ClientlistView.Items.Add(lvItem);
            }
        }


        public void OnUpdateClientStatus()
        {
        }

        /// <summary>
        /// The Detail button follows the selection: it is enabled for one selected row (MultiSelect
        /// is off) and disabled otherwise.
        /// </summary>
        private void ClientlistView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (0 < ClientlistView.SelectedItems.Count )
            {
                button_ClientList_Detail.Enabled = true;
            }
            else
            {
                button_ClientList_Detail.Enabled = false;
            }
        }
        private void ClientlistView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ShowClientDetailInfo();
        }

        private void button_ClientList_Detail_Click(object sender, EventArgs e)
        {
            ShowClientDetailInfo();
        }

        /// <summary>
        /// The button is disabled during the call and re-enabled in the finally block. The early
        /// return for an empty selection happens before the try block, so the button stays disabled
        /// in that case.
        /// </summary>
        public void ShowClientDetailInfo()
        {
            button_ClientList_Detail.Enabled = false;
            
            if (0 == ClientlistView.SelectedItems.Count)
            {
                return;
            }

            try
            {
                string ipAddress = ClientlistView.SelectedItems[0].Text;
 
                // Opens a 900 by 700 Internet Explorer window through COM; Missing.Value fills the
                // optional Navigate arguments, which are passed by reference.
                InternetExplorer ie = new InternetExplorer();
                ie.Height = 700;
                ie.Width = 900;
                ie.Visible = true;
                    object arg0 = System.Reflection.Missing.Value;
                    object arg1 = System.Reflection.Missing.Value;
                    object arg2 = System.Reflection.Missing.Value;
                    object arg3 = System.Reflection.Missing.Value;

                ie.Navigate("http://www.naver.com", ref arg0, ref arg1, ref arg2, ref arg3);
                
            }
            catch (Exception ex)
            {
                // Any COM or navigation failure is only logged, and the finally block still
                // re-enables the button.
                log.Error(string.Format("[HAServer] ShowClientDetailInfo : Exception - {0}", ex.Message));
            }
            finally
            {
                button_ClientList_Detail.Enabled = true;
            }
        }
    }
}
