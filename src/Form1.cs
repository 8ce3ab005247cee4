/*
 * Drives a step-by-step firmware update window whose pages are tabs of a TabControl. The tab strip
 * is pushed outside the client area, so the Back, Next and Cancel buttons are the only way to move
 * between pages. The constructor loads tool settings and localized text, registers DLLs with
 * regsvr32, picks a page sequence for a bundled or user-chosen image, and starts a background
 * device-detection thread that calls OnDeviceModeChanged. Once JudgeProduct has resolved a product
 * from an image, Next on the image page calls Product.StartUpdate. timerFetchMsg then polls
 * progress until it finishes, and MyErrorHandle routes the result to the finish or warning page.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

using MyCommonFunction;

using ROMUPDATESVRLib;

namespace SoftwareUpdateTool
{
    /// <summary>
    /// Every page-dependent decision compares tabPageCtrl.SelectedTab with specific TabPage fields.
    /// Adding a page therefore means updating btnNext_Click, DisplayButtons, DisplayDetectStatus
    /// and tabPageCtrl_SelectedIndexChanged together.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Result codes compared against the long values returned by Product.StartUpdate,
        /// FetchProgress and fwPage.SelectProduct.
        /// </summary>
        private const long RESULT_OK = 0;
        private const long RESULT_USER_CANCEL = 16;
        /// <summary>
        /// SetErrorMessage hides the error-code label when given this value. MyErrorHandle passes
        /// it for each result that has its own localized message, and a returned result of 17
        /// reaching the default branch would also be hidden.
        /// </summary>
        private const long RESULT_HIDDEN_CODE = 17;

        private ToolParam toolParam = null;
        private Locale locale = null;
        /// <summary>
        /// Either FwPageBundled or FwPageSelected, chosen by JudgePage. It supplies MainPage (the
        /// page that starts the update) and ImagePath.
        /// </summary>
        private FwPage fwPage = null;
        /// <summary>
        /// Ordered page sequence used by Back and Next, and for the first page shown in Form1_Load.
        /// </summary>
        private PageFlow pageFlow = null;
        /// <summary>
        /// Null until fwPage.SelectProduct yields a product through JudgeProduct. While it is null,
        /// Next stays disabled on the image and warning pages and StartUpdate does nothing after
        /// setting up.
        /// </summary>
        private Product product = null;

        private MyDevice detector = null;
        /// <summary>
        /// Runs detector.DoDetectDevice for the life of the form; Form1_FormClosing asks the
        /// detector to stop.
        /// </summary>
        private System.Threading.Thread detectThread = null;

        /// <summary>
        /// Seconds counted by timerCountRunTime; reset to 0 on each successful StartUpdate.
        /// </summary>
        private int runTime = 0;
        /// <summary>
        /// Window text captured after ReloadDefaultTexts localized it. It is restored when the
        /// image page is shown and used as the prefix of the running seconds counter.
        /// </summary>
        private string title;

        /// <summary>
        /// Set by OnDeviceModeChanged in auto-test mode and consumed once by timerAutoRun_Tick,
        /// which clears it and clicks Next.
        /// </summary>
        private bool autoRun = false;

        /// <summary>
        /// Builds every control with locale keys as placeholder texts, for example "WELCOME_TAG";
        /// ReloadDefaultTexts later replaces them. tabPageCtrl sits at (-4,-25) while each page
        /// sits at (4,25) inside it, so page content starts at the form's (0,0) and the 1-pixel tab
        /// headers fall off-screen. Start index 3 is tabPageProgress, given the order Welcome,
        /// BundledFw, SelectedFw, Progress, Warning, Finish.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tabPageCtrl = new System.Windows.Forms.TabControl();
            this.tabPageWelcome = new System.Windows.Forms.TabPage();
            this.labelWelcomeWarning = new System.Windows.Forms.Label();
            this.labelWelcomeTitle = new System.Windows.Forms.Label();
            this.labelWelcomeStatus = new System.Windows.Forms.Label();
            this.labelWelcomeMsg = new System.Windows.Forms.Label();
            this.labelWelcomeTag = new System.Windows.Forms.Label();
            this.tabPageSelectedFw = new System.Windows.Forms.TabPage();
            this.labelSelectedFwOption = new System.Windows.Forms.Label();
            this.comboBoxSelectedFwOption = new System.Windows.Forms.ComboBox();
            this.labelSelectedFwStatus = new System.Windows.Forms.Label();
            this.labelSelectedFwTitle = new System.Windows.Forms.Label();
            this.labelSelectedFwMsg = new System.Windows.Forms.Label();
            this.labelSelectedFwStep = new System.Windows.Forms.Label();
            this.textBoxSelectedFw = new System.Windows.Forms.TextBox();
            this.btnSelectedFw = new System.Windows.Forms.Button();
            this.tabPageProgress = new System.Windows.Forms.TabPage();
            this.labelProgressTitle = new System.Windows.Forms.Label();
            this.labelProgressWarning = new System.Windows.Forms.Label();
            this.labelProgressMsg = new System.Windows.Forms.Label();
            this.progressBarUpdate = new Framework.Controls.XpProgressBar();
            this.tabPageFinish = new System.Windows.Forms.TabPage();
            this.labelFinishErrorMsg = new System.Windows.Forms.Label();
            this.labelFinishTitle = new System.Windows.Forms.Label();
            this.labelFinishErrorCode = new System.Windows.Forms.Label();
            this.labelFinishTag = new System.Windows.Forms.Label();
            this.tabPageBundledFw = new System.Windows.Forms.TabPage();
            this.labelBundledFwWarning = new System.Windows.Forms.Label();
            this.labelBundledFwTag = new System.Windows.Forms.Label();
            this.labelBundledFwStep = new System.Windows.Forms.Label();
            this.labelBundledFwStatus = new System.Windows.Forms.Label();
            this.labelBundledFwTitle = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.timerFetchMsg = new System.Windows.Forms.Timer(this.components);
            this.timerCountRunTime = new System.Windows.Forms.Timer(this.components);
            this.timerAutoRun = new System.Windows.Forms.Timer(this.components);
            this.tabPageWarning = new System.Windows.Forms.TabPage();
            this.labelWarningStep = new System.Windows.Forms.Label();
            this.labelWarningTitle = new System.Windows.Forms.Label();
            this.labelWarningTag = new System.Windows.Forms.Label();
            this.tabPageCtrl.SuspendLayout();
            this.tabPageWelcome.SuspendLayout();
            this.tabPageSelectedFw.SuspendLayout();
            this.tabPageProgress.SuspendLayout();
            this.tabPageFinish.SuspendLayout();
            this.tabPageBundledFw.SuspendLayout();
            this.tabPageWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageCtrl
            // 
            this.tabPageCtrl.Controls.Add(this.tabPageWelcome);
            this.tabPageCtrl.Controls.Add(this.tabPageBundledFw);
            this.tabPageCtrl.Controls.Add(this.tabPageSelectedFw);
            this.tabPageCtrl.Controls.Add(this.tabPageProgress);
            this.tabPageCtrl.Controls.Add(this.tabPageWarning);
            this.tabPageCtrl.Controls.Add(this.tabPageFinish);
            this.tabPageCtrl.ItemSize = new System.Drawing.Size(1, 0);
            this.tabPageCtrl.Location = new System.Drawing.Point(-4, -25);
            this.tabPageCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageCtrl.Name = "tabPageCtrl";
            this.tabPageCtrl.SelectedIndex = 3;
            this.tabPageCtrl.Size = new System.Drawing.Size(664, 521);
            this.tabPageCtrl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabPageCtrl.TabIndex = 4;
            this.tabPageCtrl.SelectedIndexChanged += new System.EventHandler(this.tabPageCtrl_SelectedIndexChanged);
            // 
            // tabPageWelcome
            // 
            this.tabPageWelcome.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageWelcome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabPageWelcome.Controls.Add(this.labelWelcomeWarning);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeTitle);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeStatus);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeMsg);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeTag);
            this.tabPageWelcome.Location = new System.Drawing.Point(4, 25);
            this.tabPageWelcome.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageWelcome.Name = "tabPageWelcome";
            this.tabPageWelcome.Size = new System.Drawing.Size(656, 492);
            this.tabPageWelcome.TabIndex = 1;
            this.tabPageWelcome.Text = "tabPageWelcome";
            this.tabPageWelcome.UseVisualStyleBackColor = true;
            // 
            // labelWelcomeWarning
            // 
            this.labelWelcomeWarning.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWelcomeWarning.Location = new System.Drawing.Point(67, 340);
            this.labelWelcomeWarning.Name = "labelWelcomeWarning";
            this.labelWelcomeWarning.Size = new System.Drawing.Size(549, 60);
            this.labelWelcomeWarning.TabIndex = 11;
            this.labelWelcomeWarning.Text = "WELCOME_WARNING";
            // 
            // labelWelcomeTitle
            // 
            this.labelWelcomeTitle.AutoSize = true;
            this.labelWelcomeTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelWelcomeTitle.Location = new System.Drawing.Point(19, 17);
            this.labelWelcomeTitle.Name = "labelWelcomeTitle";
            this.labelWelcomeTitle.Size = new System.Drawing.Size(92, 32);
            this.labelWelcomeTitle.TabIndex = 10;
            this.labelWelcomeTitle.Text = "TITLE";
            // 
            // labelWelcomeStatus
            // 
            this.labelWelcomeStatus.AutoSize = true;
            this.labelWelcomeStatus.Location = new System.Drawing.Point(25, 405);
            this.labelWelcomeStatus.Name = "labelWelcomeStatus";
            this.labelWelcomeStatus.Size = new System.Drawing.Size(140, 16);
            this.labelWelcomeStatus.TabIndex = 7;
            this.labelWelcomeStatus.Text = "XXX_STATUS_NEXT";
            // 
            // labelWelcomeMsg
            // 
            this.labelWelcomeMsg.AutoSize = true;
            this.labelWelcomeMsg.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeMsg.Location = new System.Drawing.Point(67, 171);
            this.labelWelcomeMsg.Name = "labelWelcomeMsg";
            this.labelWelcomeMsg.Size = new System.Drawing.Size(111, 16);
            this.labelWelcomeMsg.TabIndex = 1;
            this.labelWelcomeMsg.Text = "WELCOME_MSG";
            // 
            // labelWelcomeTag
            // 
            this.labelWelcomeTag.AutoSize = true;
            this.labelWelcomeTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeTag.Location = new System.Drawing.Point(49, 137);
            this.labelWelcomeTag.Name = "labelWelcomeTag";
            this.labelWelcomeTag.Size = new System.Drawing.Size(118, 16);
            this.labelWelcomeTag.TabIndex = 0;
            this.labelWelcomeTag.Text = "WELCOME_TAG";
            // 
            // tabPageSelectedFw
            // 
            this.tabPageSelectedFw.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageSelectedFw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabPageSelectedFw.Controls.Add(this.labelSelectedFwOption);
            this.tabPageSelectedFw.Controls.Add(this.comboBoxSelectedFwOption);
            this.tabPageSelectedFw.Controls.Add(this.labelSelectedFwStatus);
            this.tabPageSelectedFw.Controls.Add(this.labelSelectedFwTitle);
            this.tabPageSelectedFw.Controls.Add(this.labelSelectedFwMsg);
            this.tabPageSelectedFw.Controls.Add(this.labelSelectedFwStep);
            this.tabPageSelectedFw.Controls.Add(this.textBoxSelectedFw);
            this.tabPageSelectedFw.Controls.Add(this.btnSelectedFw);
            this.tabPageSelectedFw.Location = new System.Drawing.Point(4, 25);
            this.tabPageSelectedFw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageSelectedFw.Name = "tabPageSelectedFw";
            this.tabPageSelectedFw.Size = new System.Drawing.Size(656, 492);
            this.tabPageSelectedFw.TabIndex = 3;
            this.tabPageSelectedFw.Text = "tabPageSelectedFw";
            this.tabPageSelectedFw.UseVisualStyleBackColor = true;
            // 
            // labelSelectedFwOption
            // 
            this.labelSelectedFwOption.AutoSize = true;
            this.labelSelectedFwOption.Font = new System.Drawing.Font("Verdana", 9F);
            this.labelSelectedFwOption.Location = new System.Drawing.Point(34, 190);
            this.labelSelectedFwOption.Name = "labelSelectedFwOption";
            this.labelSelectedFwOption.Size = new System.Drawing.Size(156, 14);
            this.labelSelectedFwOption.TabIndex = 23;
            this.labelSelectedFwOption.Text = "SELECTED_FW_OPTION";
            this.labelSelectedFwOption.Visible = false;
            // 
            // comboBoxSelectedFwOption
            // 
            this.comboBoxSelectedFwOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectedFwOption.Font = new System.Drawing.Font("Verdana", 9F);
            this.comboBoxSelectedFwOption.FormattingEnabled = true;
            this.comboBoxSelectedFwOption.Location = new System.Drawing.Point(133, 187);
            this.comboBoxSelectedFwOption.Name = "comboBoxSelectedFwOption";
            this.comboBoxSelectedFwOption.Size = new System.Drawing.Size(443, 22);
            this.comboBoxSelectedFwOption.TabIndex = 22;
            this.comboBoxSelectedFwOption.Visible = false;
            this.comboBoxSelectedFwOption.SelectionChangeCommitted += new System.EventHandler(this.comboBoxOption_SelectionChangeCommitted);
            // 
            // labelSelectedFwStatus
            // 
            this.labelSelectedFwStatus.AutoSize = true;
            this.labelSelectedFwStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelSelectedFwStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSelectedFwStatus.Location = new System.Drawing.Point(25, 405);
            this.labelSelectedFwStatus.Name = "labelSelectedFwStatus";
            this.labelSelectedFwStatus.Size = new System.Drawing.Size(176, 16);
            this.labelSelectedFwStatus.TabIndex = 8;
            this.labelSelectedFwStatus.Text = "XXX_STATUS_NO_PHONE";
            // 
            // labelSelectedFwTitle
            // 
            this.labelSelectedFwTitle.AutoSize = true;
            this.labelSelectedFwTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedFwTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelSelectedFwTitle.Location = new System.Drawing.Point(19, 17);
            this.labelSelectedFwTitle.Name = "labelSelectedFwTitle";
            this.labelSelectedFwTitle.Size = new System.Drawing.Size(92, 32);
            this.labelSelectedFwTitle.TabIndex = 13;
            this.labelSelectedFwTitle.Text = "TITLE";
            // 
            // labelSelectedFwMsg
            // 
            this.labelSelectedFwMsg.AutoSize = true;
            this.labelSelectedFwMsg.Location = new System.Drawing.Point(34, 126);
            this.labelSelectedFwMsg.Name = "labelSelectedFwMsg";
            this.labelSelectedFwMsg.Size = new System.Drawing.Size(141, 16);
            this.labelSelectedFwMsg.TabIndex = 9;
            this.labelSelectedFwMsg.Text = "SELECTED_FW_MSG";
            // 
            // labelSelectedFwStep
            // 
            this.labelSelectedFwStep.AllowDrop = true;
            this.labelSelectedFwStep.AutoEllipsis = true;
            this.labelSelectedFwStep.Font = new System.Drawing.Font("Verdana", 9F);
            this.labelSelectedFwStep.Location = new System.Drawing.Point(34, 224);
            this.labelSelectedFwStep.Name = "labelSelectedFwStep";
            this.labelSelectedFwStep.Size = new System.Drawing.Size(582, 163);
            this.labelSelectedFwStep.TabIndex = 6;
            this.labelSelectedFwStep.Text = "SELECTED_FW_STEP_L1;SELECTED_FW_STEP_L2;SELECTED_FW_STEP_L3;SELECTED_FW_STEP_L4";
            // 
            // textBoxSelectedFw
            // 
            this.textBoxSelectedFw.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSelectedFw.Location = new System.Drawing.Point(35, 161);
            this.textBoxSelectedFw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxSelectedFw.Name = "textBoxSelectedFw";
            this.textBoxSelectedFw.Size = new System.Drawing.Size(541, 23);
            this.textBoxSelectedFw.TabIndex = 0;
            // 
            // btnSelectedFw
            // 
            this.btnSelectedFw.Location = new System.Drawing.Point(586, 161);
            this.btnSelectedFw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSelectedFw.Name = "btnSelectedFw";
            this.btnSelectedFw.Size = new System.Drawing.Size(33, 22);
            this.btnSelectedFw.TabIndex = 1;
            this.btnSelectedFw.Text = "...";
            this.btnSelectedFw.UseVisualStyleBackColor = true;
            this.btnSelectedFw.Click += new System.EventHandler(this.btnSelectedFw_Click);
            // 
            // tabPageProgress
            // 
            this.tabPageProgress.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabPageProgress.Controls.Add(this.labelProgressTitle);
            this.tabPageProgress.Controls.Add(this.labelProgressWarning);
            this.tabPageProgress.Controls.Add(this.labelProgressMsg);
            this.tabPageProgress.Controls.Add(this.progressBarUpdate);
            this.tabPageProgress.Location = new System.Drawing.Point(4, 25);
            this.tabPageProgress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageProgress.Name = "tabPageProgress";
            this.tabPageProgress.Size = new System.Drawing.Size(656, 492);
            this.tabPageProgress.TabIndex = 4;
            this.tabPageProgress.Text = "tabPageProgress";
            this.tabPageProgress.UseVisualStyleBackColor = true;
            // 
            // labelProgressTitle
            // 
            this.labelProgressTitle.AutoSize = true;
            this.labelProgressTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgressTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelProgressTitle.Location = new System.Drawing.Point(19, 17);
            this.labelProgressTitle.Name = "labelProgressTitle";
            this.labelProgressTitle.Size = new System.Drawing.Size(92, 32);
            this.labelProgressTitle.TabIndex = 12;
            this.labelProgressTitle.Text = "TITLE";
            // 
            // labelProgressWarning
            // 
            this.labelProgressWarning.AutoSize = true;
            this.labelProgressWarning.ForeColor = System.Drawing.Color.Red;
            this.labelProgressWarning.Location = new System.Drawing.Point(49, 394);
            this.labelProgressWarning.Name = "labelProgressWarning";
            this.labelProgressWarning.Size = new System.Drawing.Size(147, 16);
            this.labelProgressWarning.TabIndex = 9;
            this.labelProgressWarning.Text = "PROGRESS_WARNING";
            // 
            // labelProgressMsg
            // 
            this.labelProgressMsg.AutoSize = true;
            this.labelProgressMsg.Location = new System.Drawing.Point(36, 144);
            this.labelProgressMsg.Name = "labelProgressMsg";
            this.labelProgressMsg.Size = new System.Drawing.Size(114, 16);
            this.labelProgressMsg.TabIndex = 1;
            this.labelProgressMsg.Text = "PROGRESS_MSG";
            // 
            // progressBarUpdate
            // 
            this.progressBarUpdate.ColorBackGround = System.Drawing.Color.White;
            this.progressBarUpdate.ColorBarBorder = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(240)))), ((int)(((byte)(170)))));
            this.progressBarUpdate.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(150)))), ((int)(((byte)(10)))));
            this.progressBarUpdate.ColorText = System.Drawing.Color.Black;
            this.progressBarUpdate.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressBarUpdate.Location = new System.Drawing.Point(39, 164);
            this.progressBarUpdate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressBarUpdate.Name = "progressBarUpdate";
            this.progressBarUpdate.Position = 0;
            this.progressBarUpdate.PositionMax = 100;
            this.progressBarUpdate.PositionMin = 0;
            this.progressBarUpdate.Size = new System.Drawing.Size(582, 30);
            this.progressBarUpdate.TabIndex = 0;
            // 
            // tabPageFinish
            // 
            this.tabPageFinish.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageFinish.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabPageFinish.Controls.Add(this.labelFinishErrorMsg);
            this.tabPageFinish.Controls.Add(this.labelFinishTitle);
            this.tabPageFinish.Controls.Add(this.labelFinishErrorCode);
            this.tabPageFinish.Controls.Add(this.labelFinishTag);
            this.tabPageFinish.Location = new System.Drawing.Point(4, 25);
            this.tabPageFinish.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageFinish.Name = "tabPageFinish";
            this.tabPageFinish.Size = new System.Drawing.Size(656, 492);
            this.tabPageFinish.TabIndex = 5;
            this.tabPageFinish.Text = "tabPageFinish";
            this.tabPageFinish.UseVisualStyleBackColor = true;
            // 
            // labelFinishErrorMsg
            // 
            this.labelFinishErrorMsg.AutoEllipsis = true;
            this.labelFinishErrorMsg.ForeColor = System.Drawing.Color.Red;
            this.labelFinishErrorMsg.Location = new System.Drawing.Point(53, 187);
            this.labelFinishErrorMsg.Name = "labelFinishErrorMsg";
            this.labelFinishErrorMsg.Size = new System.Drawing.Size(543, 225);
            this.labelFinishErrorMsg.TabIndex = 12;
            this.labelFinishErrorMsg.Text = "FINISH_ERROR_MSG";
            this.labelFinishErrorMsg.Visible = false;
            // 
            // labelFinishTitle
            // 
            this.labelFinishTitle.AutoSize = true;
            this.labelFinishTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFinishTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelFinishTitle.Location = new System.Drawing.Point(19, 17);
            this.labelFinishTitle.Name = "labelFinishTitle";
            this.labelFinishTitle.Size = new System.Drawing.Size(92, 32);
            this.labelFinishTitle.TabIndex = 11;
            this.labelFinishTitle.Text = "TITLE";
            // 
            // labelFinishErrorCode
            // 
            this.labelFinishErrorCode.AutoSize = true;
            this.labelFinishErrorCode.ForeColor = System.Drawing.Color.Red;
            this.labelFinishErrorCode.Location = new System.Drawing.Point(53, 160);
            this.labelFinishErrorCode.Name = "labelFinishErrorCode";
            this.labelFinishErrorCode.Size = new System.Drawing.Size(147, 16);
            this.labelFinishErrorCode.TabIndex = 1;
            this.labelFinishErrorCode.Text = "FINISH_ERROR_CODE";
            this.labelFinishErrorCode.Visible = false;
            // 
            // labelFinishTag
            // 
            this.labelFinishTag.AutoSize = true;
            this.labelFinishTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFinishTag.Location = new System.Drawing.Point(47, 128);
            this.labelFinishTag.Name = "labelFinishTag";
            this.labelFinishTag.Size = new System.Drawing.Size(96, 16);
            this.labelFinishTag.TabIndex = 0;
            this.labelFinishTag.Text = "FINISH_TAG";
            // 
            // tabPageBundledFw
            // 
            this.tabPageBundledFw.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageBundledFw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwWarning);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwTag);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwStep);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwStatus);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwTitle);
            this.tabPageBundledFw.Location = new System.Drawing.Point(4, 25);
            this.tabPageBundledFw.Name = "tabPageBundledFw";
            this.tabPageBundledFw.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBundledFw.Size = new System.Drawing.Size(656, 492);
            this.tabPageBundledFw.TabIndex = 6;
            this.tabPageBundledFw.Text = "tabPageBundledFw";
            this.tabPageBundledFw.UseVisualStyleBackColor = true;
            // 
            // labelBundledFwWarning
            // 
            this.labelBundledFwWarning.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwWarning.ForeColor = System.Drawing.Color.Red;
            this.labelBundledFwWarning.Location = new System.Drawing.Point(67, 340);
            this.labelBundledFwWarning.Name = "labelBundledFwWarning";
            this.labelBundledFwWarning.Size = new System.Drawing.Size(549, 60);
            this.labelBundledFwWarning.TabIndex = 19;
            this.labelBundledFwWarning.Text = "WELCOME_WARNING";
            // 
            // labelBundledFwTag
            // 
            this.labelBundledFwTag.AutoSize = true;
            this.labelBundledFwTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwTag.Location = new System.Drawing.Point(49, 137);
            this.labelBundledFwTag.Name = "labelBundledFwTag";
            this.labelBundledFwTag.Size = new System.Drawing.Size(118, 16);
            this.labelBundledFwTag.TabIndex = 17;
            this.labelBundledFwTag.Text = "WELCOME_TAG";
            // 
            // labelBundledFwStep
            // 
            this.labelBundledFwStep.AllowDrop = true;
            this.labelBundledFwStep.AutoEllipsis = true;
            this.labelBundledFwStep.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwStep.Location = new System.Drawing.Point(67, 171);
            this.labelBundledFwStep.Name = "labelBundledFwStep";
            this.labelBundledFwStep.Size = new System.Drawing.Size(527, 154);
            this.labelBundledFwStep.TabIndex = 16;
            this.labelBundledFwStep.Text = "WELCOME_MSG;SELECTED_FW_STEP_L1;SELECTED_FW_STEP_L2;SELECTED_FW_STEP_L3;SELECTED" +
    "_FW_STEP_L4";
            // 
            // labelBundledFwStatus
            // 
            this.labelBundledFwStatus.AutoSize = true;
            this.labelBundledFwStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelBundledFwStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelBundledFwStatus.Location = new System.Drawing.Point(25, 405);
            this.labelBundledFwStatus.Name = "labelBundledFwStatus";
            this.labelBundledFwStatus.Size = new System.Drawing.Size(176, 16);
            this.labelBundledFwStatus.TabIndex = 15;
            this.labelBundledFwStatus.Text = "XXX_STATUS_NO_PHONE";
            // 
            // labelBundledFwTitle
            // 
            this.labelBundledFwTitle.AutoSize = true;
            this.labelBundledFwTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelBundledFwTitle.Location = new System.Drawing.Point(19, 17);
            this.labelBundledFwTitle.Name = "labelBundledFwTitle";
            this.labelBundledFwTitle.Size = new System.Drawing.Size(92, 32);
            this.labelBundledFwTitle.TabIndex = 14;
            this.labelBundledFwTitle.Text = "TITLE";
            // 
            // btnNext
            // 
            this.btnNext.AccessibleDescription = "";
            this.btnNext.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnNext.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnNext.Location = new System.Drawing.Point(410, 447);
            this.btnNext.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(108, 28);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "BTN_NEXT";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnCancel.Location = new System.Drawing.Point(524, 447);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(108, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "BTN_CANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnBack.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnBack.Location = new System.Drawing.Point(296, 447);
            this.btnBack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(108, 28);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "BTN_BACK";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // timerFetchMsg
            // 
            this.timerFetchMsg.Tick += new System.EventHandler(this.timerFetchMsg_Tick);
            // 
            // timerCountRunTime
            // 
            this.timerCountRunTime.Interval = 1000;
            this.timerCountRunTime.Tick += new System.EventHandler(this.timerCountRunTime_Tick);
            // 
            // timerAutoRun
            // 
            this.timerAutoRun.Interval = 5000;
            this.timerAutoRun.Tick += new System.EventHandler(this.timerAutoRun_Tick);
            // 
            // tabPageWarning
            // 
            this.tabPageWarning.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackMain;
            this.tabPageWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabPageWarning.Controls.Add(this.labelWarningStep);
            this.tabPageWarning.Controls.Add(this.labelWarningTitle);
            this.tabPageWarning.Controls.Add(this.labelWarningTag);
            this.tabPageWarning.Location = new System.Drawing.Point(4, 25);
            this.tabPageWarning.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageWarning.Name = "tabPageWarning";
            this.tabPageWarning.Size = new System.Drawing.Size(656, 492);
            this.tabPageWarning.TabIndex = 7;
            this.tabPageWarning.Text = "tabPageFail";
            this.tabPageWarning.UseVisualStyleBackColor = true;
            // 
            // labelWarningStep
            // 
            this.labelWarningStep.AutoEllipsis = true;
            this.labelWarningStep.Font = new System.Drawing.Font("Verdana", 9F);
            this.labelWarningStep.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelWarningStep.Location = new System.Drawing.Point(53, 178);
            this.labelWarningStep.Name = "labelWarningStep";
            this.labelWarningStep.Size = new System.Drawing.Size(543, 234);
            this.labelWarningStep.TabIndex = 16;
            this.labelWarningStep.Text = "WARNING_STEP";
            // 
            // labelWarningTitle
            // 
            this.labelWarningTitle.AutoSize = true;
            this.labelWarningTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarningTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelWarningTitle.Location = new System.Drawing.Point(19, 17);
            this.labelWarningTitle.Name = "labelWarningTitle";
            this.labelWarningTitle.Size = new System.Drawing.Size(92, 32);
            this.labelWarningTitle.TabIndex = 15;
            this.labelWarningTitle.Text = "TITLE";
            // 
            // labelWarningTag
            // 
            this.labelWarningTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarningTag.ForeColor = System.Drawing.Color.Red;
            this.labelWarningTag.Location = new System.Drawing.Point(47, 128);
            this.labelWarningTag.Name = "labelWarningTag";
            this.labelWarningTag.Size = new System.Drawing.Size(549, 48);
            this.labelWarningTag.TabIndex = 13;
            this.labelWarningTag.Text = "WARNING_TAG";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 492);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.tabPageCtrl);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Form1";
            this.Text = "TITLE";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.tabPageCtrl.ResumeLayout(false);
            this.tabPageWelcome.ResumeLayout(false);
            this.tabPageWelcome.PerformLayout();
            this.tabPageSelectedFw.ResumeLayout(false);
            this.tabPageSelectedFw.PerformLayout();
            this.tabPageProgress.ResumeLayout(false);
            this.tabPageProgress.PerformLayout();
            this.tabPageFinish.ResumeLayout(false);
            this.tabPageFinish.PerformLayout();
            this.tabPageBundledFw.ResumeLayout(false);
            this.tabPageBundledFw.PerformLayout();
            this.tabPageWarning.ResumeLayout(false);
            this.tabPageWarning.PerformLayout();
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Order matters here. toolParam and locale must exist before the texts are localized, and
        /// layout is recalculated after localization changes label widths. JudgePage must set
        /// fwPage and pageFlow before the detection thread starts, because its callback reads both
        /// through DisplayButtons. Any exception only shows a message box, leaving the form partly
        /// built.
        /// </summary>
        public Form1()
        {
            try
            {
                this.toolParam = ToolParam.CreateToolParam(Application.ExecutablePath);
                this.locale = Locale.CreateLocale(Application.ExecutablePath);

                InitializeComponent();
                
                // Localizes this.Text as well, so the title captured below is already translated.
                ReloadDefaultTexts();
 
                // Replaces the designer background on every tab with the image from the tool
                // parameters.
                ReloadBackground(this.toolParam.BackgroundImage);

                ReConfigControlAttributes();

                // labelSelectedFwOption is AutoSize, so its localized text sets the right edge
                // that the combo box is aligned to.
                ReCalculateLayout();

                this.runTime = 0;
                this.title = this.Text;
                
                // Runs synchronously; each regsvr32 call blocks the constructor until it exits.
                RegisterComponents();

                // OnDeviceModeChanged is handed to the detector as its mode-change callback.
                this.detector = new MyDevice(this.toolParam, new MyDevice.OnDeviceModeChangedDelegate(OnDeviceModeChanged));
                
                JudgePage();

                // Background and BelowNormal priority keep the polling thread from holding the
                // process open or competing with the UI.
                this.detectThread = new System.Threading.Thread(new System.Threading.ThreadStart(detector.DoDetectDevice));
                if (this.detectThread != null)
                {
                    this.detectThread.IsBackground = true;
                    this.detectThread.Priority = System.Threading.ThreadPriority.BelowNormal;
                    this.detectThread.Start();
                }

                autoRun = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Selecting the first page changes the index from 3, which raises SelectedIndexChanged and
        /// so gives the first DisplayButtons and DisplayDetectStatus. With a bundled image the
        /// product is resolved at once, with no text box to fill.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            DisableOptions();
            this.tabPageCtrl.SelectTab(this.pageFlow.FirstPage);
            
            if (this.toolParam.BundledImageExist)
            {
                JudgeProduct(this.toolParam.BundledImage, null);
            }

            // Reads the DisableWizard key from the section named by GetPlatform in config.ini in
            // the tool folder. Only the exact string "1" disables the wizard.
            string disableWizard = Common.ReadIniString(this.GetPlatform(), "DisableWizard", Path.Combine(this.toolParam.ToolFolder, "config.ini"));
            if (!string.IsNullOrEmpty(disableWizard) && string.Compare(disableWizard,"1") == 0)
            {
                this.detector.DisableWizard();
            }

            // Done after all pages have content, so that each label placed directly on a tab shows
            // the background image through it.
            SetBackColorOfAllLabels(Color.Transparent);

            HookKeyboard.EnableHookKeysToChangeTabPages(new Control[] { this.textBoxSelectedFw });
            // In auto-test mode timerAutoRun checks the autoRun flag every 5000 ms.
            if (this.toolParam.AutoTest)
            {
                this.timerAutoRun.Enabled = true;                    
            }
            Common.LogMessage(string.Format("{0} is initailized success.", Assembly.GetExecutingAssembly().GetName().Name));
            Common.LogMessage("");
        }

        /// <summary>
        /// A bundled image skips the welcome and file-selection pages: the flow is bundled,
        /// progress, finish, versus welcome, selected, progress, finish. tabPageWarning is in
        /// neither flow and is reached only through MyErrorHandle.
        /// </summary>
        private void JudgePage()
        {
            if (this.toolParam.BundledImageExist)
            {
                this.fwPage = new FwPageBundled(this.tabPageBundledFw, this.toolParam, this.toolParam.BundledImage);
                this.pageFlow = new PageFlow(new TabPage[] { this.tabPageBundledFw, this.tabPageProgress, this.tabPageFinish });
            }
            else
            {
                this.fwPage = new FwPageSelected(this.tabPageSelectedFw, this.toolParam);
                this.pageFlow = new PageFlow(new TabPage[] { this.tabPageWelcome, this.tabPageSelectedFw, this.tabPageProgress, this.tabPageFinish });
            }
        }

        /// <summary>
        /// Each control's current text is treated as a locale key and replaced in place, so this
        /// expects the key texts set by InitializeComponent. In bundled mode ToolUserTitle is left
        /// out of the window title.
        /// </summary>
        private void ReloadDefaultTexts()
        {
            if (this.toolParam.BundledImageExist)
            {
                this.Text = string.Format("{0} {1}", locale.LoadCombinedText(this.Text), this.toolParam.ToolVersion);
            }
            else
            {
                this.Text = string.Format("{0} {1} {2}", locale.LoadCombinedText(this.Text), this.toolParam.ToolUserTitle, this.toolParam.ToolVersion);
            }

            this.btnBack.Text = locale.LoadCombinedText(this.btnBack.Text);
            this.btnNext.Text = locale.LoadCombinedText(this.btnNext.Text);
            this.btnCancel.Text = locale.LoadCombinedText(this.btnCancel.Text);

            this.labelWelcomeTitle.Text = locale.LoadCombinedText(this.labelWelcomeTitle.Text);
            this.labelWelcomeTag.Text = locale.LoadCombinedText(this.labelWelcomeTag.Text);
            this.labelWelcomeMsg.Text = locale.LoadCombinedText(this.labelWelcomeMsg.Text);
   
            this.labelWelcomeWarning.Text = locale.LoadCombinedText(this.labelWelcomeWarning.Text);

            this.labelWelcomeStatus.Text = locale.LoadCombinedText(this.labelWelcomeStatus.Text);

            this.labelSelectedFwTitle.Text = locale.LoadCombinedText(this.labelSelectedFwTitle.Text);
            this.labelSelectedFwMsg.Text = locale.LoadCombinedText(this.labelSelectedFwMsg.Text);
            this.labelSelectedFwStep.Text = locale.LoadCombinedText(this.labelSelectedFwStep.Text);
            this.labelSelectedFwStatus.Text = locale.LoadCombinedText(this.labelSelectedFwStatus.Text);
            this.labelSelectedFwOption.Text = locale.LoadCombinedText(this.labelSelectedFwOption.Text);

            this.labelBundledFwTitle.Text = locale.LoadCombinedText(this.labelBundledFwTitle.Text);
            this.labelBundledFwTag.Text = locale.LoadCombinedText(this.labelBundledFwTag.Text);
            this.labelBundledFwStep.Text = locale.LoadCombinedText(this.labelBundledFwStep.Text);
            this.labelBundledFwWarning.Text = locale.LoadCombinedText(this.labelBundledFwWarning.Text);
            this.labelBundledFwStatus.Text = locale.LoadCombinedText(this.labelBundledFwStatus.Text);

            this.labelProgressTitle.Text = locale.LoadCombinedText(this.labelProgressTitle.Text);
            this.labelProgressMsg.Text = locale.LoadCombinedText(this.labelProgressMsg.Text);
            this.labelProgressWarning.Text = locale.LoadCombinedText(this.labelProgressWarning.Text);

            this.labelWarningTitle.Text = locale.LoadCombinedText(this.labelWarningTitle.Text);
            this.labelWarningTag.Text = locale.LoadCombinedText(this.labelWarningTag.Text);
            this.labelWarningStep.Text = locale.LoadCombinedText(this.labelWarningStep.Text);

            this.labelFinishTitle.Text = locale.LoadCombinedText(this.labelFinishTitle.Text);
            this.labelFinishTag.Text = locale.LoadCombinedText(this.labelFinishTag.Text);
            this.labelFinishErrorCode.Text = locale.LoadCombinedText(this.labelFinishErrorCode.Text);
        }

        private void ReConfigControlAttributes()
        {
            // The step instructions on the selected-image page are shown only when the tool
            // parameters enable them.
            this.labelSelectedFwStep.Visible = this.toolParam.EnableLabelStep;
        }

        private void ReCalculateLayout()
        {
            ReCalculateLayout(this.labelSelectedFwOption, this.comboBoxSelectedFwOption, true);
        }

        /// <summary>
        /// Moves right so that its left edge sits left.Margin.Right pixels after left's right edge.
        /// With fixedRightBound the width changes by the same amount, so the right edge stays put.
        /// Example: left.Right 190, margin 3 and right.Left 133 give offset 133-190-3 = -60. Right
        /// then moves to 193 and its width shrinks by 60, keeping the right edge at 576.
        /// </summary>
        private void ReCalculateLayout(Control left, Control right, bool fixedRightBound)
        {
            int offset = right.Left - left.Right - left.Margin.Right;

            right.Left -= offset;
            if (fixedRightBound)
            {
                right.Width += offset;
            }
        }

        /// <summary>
        /// Buttons are disabled first; DisplayButtons re-enables them from SelectedIndexChanged
        /// once the previous page is selected.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks Back button.");

            try
            {
                DisableButtons();

                tabPageCtrl.SelectTab(pageFlow.PrevPageOf(tabPageCtrl.SelectedTab));
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }

            Common.LogMessage("");
        }

        /// <summary>
        /// Three branches. On the image page or the warning page, Next starts the update. On the
        /// finish page it returns to the image page for another run. Elsewhere it advances along
        /// pageFlow.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // The logged name matches DisplayButtons, which labels the button Continue on the
            // finish page unless OneClickFlow is set.
            Common.LogMessage(string.Format("User clicks {0} button.", (tabPageCtrl.SelectedTab == tabPageFinish && !this.toolParam.OneClickFlow) ? "Continue" : "Next"));
            Common.LogMessage("");

            try
            {
                DisableButtons();

                if (tabPageCtrl.SelectedTab == fwPage.MainPage || tabPageCtrl.SelectedTab == this.tabPageWarning)
                {
                    StartUpdate();
                }
                else if (tabPageCtrl.SelectedTab == tabPageFinish)
                {
                    tabPageCtrl.SelectTab(this.fwPage.MainPage);
                }
                else
                {
                    tabPageCtrl.SelectTab(pageFlow.NextPageOf(tabPageCtrl.SelectedTab));
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// On the finish page this button is labelled Finish. Application.Exit raises FormClosing,
        /// which stops detection and the timers.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks Cancel button.");

            try
            {
                Application.Exit();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }

            Common.LogMessage("");
        }

        /// <summary>
        /// Passes the typed path to fwPage.SelectProduct. The text box is given so JudgeProduct can
        /// write back the resolved path, or clear it when no product results.
        /// </summary>
        private void btnSelectedFw_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks ... button.");

            try
            {
                this.JudgeProduct(this.textBoxSelectedFw.Text, this.textBoxSelectedFw);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }

            Common.LogMessage("");
        }

        /// <summary>
        /// Only logs the choice; StartUpdate reads the combo again when the update begins.
        /// </summary>
        private void comboBoxOption_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Common.LogMessage(string.Format("User selected option is {0}.", GetOptionValue(this.comboBoxSelectedFwOption.SelectedItem as string).ToString()));
            Common.LogMessage("");
        }

        /// <summary>
        /// Called before every navigation or update start, so a second click cannot act while the
        /// page changes.
        /// </summary>
        private void DisableButtons()
        {
            this.btnBack.Enabled = false;
            this.btnNext.Enabled = false;
            this.btnCancel.Enabled = false;
        }

        /// <summary>
        /// Recomputes all three buttons from the current page and state. It runs on each page
        /// change, each detector mode change, after a product is chosen, and after an erase
        /// confirmation is declined.
        /// </summary>
        private void DisplayButtons()
        {
            // Back is never shown in bundled mode, whose flow has no earlier page to return to.
            this.btnBack.Visible = !this.toolParam.BundledImageExist;
            this.btnBack.Enabled = !(tabPageCtrl.SelectedTab == pageFlow.FirstPage || tabPageCtrl.SelectedTab == this.tabPageProgress || tabPageCtrl.SelectedTab == this.tabPageWarning || tabPageCtrl.SelectedTab == this.tabPageFinish);

            this.btnNext.Text = locale.LoadText("BTN_NEXT");
            if (tabPageCtrl.SelectedTab == this.tabPageFinish && !this.toolParam.OneClickFlow)
            {
                this.btnNext.Text = locale.LoadText("BTN_CONTINUE");
            }

            // Next starts enabled and is narrowed per page. On progress it is always off. On
            // finish it is on only without OneClickFlow. On warning it needs a product and the
            // device in download mode. On the image page it needs a product and either a detected
            // device or ForceDownload. Example: a product with no device and ForceDownload false
            // leaves Next disabled.
            bool condition = !(tabPageCtrl.SelectedTab == this.tabPageProgress);
            if (condition && tabPageCtrl.SelectedTab == this.tabPageFinish)
            {
                condition = !this.toolParam.OneClickFlow;
            }
            if (condition && tabPageCtrl.SelectedTab == this.tabPageWarning)
            {
                condition = (this.product != null && this.detector.DownloadMode);
            }
            if (condition && tabPageCtrl.SelectedTab == fwPage.MainPage)
            {
                condition = (this.product != null && (this.detector.DeviceExist || this.product.ForceDownload));
            }
            this.btnNext.Enabled = condition;

            this.btnCancel.Text = tabPageCtrl.SelectedTab == this.tabPageFinish ? locale.LoadText("BTN_FINISH") : locale.LoadText("BTN_CANCEL");
            this.btnCancel.Enabled = !(tabPageCtrl.SelectedTab == this.tabPageProgress);
        }

        /// <summary>
        /// Acts only while the image page is shown. Both status labels get the same key, since a
        /// flow shows only one of their pages.
        /// </summary>
        private void DisplayDetectStatus()
        {
            if (tabPageCtrl.SelectedTab == fwPage.MainPage)
            {
                string statusKey;
                if (this.product != null && this.product.ForceDownload)
                {
                    statusKey = "XXX_STATUS_NEXT";
                }
                else
                {
                    // With a product and a device the status is NEXT. A device without a product
                    // gives HAS_PHONE, and no device gives NO_PHONE.
                    statusKey = (this.product != null && this.detector.DeviceExist) ? "XXX_STATUS_NEXT" : (this.detector.DeviceExist ? "XXX_STATUS_HAS_PHONE" : "XXX_STATUS_NO_PHONE");
                }
                this.labelBundledFwStatus.Text = locale.LoadText(statusKey);
                this.labelSelectedFwStatus.Text = locale.LoadText(statusKey);
            }
        }

        private void tabPageCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Returning to the image page replaces the seconds counter left in the title by
                // timerCountRunTime.
                if (tabPageCtrl.SelectedTab == fwPage.MainPage)
                {
                    this.Text = this.title;
                }
                // Device detection runs only while the image or warning page is shown.
                detector.EnableDetectDevice((tabPageCtrl.SelectedTab == fwPage.MainPage)||(tabPageCtrl.SelectedTab == this.tabPageWarning));
                
                DisplayButtons();

                DisplayDetectStatus();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Resets the finish labels and the progress bar, confirms an erase-flash choice, pushes
        /// the options to the product, then starts. A nonzero start result goes straight to
        /// MyErrorHandle. On success both timers start and detection stops while the progress page
        /// polls.
        /// </summary>
        private void StartUpdate()
        {
            ClearErrorMessage();
            ClearProgressMessage();
            long res;
            ProductOptions option = GetOptionValue(this.comboBoxSelectedFwOption.SelectedItem as string);
            // Declining the erase dialog leaves the user on the current page with the buttons
            // recalculated.
            if (option == ProductOptions.ERASE_FLASH && !ConfirmOptionErase())
            {
                DisplayButtons();
                return;
            }
            SetOptions(GetOptionValue(this.comboBoxSelectedFwOption.SelectedItem as string));

            MyDevice.DumpDeviceInformation();

            if (this.product != null)
            {
                // The image path comes from fwPage, not from the text box, so an edited but
                // unconfirmed path is not used.
                res = this.product.StartUpdate(fwPage.ImagePath);
                if (res != RESULT_OK)
                {
                    // The empty model means a start failure never leads to the warning page.
                    MyErrorHandle(res, this.locale.LoadText(product.LastErrMsg), "");                    
                }
                else
                {
                    this.runTime = 0;
                    this.timerCountRunTime.Enabled = true;
                    this.timerFetchMsg.Enabled = true;
                    this.detector.EnableDetectDevice(false);

                    this.tabPageCtrl.SelectTab(this.tabPageProgress);
                }
            }
        }

        /// <summary>
        /// Combines the tool's standing option flags with the combo choice, skipping a duplicate.
        /// Example: DoEraseUserData set with ERASE_USER_DATA chosen gives just [ERASE_USER_DATA].
        /// When the combo is hidden the choice is NONE, and NONE is appended.
        /// </summary>
        private void SetOptions(ProductOptions initOptions)
        {
            if(this.product != null)
            {
                List<ProductOptions> opts = new List<ProductOptions>();
                if(this.toolParam.Option.DoEraseUserData) 
                {
                    opts.Add(ProductOptions.ERASE_USER_DATA);
                }
                if(this.toolParam.Option.DoSkipPidData)
                {
                    opts.Add(ProductOptions.SKIP_PID_DATA);
                }
                if(!opts.Contains(initOptions))
                {
                    opts.Add(initOptions);
                }
                this.product.SetOption(opts);
            }
        }

        /// <summary>
        /// Once AgreeErase is true on the shared FormWarningErase.Form instance, the dialog is
        /// skipped; otherwise only an OK result counts as consent.
        /// </summary>
        private bool ConfirmOptionErase()
        {
            return FormWarningErase.Form.AgreeErase ? true : (FormWarningErase.Form.ShowDialog(this) == DialogResult.OK);
        }

        /// <summary>
        /// Polls progress at the default Timer interval, since none is set. When finished, both
        /// timers stop before StopUpdate. The result, the message and the upper-cased PID model of
        /// the image then go to MyErrorHandle. Exceptions are ignored, and the timer keeps ticking
        /// unless it was already disabled in the same tick.
        /// </summary>
        private void timerFetchMsg_Tick(object sender, EventArgs e)
        {
            try
            {
                bool finished;
                long result;
                int percentage;
                string message, hint;

                if (this.product != null && this.product.FetchProgress(out finished, out result, out message, out percentage, out hint))
                {
                    this.progressBarUpdate.Position = percentage;
                    this.progressBarUpdate.Text = hint;
                    if (finished)
                    {
                        timerFetchMsg.Enabled = false;
                        timerCountRunTime.Enabled = false;

                        this.product.StopUpdate();
                        MyErrorHandle(result, message, this.product.LoadPidModel(this.fwPage.ImagePath).ToUpper());
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Callback from the detector. In auto-test mode, once Next is enabled it stops detection
        /// and sleeps AutoTestInterval on the calling thread. It then sets autoRun so
        /// timerAutoRun_Tick clicks Next.
        /// </summary>
        private void OnDeviceModeChanged()
        {
            Common.LogMessage(string.Format("Device mode is changed to '{0}'", this.detector.DetectedMode.ToString()));

            try
            {
                DisplayButtons();

                DisplayDetectStatus();

                if (this.toolParam.AutoTest && this.btnNext.Enabled)
                {
                    this.detector.EnableDetectDevice(false);
                    System.Threading.Thread.Sleep(this.toolParam.AutoTestInterval);
                    this.autoRun = true;
                }
            }
            catch
            {
                
            }

            Common.LogMessage("");
        }

        /// <summary>
        /// Stops detection and all three timers and releases the key hook. If UninstallSUT.bat
        /// exists in the tool folder it is started hidden, without waiting, so the script keeps
        /// running as the form closes.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.detector.StopDetectDevice();

                this.timerFetchMsg.Enabled = false;
                this.timerCountRunTime.Enabled = false;
                this.timerAutoRun.Enabled = false;

                HookKeyboard.DisableHookKeys();

                string uninstallScript = Path.Combine(this.toolParam.ToolFolder, "UninstallSUT.bat");
                if (File.Exists(uninstallScript))
                {
                    Process proc = new Process();
                    proc.StartInfo.FileName = uninstallScript;
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.Start();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Ctrl+B turns on the backup option in the tool parameters and rebuilds the option combo.
        /// Returning true consumes the key so it is not processed further.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == (Keys.B | Keys.Control))
            {
                this.toolParam.EnableBackupOption();
                DisplayOptions();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void ClearProgressMessage()
        {
            this.progressBarUpdate.Position = 0;
            this.progressBarUpdate.Text = "";
        }

        /// <summary>
        /// Puts the finish page back in its success state before each run, so a previous error does
        /// not linger.
        /// </summary>
        private void ClearErrorMessage()
        {
            this.labelFinishTag.Text = this.locale.LoadText("FINISH_TAG_SUCCESS");
            this.labelFinishErrorCode.Visible = false;
            this.labelFinishErrorCode.Text = "";
            this.labelFinishErrorMsg.Visible = false;
            this.labelFinishErrorMsg.Text = "";
        }

        /// <summary>
        /// The code is printed as lowercase hex of at least four digits; for example, 255 becomes
        /// 0x00ff. The message label appears only when a message is given.
        /// </summary>
        private void SetErrorMessage(long code, string message)
        {
            this.labelFinishTag.Text = this.locale.LoadText("FINISH_TAG_FAIL");
            this.labelFinishErrorCode.Visible = code != RESULT_HIDDEN_CODE;
            this.labelFinishErrorCode.Text = string.Format("{0} 0x{1}", this.locale.LoadText("FINISH_ERROR_CODE"), code.ToString("x4"));
            this.labelFinishErrorMsg.Visible = !string.IsNullOrEmpty(message);
            this.labelFinishErrorMsg.ForeColor = Color.Red;
            this.labelFinishErrorMsg.Text = !string.IsNullOrEmpty(message) ? string.Format("{0} {1}", this.locale.LoadText("FINISH_ERROR_MSG"), message) : "";
        }

        /// <summary>
        /// Reuses the error-message label in black for an informational message; the code label
        /// stays hidden.
        /// </summary>
        private void SetSuccessMessage(string message)
        {
            this.labelFinishTag.Text = this.locale.LoadText("FINISH_TAG_SUCCESS");
            this.labelFinishErrorCode.Visible = false;
            this.labelFinishErrorMsg.Visible = !string.IsNullOrEmpty(message);
            this.labelFinishErrorMsg.ForeColor = Color.Black;
            this.labelFinishErrorMsg.Text = !string.IsNullOrEmpty(message) ? string.Format("{0} {1}", this.locale.LoadText("FINISH_SUCCESS_MSG"), message) : "";
        }

        /// <summary>
        /// Builds four semicolon-joined locale keys, with the third supplied by the device model,
        /// and loads them as one combined text.
        /// </summary>
        private void SetWarningMessage(string step3)
        {
            string key = string.Format("{0};{1};{2};{3}", "WARNING_STP1", "WARNING_STP2", step3, "WARNING_STP4");
            this.labelWarningStep.Text = this.locale.LoadCombinedTextWithCatalogue(key);
        }

        /// <summary>
        /// Each listed DLL found in the executable's folder is registered silently (/s), one at a
        /// time. A nonzero exit code is logged in hex and registration continues; missing DLLs are
        /// skipped.
        /// </summary>
        private void RegisterComponents()
        {
            string folder = Path.GetDirectoryName(Application.ExecutablePath);
            string[] registerList = { "CommandSvr.dll", "DatabaseCmp.dll", "DebugViewSvr.dll", "ErrMapSvr.dll", "LogFileSvr.dll", "QpdCmp.dll", "TappCmdSvr.dll", "RomUpdateSvr.dll", "NvCmp2.dll" };
            foreach (string dll in registerList)
            {
                if (File.Exists(Path.Combine(folder, dll)))
                {
                    Process proc = new Process();
                    proc.StartInfo.FileName = "regsvr32.exe";
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.Arguments = string.Format("/s \"{0}\"", Path.Combine(folder, dll));
                    proc.Start();
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                    {
                        Common.LogError(string.Format("Registration {0} fails, Error: 0x{1}", dll, proc.ExitCode.ToString("x4")));
                    }
                    proc.Close();
                }
            }
        }

        /// <summary>
        /// Routes a result to the next page. In auto-test mode the result is only recorded in
        /// config.ini, and the image page is shown again for the next run. Otherwise recognised
        /// codes show a localized message, and anything else shows the raw code or the warning
        /// page.
        /// </summary>
        private void MyErrorHandle(long result, string message, string model)
        {
            string count;

            if (this.toolParam.AutoTest)
            {
                if (this.product != null)
                {
                    // Zero-padded run count, so run 7 writes Count=0007 and a key 0007 holding the
                    // result.
                    count = string.Format("{0:0000}", this.product.GetRunCount());
                    Common.WriteIniString("AutoTest",  "Count", count, Path.Combine(this.toolParam.ToolFolder, "config.ini"));
                    Common.WriteIniString("AutoTest",  count, result.ToString(), Path.Combine(this.toolParam.ToolFolder, "config.ini"));
                }

                tabPageCtrl.SelectTab(this.toolParam.BundledImageExist ? this.tabPageBundledFw : this.tabPageSelectedFw);
                return;
            }

            switch (result)
            {
                // Only RD users see the success message text; others see only the success tag set
                // by ClearErrorMessage.
                case RESULT_OK:
                    if (this.toolParam.ToolUser == ToolParam.User.RD)
                    {
                        SetSuccessMessage(message);
                    }
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case RESULT_USER_CANCEL:
                    // Each listed code shows its own localized message with the code label hidden.
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_CANCEL_ACTION"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50103L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_TOOL_FUNC_NOT_SUPPORT"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50705L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_BATT_LEVEL_LOW"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50706L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_INVALID_IMAGE"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50710L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_OBSOLETE_IMAGE"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50712L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_NOT_ALLOW_DOWNGRADE"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50711L:
                case 50718L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_ERROR_SIG_IMAGE"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50717L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_INVALID_IMAGE_PATH"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50719L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_ACCESS_IMAGE_PATH"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                case 50109L:
                case 51003L:
                    SetErrorMessage(RESULT_HIDDEN_CODE, this.locale.LoadText("USERMSG_INSUFFICIENCY_IMAGE"));
                    tabPageCtrl.SelectTab(this.tabPageFinish);
                    break;
                default:

                    // The warning page is used only when a model is known, Model.NeedWarningPage
                    // accepts it and OneClickFlow is set. Callers passing an empty model always
                    // reach the finish page.
                    bool needPage = false;
                    if (!string.IsNullOrEmpty(model))
                    {
                        if (Model.NeedWarningPage(model))
                        {
                            needPage = this.toolParam.OneClickFlow;
                        }
                    }
                    if (needPage)
                    {
                        SetWarningMessage(Model.CreateModel(model, this.locale).WarningTextStp3);
                        tabPageCtrl.SelectTab(this.tabPageWarning);
                    }
                    else
                    {
                        SetErrorMessage(result, message);
                        tabPageCtrl.SelectTab(this.tabPageFinish);
                    }
                    break;
            }

        }

        /// <summary>
        /// Maps the OS version to a config.ini section name; any other version returns an empty
        /// string.
        /// </summary>
        private string GetPlatform()
        {
            Version ver = Environment.OSVersion.Version;
            if (ver.Major == 5 && ver.Minor == 1)
            {
                return "XP"; // "Windows XP";
            }
            else if (ver.Major == 6 && ver.Minor == 0)
            {
                return "Vista"; // "Windows Vista";
            }
            else if (ver.Major == 6 && ver.Minor == 1)
            {
                return "Win7"; // "Windows 7";
            }
            return "";
        }

        /// <summary>
        /// SelectProduct may replace this.product through ref. A user cancel returns without
        /// touching anything. A product refreshes the options, buttons and status. No product
        /// clears the text box and sends res to MyErrorHandle with an empty model, so it ends on
        /// the finish page, or on the image page in auto-test mode.
        /// </summary>
        private void JudgeProduct(string imagePath, TextBox textBox)
        {
            long res = this.fwPage.SelectProduct(imagePath, ref this.product);
            if (res != RESULT_USER_CANCEL)
            {
                if (this.product != null)
                {
                    if (textBox != null)
                    {
                        textBox.Text = this.fwPage.ImagePath;
                    }
                    DisplayOptions();
                    DisplayButtons();
                    DisplayDetectStatus();
                }
                else
                {
                    if (textBox != null)
                    {
                        textBox.Text = string.Empty;
                    }
                    MyErrorHandle(res, "", "");
                }
            }
        }

        private void DisableOptions()
        {
            this.labelSelectedFwOption.Visible = false;
            this.comboBoxSelectedFwOption.Visible = false;
        }

        /// <summary>
        /// Rebuilds the combo for the current product and image. When the combo was already
        /// showing, the previous choice is re-selected; the items are strings, so the match is by
        /// value.
        /// </summary>
        private void DisplayOptions()
        {
            object old = this.comboBoxSelectedFwOption.Visible ? this.comboBoxSelectedFwOption.SelectedItem : null;
            List<string> options = this.GetOptionList(this.fwPage.ImagePath);
            if (options.Count > 0)
            {
                this.comboBoxSelectedFwOption.Items.Clear();
                this.comboBoxSelectedFwOption.Items.AddRange(options.ToArray());
                this.comboBoxSelectedFwOption.SelectedIndex = 0;
                this.labelSelectedFwOption.Visible = true;
                this.comboBoxSelectedFwOption.Visible = true;
            }
            else
            {
                this.comboBoxSelectedFwOption.Items.Clear();
                this.labelSelectedFwOption.Visible = false;
                this.comboBoxSelectedFwOption.Visible = false;
            }

            if (this.comboBoxSelectedFwOption.Visible && old != null)
            {
                this.comboBoxSelectedFwOption.SelectedItem = old;
            }

            // With the combo hidden, SelectedItem is null and NONE is logged.
            Common.LogMessage(string.Format("New option is {0}.", GetOptionValue(this.comboBoxSelectedFwOption.SelectedItem as string).ToString()));
        }

        /// <summary>
        /// Tests four localized option texts against product.HasOption, reverse-mapping each text
        /// to its value through GetOptionValue. If any pass, the OPTION_0 text goes first, and
        /// since it maps to NONE it is the default. Example: only option 2 supported gives
        /// [OPTION_0, OPTION_2], with NONE preselected.
        /// </summary>
        private List<string> GetOptionList(string imagePath)
        {
            List<string> results = new List<string>();
            if (this.product != null)
            {
                string optionText = locale.LoadCombinedText("SELECTED_FW_OPTION_1");
                if (this.product.HasOption(imagePath, GetOptionValue(optionText)))
                {
                    results.Add(optionText);
                }

                optionText = locale.LoadCombinedText("SELECTED_FW_OPTION_2");
                if (this.product.HasOption(imagePath, GetOptionValue(optionText)))
                {
                    results.Add(optionText);
                }

                optionText = locale.LoadCombinedText("SELECTED_FW_OPTION_3");
                if (this.product.HasOption(imagePath, GetOptionValue(optionText)))
                {
                    results.Add(optionText);
                }

                optionText = locale.LoadCombinedText("SELECTED_FW_OPTION_4");
                if (this.product.HasOption(imagePath, GetOptionValue(optionText)))
                {
                    results.Add(optionText);
                }

                optionText = locale.LoadCombinedText("SELECTED_FW_OPTION_0");
                if (results.Count > 0)
                {
                    results.Insert(0, optionText);
                }
            }
            return results;
        }

        /// <summary>
        /// Matches by localized text, so two options whose translations are equal would map to the
        /// first one. Null or unmatched text gives NONE.
        /// </summary>
        private ProductOptions GetOptionValue(string text)
        {
            if (text != null)
            {
                if (text.Equals(locale.LoadCombinedText("SELECTED_FW_OPTION_1")))
                {
                    return ProductOptions.BACKUP_SETTINGS;
                }
                else if (text.Equals(locale.LoadCombinedText("SELECTED_FW_OPTION_2")))
                {
                    return ProductOptions.ERASE_FLASH;
                }
                else if (text.Equals(locale.LoadCombinedText("SELECTED_FW_OPTION_3")))
                {
                    return ProductOptions.ERASE_USER_DATA;
                }
                else if (text.Equals(locale.LoadCombinedText("SELECTED_FW_OPTION_4")))
                {
                    return ProductOptions.DEBUG_FATAL_ERROR;
                }
            }
            return ProductOptions.NONE;
        }

        private void timerCountRunTime_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.toolParam.UpdateCounter)
                {
                    // The counter advances only while UpdateCounter is set; the title then reads,
                    // for example, "title ... 12" followed by the localized seconds text.
                    this.Text = string.Format("{0} ... {1} {2}", this.title, ++this.runTime, locale.LoadText("PROGRESS_SECOND"));
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        private void timerAutoRun_Tick(object sender, EventArgs e)
        {
            // Acts only when OnDeviceModeChanged has set autoRun and Next is still enabled, then
            // clears the flag so one mode change yields one click.
            if (this.autoRun && this.btnNext.Enabled)
            {
                this.autoRun = false;
                this.btnNext.PerformClick();
            }
        }

        private void ReloadBackground(System.Drawing.Image image)
        {
            foreach (TabPage tab in tabPageCtrl.TabPages)
            {
                tab.BackgroundImage = image;
            }
        }

        /// <summary>
        /// Only labels placed directly on a tab are changed; labels nested inside other containers
        /// keep their colour.
        /// </summary>
        private void SetBackColorOfAllLabels(Color color)
        {
            foreach (TabPage tab in tabPageCtrl.TabPages)
            {
                foreach (Control control in tab.Controls)
                {
                    Label label = control as Label;
                    if (label != null)
                    {
                        label.BackColor = color;
                    }
                }
            }
        }


        /// <summary>
        /// Reports the bitness of the running process, not of the OS: a 32-bit process on 64-bit
        /// Windows gets x86.
        /// </summary>
        private string GetPlatformID()
        {
            int bits = System.IntPtr.Size;
            if(bits == 8) // 8 => 64
            {
                return "x64";
            }
            else if(bits == 4) // 4 => 32
            {
                return "x86";
            }
            return "";
        }
        
        #region Component Declaration
        
        /// <summary>
        /// Owns the three timers, so disposing it in Dispose stops them too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Its SelectedTab is the wizard's only record of the current page.
        /// </summary>
        private System.Windows.Forms.TabControl tabPageCtrl;
        private System.Windows.Forms.TabPage tabPageWelcome;
        private System.Windows.Forms.TabPage tabPageSelectedFw;
        private System.Windows.Forms.TabPage tabPageProgress;
        private System.Windows.Forms.TabPage tabPageFinish;
        private System.Windows.Forms.Label labelWelcomeTag;
        private System.Windows.Forms.Label labelWelcomeMsg;
        private System.Windows.Forms.Label labelFinishTag;
        private System.Windows.Forms.Label labelFinishErrorCode;
        private System.Windows.Forms.Label labelSelectedFwStep;
        private System.Windows.Forms.Label labelSelectedFwStatus;
        private System.Windows.Forms.Label labelSelectedFwMsg;
        private System.Windows.Forms.Label labelWelcomeStatus;
        private System.Windows.Forms.Timer timerFetchMsg;
        private System.Windows.Forms.Label labelProgressWarning;
        private System.Windows.Forms.Label labelWelcomeTitle;
        private System.Windows.Forms.Label labelFinishTitle;
        private System.Windows.Forms.Label labelProgressTitle;
        private System.Windows.Forms.Label labelSelectedFwTitle;
        private System.Windows.Forms.TabPage tabPageBundledFw;
        private System.Windows.Forms.Label labelBundledFwTitle;
        private System.Windows.Forms.Label labelBundledFwStatus;
        private System.Windows.Forms.Label labelBundledFwStep;
        private System.Windows.Forms.Label labelWelcomeWarning;
        private System.Windows.Forms.Label labelFinishErrorMsg;
        private System.Windows.Forms.Label labelBundledFwTag;
        private System.Windows.Forms.Label labelBundledFwWarning;
        private System.Windows.Forms.Label labelProgressMsg;
        private Framework.Controls.XpProgressBar progressBarUpdate;
        private System.Windows.Forms.Timer timerCountRunTime;
        private System.Windows.Forms.Timer timerAutoRun;
        private System.Windows.Forms.Label labelSelectedFwOption;
        private System.Windows.Forms.ComboBox comboBoxSelectedFwOption;
        private System.Windows.Forms.TabPage tabPageWarning;
        private System.Windows.Forms.Label labelWarningStep;
        private System.Windows.Forms.Label labelWarningTitle;
        private System.Windows.Forms.Label labelWarningTag;
        private System.Windows.Forms.TextBox textBoxSelectedFw;
        private System.Windows.Forms.Button btnSelectedFw;
        #endregion
        #region Disposer
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
