/*
 * Runs a Windows Forms wizard that writes a bundled firmware image to a connected phone. The
 * constructor loads settings and localized texts, registers COM libraries with regsvr32, builds
 * the page flow and starts a background thread that watches for the device. Each device-mode
 * change re-reads the phone's information, and DisplayButtons and DisplayDetectStatus then
 * recompute the buttons and the status line from the selected tab, the loaded product, the
 * detector and the parsed phone version. On the firmware page, Next compares phone and image
 * identity with CheckImagePid before starting the update. timerFetchMsg then polls progress until
 * the product reports done, and MyErrorHandle routes the result to the finish or failed page,
 * moving shared labels and the warning icon between pages as it goes.
 */
namespace SoftwareUpdateTool
{
    using MyCommonFunction;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    public class AlririoForm : Form
    {
        /// <summary>
        /// Created from the executable path and read everywhere afterwards (AutoTest, OneClickFlow,
        /// BundledImage, ToolFolder, ToolUser), so it must exist before any other step in the
        /// constructor.
        /// </summary>
        private ToolParam toolParam;
        private Locale locale;
        private FwPage fwPage;
        private PageFlow pageFlow;
        /// <summary>
        /// Runs DoDetectDevice on detectThread and reports each change through OnDeviceModeChanged;
        /// its DeviceExist flag feeds the button and status logic.
        /// </summary>
        private MyDevice detector;
        private Thread detectThread;
        /// <summary>
        /// Stays null when Product.GetProduct fails in JudgeProduct; the form tests it for null
        /// before each use, so a missing product leaves Next disabled rather than failing.
        /// </summary>
        private Product product;
        /// <summary>
        /// Created lazily by ConfirmOptionErase and then kept, so its AgreeErase answer persists
        /// for the life of the form.
        /// </summary>
        private FormWarningErase fWarningErase;
        /// <summary>
        /// Seconds shown in the title while an update runs; StartUpdate resets it to 0 and
        /// timerCountRunTime pre-increments it, so the first tick shows 1.
        /// </summary>
        private int runTime;
        /// <summary>
        /// Captured after ReloadDefaultTexts, so it holds the localized title with the user title
        /// and tool version; it prefixes the running-time text and is restored when the firmware
        /// page is selected.
        /// </summary>
        private string title;
        /// <summary>
        /// Set by OnDeviceModeChanged in AutoTest mode once Next is enabled; timerAutoRun_Tick
        /// consumes it, giving one automatic click per set.
        /// </summary>
        private bool autoRun;
        /// <summary>
        /// phoneInfo is read from the device on each mode change, and imageInfo from the image file
        /// in JudgeProduct; CheckImagePid compares the two field by field.
        /// </summary>
        private PhoneInformation phoneInfo;
        private PhoneInformation imageInfo;
        /// <summary>
        /// Holds "N/A" when ParsePhoneInfo rejects the phone's version and "" when no device or
        /// product is present; DisplayButtons requires it to contain "ALRIRIO" before enabling
        /// Next.
        /// </summary>
        string crntPhoneSWVersion = string.Empty;
        string romSWVersion = string.Empty;
        string skuVersion = string.Empty;

        /// <summary>
        /// Zero result meaning success, for both product calls and the local checks.
        /// </summary>
        const long S_NO_ERROR = 0;

        /// <summary>
        /// Result codes returned by CheckImagePid; JumpToFinishTab_SKU_unmatched and MyErrorHandle
        /// test for the version-code value to pick the downgrade message instead of the
        /// invalid-image one.
        /// </summary>
        const long ALRIRIO_RESULT_INVALID_SKU = 50706;
        const long ALRIRIO_RESULT_INVALID_VERCODE = 50712;

        /// <summary>
        /// Compared with ScsiCmd_Ret in DisplayDetectStatus, which then shows the access-denied
        /// status in red.
        /// </summary>
        const long ERROR_ACCESS_DENIED = 50309;
        /// <summary>
        /// Out value from ReadPhoneInformation; it is put back to -1 whenever no device or product
        /// is present, so an old access-denied status does not persist.
        /// </summary>
        private int ScsiCmd_Ret = -1;

        private enum FwType { FW_TYPE_UNKNOWN, FW_TYPE_MLF, FW_TYPE_NB0 };

        public AlririoForm()
        {
            // Any exception in this sequence is shown in a message box and the remaining steps are
            // skipped, while the form is still created.
            try
            {
                this.toolParam = ToolParam.CreateToolParam(Application.ExecutablePath);
                this.locale = Locale.CreateLocale(Application.ExecutablePath);
                // InitializeComponent must come before ReloadDefaultTexts, which reads the
                // designer texts as locale keys; title is captured only after those texts are
                // replaced.
                InitializeComponent();
                ReloadDefaultTexts();
                this.runTime = 0;
                this.title = this.Text;
                // Runs regsvr32 synchronously for each library, so creating the form waits until
                // every registration finishes.
                RegisterComponents();
                this.detector = new MyDevice(this.toolParam, new MyDevice.OnDeviceModeChangedDelegate(this.OnDeviceModeChanged));
                // fwPage and pageFlow are built before the detection thread starts, because the
                // device-mode callback reads fwPage.ImagePath.
                JudgePage();
                detectThread = new Thread(new ThreadStart(detector.DoDetectDevice));
                if(detectThread != null)
                {
                    // As a background thread, detection does not keep the process alive once the
                    // form closes; below-normal priority keeps polling from competing with the UI.
                    detectThread.IsBackground = true;
                    detectThread.Priority = ThreadPriority.BelowNormal;
                    detectThread.Start();
                }
                fWarningErase = null;
                autoRun = false;

            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void AlririoForm_Load(object sender, EventArgs e)
        {
            // GetProcessesByName includes this process itself, so a count above one means another
            // copy is already running, and this one closes before doing anything else.
            string name = Process.GetCurrentProcess().ProcessName;
            Process[] processesByName = Process.GetProcessesByName(name);
            if(processesByName.Length > 1)
            {
                Close();
                return;
            }
            // The designer leaves SelectedIndex at 3, so when the first flow page differs from
            // that index, this selection raises SelectedIndexChanged and the buttons are
            // recomputed before any product exists.
            this.tabPageCtrl.SelectTab(this.pageFlow.FirstPage);
            // Loads the product for the bundled image; JudgeProduct recomputes buttons and status,
            // so Next can become enabled here once a phone is already present.
            JudgeProduct(toolParam.BundledImage);
            SetBackColorOfAllLabels(Color.Transparent);
            HookKeyboard.EnableHookKeysToChangeTabPages(new Control[0]);
            if(this.toolParam.AutoTest)
            {
                // timerAutoRun then ticks every 5000 ms and clicks Next whenever autoRun has been
                // set.
                this.timerAutoRun.Enabled = true;
            }
            Common.LogMessage(string.Format("{0} is initailized success.", this.toolParam.AlririoUserTitle));
            Common.LogMessage("");
        }

        /// <summary>
        /// The flow order is Welcome, BundledFw, Progress, Finish; the failed page is not in it and
        /// is reached only through MyErrorHandle, so Back and Next from there are handled
        /// specially.
        /// </summary>
        private void JudgePage()
        {
            fwPage = new FwPageBundled(tabPageBundledFw, toolParam, toolParam.BundledImage);
            pageFlow = new PageFlow(new TabPage[] { tabPageWelcome, tabPageBundledFw, tabPageProgress, tabPageFinish });
        }

        /// <summary>
        /// The designer texts are locale keys, some of them ';'-separated lists such as
        /// "WELCOME_TAG;WELCOME_MSG", and LoadCombinedText turns each into display text.
        /// </summary>
        private void ReloadDefaultTexts()
        {
            // Builds "<localized title> - <user title> - <version>"; the same string is later kept
            // in title.
            this.Text = string.Format("{0} - {1} - {2}", this.locale.LoadCombinedText(this.Text), this.toolParam.AlririoUserTitle, this.toolParam.ToolVersion);
            this.btnBack.Text = this.locale.LoadCombinedText(this.btnBack.Text);
            this.btnNext.Text = this.locale.LoadCombinedText(this.btnNext.Text);
            this.btnCancel.Text = this.locale.LoadCombinedText(this.btnCancel.Text);
            this.labelWelcomeTitle.Text = this.locale.LoadCombinedText(this.labelWelcomeTitle.Text);
            this.labelWelcomeTag.Text = this.locale.LoadCombinedText(this.labelWelcomeTag.Text);
            this.labelWelcomeMsg.Text = this.locale.LoadCombinedText(this.labelWelcomeMsg.Text);
            this.labelWelcomeWarning.Text = this.locale.LoadCombinedText(this.labelWelcomeWarning.Text);
            this.labelWelcomeStatus.Text = this.locale.LoadCombinedText(this.labelWelcomeStatus.Text);
            this.labelBundledFwTitle.Text = this.locale.LoadCombinedText(this.labelBundledFwTitle.Text);
            this.labelBundledFwTag.Text = this.locale.LoadCombinedText(this.labelBundledFwTag.Text);
            this.labelBundledFwStep.Text = this.locale.LoadCombinedText(this.labelBundledFwStep.Text);
            this.labelBundledFwWarning.Text = this.locale.LoadCombinedText(this.labelBundledFwWarning.Text);
            this.labelBundledFwStatus.Text = this.locale.LoadCombinedText(this.labelBundledFwStatus.Text);
            this.labelProgressTitle.Text = this.locale.LoadCombinedText(this.labelProgressTitle.Text);
            this.labelProgressMsg.Text = this.locale.LoadCombinedText(this.labelProgressMsg.Text);
            this.labelProgressForceDownloadNotify.Text = this.locale.LoadCombinedText(this.labelProgressForceDownloadNotify.Text);
            this.labelProgressWarning.Text = this.locale.LoadCombinedText(this.labelProgressWarning.Text);
            this.labelFinishTitle.Text = this.locale.LoadCombinedText(this.labelFinishTitle.Text);
            this.labelFinishTag.Text = this.locale.LoadCombinedText(this.labelFinishTag.Text);
            this.labelFinishErrorCode.Text = this.locale.LoadCombinedText(this.labelFinishErrorCode.Text);
            this.labelBundleInfo.Text = this.locale.LoadCombinedText(this.labelBundleInfo.Text);
            this.linkLabelURL.Text = this.locale.LoadCombinedText(this.linkLabelURL.Text);
            // The single link spans the whole localized text and carries that text as LinkData,
            // which linkLabelURL_LinkClicked hands to Process.Start; the localized value must
            // therefore be something Process.Start can open.
            linkLabelURL.Links.Clear();
            this.linkLabelURL.Links.Add(0, this.linkLabelURL.Text.Length, this.linkLabelURL.Text);
            this.labelBundleCurntImgVersion.Text = this.locale.LoadCombinedText(this.labelBundleCurntImgVersion.Text);
            this.labelBundleUpdateVersion.Text = this.locale.LoadCombinedText(this.labelBundleUpdateVersion.Text);
            this.labelFinishErrorMsg.Text = this.locale.LoadCombinedText(this.labelFinishErrorMsg.Text);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks Back button.");
            try
            {
                // The buttons stay disabled until the page change raises SelectedIndexChanged,
                // which re-enables them through DisplayButtons.
                DisableButtons();
                this.tabPageCtrl.SelectTab(this.pageFlow.PrevPageOf(this.tabPageCtrl.SelectedTab));
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            Common.LogMessage("");
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks Next button.");
            Common.LogMessage("");
            try
            {
                this.DisableButtons();
                // On the firmware page, Next runs the identity and downgrade check; only a zero
                // result starts the update, and any other result goes to the finish page with the
                // masked phone version.
                if(this.tabPageCtrl.SelectedTab == this.fwPage.MainPage)
                { 
                    long checkResult = CheckImagePid(this.phoneInfo, this.imageInfo);
                    if (checkResult == S_NO_ERROR)
                    { 
                        this.StartUpdate();
                    }
                    else
                    {
                        JumpToFinishTab_SKU_unmatched(checkResult);                        
                    }
                }
                else
                {
                    if(this.tabPageCtrl.SelectedTab == this.tabPageFinish)
                    {
                        // From the finish page, Next returns to the firmware page for another
                        // update, taking back the labels and the icon that other pages moved away.
                        this.tabPageBundledFw.Controls.AddRange(new Control[] { labelBundleUpdateVersion, labelBundleCurntImgVersion, labelUpdateVersion, labelCurntImgVersion, picBoxWarningIcon });
                        picBoxWarningIcon.Location = new Point(labelBundledFwWarning.Location.X - picBoxWarningIcon.Width, labelBundledFwWarning.Location.Y);
                        this.tabPageCtrl.SelectTab(this.fwPage.MainPage);
                    }
                    else if(this.tabPageCtrl.SelectedTab == this.tabPageWelcome)
                    {
                        // Places the link right after the info label and the warning icon just
                        // left of the warning text before the firmware page is shown.
                        linkLabelURL.Location = new Point(labelBundleInfo.Location.X + labelBundleInfo.Width, labelBundleInfo.Location.Y);
                        picBoxWarningIcon.Location = new Point(labelBundledFwWarning.Location.X - picBoxWarningIcon.Width, labelBundledFwWarning.Location.Y);
                        this.tabPageCtrl.SelectTab(this.pageFlow.NextPageOf(this.tabPageCtrl.SelectedTab));
                    }
                    else
                    {
                        // Retry on the failed page starts the update again directly, because that
                        // page is not part of pageFlow and has no next page.
                        if (this.tabPageCtrl.SelectedTab == tabPageUpgradeFailed)
                        {                            
                            this.StartUpdate();
                        }
                        else
                        {
                            this.tabPageCtrl.SelectTab(this.pageFlow.NextPageOf(this.tabPageCtrl.SelectedTab));
                        }                       
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Application.Exit raises FormClosing, which stops detection and the timers and may launch
        /// the uninstall batch file.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Common.LogMessage("User clicks Cancel button.");
            try
            {
                Application.Exit();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            Common.LogMessage("");
        }

        /// <summary>
        /// Disabling Cancel also removes the window's close box, through btnCancel_EnabledChanged.
        /// </summary>
        private void DisableButtons()
        {
            this.btnBack.Enabled = false;
            this.btnNext.Enabled = false;
            this.btnCancel.Enabled = false;
        }

        /// <summary>
        /// Recomputed on every page change, device change and product load. Back is hidden when a
        /// bundled image exists and disabled on the first, progress and finish pages. Next reads
        /// Continue on the finish page unless OneClickFlow is set, Retry on the failed page, and
        /// Next elsewhere.
        /// </summary>
        private void DisplayButtons()
        {
            this.btnBack.Visible = !this.toolParam.BundledImageExist;
            this.btnBack.Enabled = ((this.tabPageCtrl.SelectedTab != this.pageFlow.FirstPage) && (this.tabPageCtrl.SelectedTab != this.tabPageProgress)) && (this.tabPageCtrl.SelectedTab != this.tabPageFinish);
            this.btnNext.Text = ((this.tabPageCtrl.SelectedTab == this.tabPageFinish) && !(this.toolParam.OneClickFlow)) ? locale.LoadText("BTN_CONTINUE") : (tabPageCtrl.SelectedTab == tabPageUpgradeFailed ? locale.LoadText("BTN_RETRY") : locale.LoadText("BTN_NEXT"));
            // Next starts enabled everywhere except the progress page, and is then narrowed by the
            // per-page rules below.
            bool flag = this.tabPageCtrl.SelectedTab != this.tabPageProgress;
            if(flag && (this.tabPageCtrl.SelectedTab == this.tabPageFinish))
            {
                flag = !this.toolParam.OneClickFlow;
            }
            if(flag && (this.tabPageCtrl.SelectedTab == this.fwPage.MainPage))
            {
                // Next on the firmware page needs a loaded product and either a connected phone
                // whose version contains "ALRIRIO" or a product in ForceDownload mode. An
                // unreadable version is stored as "N/A" and keeps Next disabled.
                flag = (this.product != null) && ((this.detector.DeviceExist && this.crntPhoneSWVersion.ToUpper().Contains("ALRIRIO")) || this.product.ForceDownload);
            } 
            if(flag && (this.tabPageCtrl.SelectedTab == this.tabPageUpgradeFailed))
            {
                // On the failed page, ForceDownload does not enable Retry; a readable ALRIRIO
                // phone must be present.
                flag = (this.product != null) && (this.detector.DeviceExist && this.crntPhoneSWVersion.ToUpper().Contains("ALRIRIO"));
            }
            this.btnNext.Enabled = flag;
            // Cancel reads Finish on the finish page and Exit on the failed page, and is disabled
            // only while an update is in progress.
            this.btnCancel.Text = (this.tabPageCtrl.SelectedTab == this.tabPageFinish) ? locale.LoadText("BTN_FINISH") : (tabPageCtrl.SelectedTab == tabPageUpgradeFailed ? locale.LoadText("BTN_EXIT") : locale.LoadText("BTN_CANCEL"));
            this.btnCancel.Enabled = this.tabPageCtrl.SelectedTab != this.tabPageProgress;
        }

        /// <summary>
        /// Only the firmware page's status line is updated. ForceDownload takes precedence, then an
        /// access-denied read, then device and product state: a product with a device shows NEXT, a
        /// device without a product shows HAS_PHONE, and no device shows NO_PHONE.
        /// </summary>
        private void DisplayDetectStatus()
        {
            if(this.tabPageCtrl.SelectedTab == this.fwPage.MainPage)
            {
                // The colour is reset to black first, so red left over from an access-denied read
                // does not carry over to the next status.
                this.labelBundledFwStatus.ForeColor = Color.Black;
                string key;
                if ((this.product != null) && this.product.ForceDownload)
                {
                    key = "XXX_STATUS_NEXT";
                }
                else if (ScsiCmd_Ret == ERROR_ACCESS_DENIED)
                {
                    key = "XXX_STATUS_ACCESS_DEVICE_DENY";
                    labelBundledFwStatus.ForeColor = Color.Red;
                }
                else
                {
                    key = ((this.product != null) && this.detector.DeviceExist) ? "XXX_STATUS_NEXT" : (this.detector.DeviceExist ? "XXX_STATUS_HAS_PHONE" : "XXX_STATUS_NO_PHONE");
                }
                this.labelBundledFwStatus.Text = locale.LoadText(key);
            }
        }

        /// <summary>
        /// Central hook for every page change; btnBack, btnNext, StartUpdate and MyErrorHandle all
        /// depend on it to re-enable buttons and refresh the status.
        /// </summary>
        private void tabPageCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if(tabPageCtrl.SelectedTab == fwPage.MainPage)
                {
                    // Returning to the firmware page drops the "... N seconds" suffix written by
                    // timerCountRunTime.
                    this.Text = this.title;
                }
                // Device detection runs only on the firmware and failed pages, so the phone is not
                // re-read during an update or on the other pages.
                this.detector.EnableDetectDevice((this.tabPageCtrl.SelectedTab == this.fwPage.MainPage) || this.tabPageCtrl.SelectedTab == tabPageUpgradeFailed);
                // The shared icon's Image shows the error picture only on the failed page and the
                // warning picture everywhere else.
                this.picBoxWarningIcon.Image = (this.tabPageCtrl.SelectedTab == tabPageUpgradeFailed) ? global::SoftwareUpdateTool.Properties.Resources.Alririo_Error : global::SoftwareUpdateTool.Properties.Resources.Alririo_Warning; 
                this.DisplayButtons();
                this.DisplayDetectStatus();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clears the finish labels first, so an earlier failure text does not remain. A non-zero
        /// start result goes straight to MyErrorHandle with the localized LastErrMsg. On success,
        /// runTime is reset, both timers start, detection stops, the icon moves to the progress
        /// page and that page is shown.
        /// </summary>
        private void StartUpdate()
        {
            ClearErrorMessage();
            MyDevice.DumpDeviceInformation();
            if (this.product != null)
            {                
                long updateResult = this.product.StartUpdate(fwPage.ImagePath);
                if(updateResult != S_NO_ERROR)
                {
                    MyErrorHandle(updateResult, locale.LoadText(this.product.LastErrMsg), "");
                }
                else
                {
                    this.runTime = 0;
                    this.timerCountRunTime.Enabled = true;
                    this.timerFetchMsg.Enabled = true;
                    this.detector.EnableDetectDevice(false);
                    this.AdjustProgressTab();
                    this.tabPageCtrl.SelectTab(this.tabPageProgress);
                }                
            }      
        }

        /// <summary>
        /// Returns true without any dialog once the user has agreed before; otherwise it shows the
        /// modal warning and reports whether it closed with OK.
        /// </summary>
        private bool ConfirmOptionErase()
        {
            if(this.fWarningErase == null)
            {
                this.fWarningErase = new FormWarningErase();
            }
            if(this.fWarningErase.AgreeErase)
            {
                return true;
            }
            return (this.fWarningErase.ShowDialog(this) == DialogResult.OK);
        }

        /// <summary>
        /// Runs at the WinForms timer's default interval, because the designer sets none. When
        /// FetchProgress returns true, the bar shows its position and sub-step. When it reports
        /// done, both timers stop before StopUpdate, so the result is handled only once. Exceptions
        /// are swallowed, and a failed poll simply waits for the next tick.
        /// </summary>
        private void timerFetchMsg_Tick(object sender, EventArgs e)
        {
            long result;
            int position;
            bool done;
            string message;
            string curSubStep;

            try
            {
                if ((this.product != null) && this.product.FetchProgress(out done, out result, out message, out position, out curSubStep))
                {                    
                    this.progressBarUpdate.Position = position;
                    this.progressBarUpdate.Text = curSubStep;
                    if (done)
                    {
                        this.timerFetchMsg.Enabled = false;
                        this.timerCountRunTime.Enabled = false;
                        this.product.StopUpdate();
                        // The result picks the next page in MyErrorHandle; message is used on the
                        // failed path and, for the RD user, on success.
                        MyErrorHandle(result, message, this.product.LoadPidModel(fwPage.ImagePath).ToUpper());
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Next is disabled first, so it stays off unless the fresh phone reading and
        /// DisplayButtons re-enable it. Any exception is swallowed, and the final DisplayButtons
        /// call may then be skipped.
        /// </summary>
        private void OnDeviceModeChanged()
        {
            Common.LogMessage(string.Format("Device mode is changed to '{0}'", this.detector.DetectedMode.ToString()));
            try
            {
                btnNext.Enabled = false;

                if (this.detector.DeviceExist && (this.product != null))
                {
                    phoneInfo = this.product.ReadPhoneInformation(this.fwPage.ImagePath, out ScsiCmd_Ret); /*読版號*/
                    // ParsePhoneInfo turns any version not starting with ALRIRIO into "N/A", which
                    // splits into a single field and so gives an empty SKU.
                    crntPhoneSWVersion = ParsePhoneInfo(phoneInfo.SwVersion);
                    labelCurntImgVersion.Text = crntPhoneSWVersion;
                    skuVersion = GetSkuVersion(crntPhoneSWVersion);
                    
                }
                else
                {
                    // With no device or no product, all phone-derived state is cleared, and the
                    // version label goes back to "N/A" as in the designer.
                    ScsiCmd_Ret = -1;
                    phoneInfo.Clear();
                    labelCurntImgVersion.Text = "N/A";
                    crntPhoneSWVersion = "";
                    skuVersion = "";
                }

                DisplayButtons();
                DisplayDetectStatus();

                // In AutoTest mode, detection stops and this call blocks the calling thread for 30
                // seconds before setting autoRun, so timerAutoRun clicks Next only after that
                // delay.
                if (toolParam.AutoTest && this.btnNext.Enabled)
                {
                    this.detector.EnableDetectDevice(false);
                    Thread.Sleep(30 * 1000);
                    this.autoRun = true;
                }
            }
            catch(Exception)
            {
            }
            Common.LogMessage("");
        }

        /// <summary>
        /// Stops detection and every timer so no tick runs during shutdown. If UninstallSUT.bat
        /// exists in the tool folder, it is started hidden and not waited for. An error is shown,
        /// but closing is not cancelled.
        /// </summary>
        private void AlririoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.detector.StopDetectDevice();
                this.timerFetchMsg.Enabled = false;
                this.timerCountRunTime.Enabled = false;
                this.timerAutoRun.Enabled = false;
                HookKeyboard.DisableHookKeys();               
                if (File.Exists(Path.Combine(toolParam.ToolFolder, "UninstallSUT.bat")))
                {
                    Process procUninstall = new Process();
                    procUninstall.StartInfo.FileName = Path.Combine(toolParam.ToolFolder, "UninstallSUT.bat");
                    procUninstall.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    procUninstall.Start();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Puts the finish page back to its default state, including the message position (250,
        /// 104) that JumpToFinishTab_SKU_unmatched moves.
        /// </summary>
        private void ClearErrorMessage()
        {
            this.labelFinishTag.Text = locale.LoadText("FINISH_TAG_SUCCESS");
            this.labelFinishTag.Visible = true;
            this.labelFinishErrorMsg.Location = new Point(250, 104);
            this.labelFinishErrorCode.Visible = false;
            this.labelFinishErrorCode.Text = "";
            this.labelFinishErrorMsg.Visible = false;
            this.labelFinishErrorMsg.Text = "";
        }

        private void SetErrorMessage(long code, string message)
        {
            labelFinishTag.Text = locale.LoadText("FINISH_TAG_FAIL");
            // Code 0x11 hides the code line; MyErrorHandle passes it for every known result, so
            // those show only a message. Other codes print as at least four hex digits: 26 gives
            // "0x001a".
            labelFinishErrorCode.Visible = (code != 0x11L);
            labelFinishErrorCode.Text = string.Format("{0} 0x{1}", locale.LoadText("FINISH_ERROR_CODE"), code.ToString("x4"));
            labelFinishErrorMsg.Visible = !string.IsNullOrEmpty(message);
            labelFinishErrorMsg.ForeColor = Color.Red;
            labelFinishErrorMsg.Text = !string.IsNullOrEmpty(message) ? string.Format("{0} {1}", locale.LoadText("FINISH_ERROR_MSG"), message) : "";
        }

        /// <summary>
        /// Only MyErrorHandle calls this, on success for the RD user; the text is black, unlike the
        /// red error text.
        /// </summary>
        private void SetSuccessMessage(string message)
        {
            this.labelFinishTag.Text = locale.LoadText("FINISH_TAG_SUCCESS");
            this.labelFinishErrorCode.Visible = false;
            this.labelFinishErrorMsg.Visible = !string.IsNullOrEmpty(message);
            this.labelFinishErrorMsg.ForeColor = Color.Black;
            this.labelFinishErrorMsg.Text = !string.IsNullOrEmpty(message) ? string.Format("{0} {1}", locale.LoadText("FINISH_SUCCESS_MSG"), message) : ""; 
        }

        /// <summary>
        /// For each listed library found next to the executable, regsvr32 /s runs with no window,
        /// and the code waits for it to exit. A non-zero exit code is logged in hex, and missing
        /// files are skipped.
        /// </summary>
        private void RegisterComponents()
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            string[] registerList = new string[] { 
                "CommandSvr.dll", "DatabaseCmp.dll", "DebugViewSvr.dll", "ErrMapSvr.dll", "LogFileSvr.dll", "QpdCmp.dll", "TappCmdSvr.dll" , "RomUpdateSvr.dll"
             };
            foreach(string file in registerList)
            {
                if(File.Exists(Path.Combine(path, file)))
                {
                    Process process = new Process();
                    process.StartInfo.FileName = "regsvr32.exe";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.Arguments = string.Format("/s \"{0}\"", Path.Combine(path, file));
                    process.Start();
                    process.WaitForExit();
                    if(process.ExitCode != 0)
                    {
                        Common.LogError(string.Format("Registration {0} fails, Error: 0x{1}", file, process.ExitCode.ToString("x4")));
                    }
                    process.Close();
                }
            }
        }

        /// <summary>
        /// In AutoTest mode, every result is recorded and the firmware page is selected again for
        /// the next run, so no finish or failed page appears. Otherwise, success and six known
        /// codes go to the finish page with a localized message, and any other code goes to the
        /// failed page with recovery steps.
        /// </summary>
        private void MyErrorHandle(long result, string message, string model)
        {
            if(this.toolParam.AutoTest)
            {
                if(this.product != null)
                {
                    // The run count becomes a four-digit key: count 7 writes Count=0007 and
                    // 0007=<result> in the AutoTest section of config.ini.
                    string str = string.Format("{0:0000}", this.product.GetRunCount());
                    Common.WriteIniString("AutoTest", "Count", str, Path.Combine(this.toolParam.ToolFolder, "config.ini"));
                    Common.WriteIniString("AutoTest", str, result.ToString(), Path.Combine(this.toolParam.ToolFolder, "config.ini"));
                }
                this.tabPageCtrl.SelectTab(this.tabPageBundledFw);
            }
            else
            {
                switch(result)
                {
                    case S_NO_ERROR:
                        if(toolParam.ToolUser == ToolParam.User.RD)
                        {                            
                            SetSuccessMessage(message);
                        }
                        // AdjustFinishTab runs after the page change and overwrites the tag and
                        // message, including any text SetSuccessMessage put there.
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        AdjustFinishTab();
                        return;

                    case 0x10L:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_CANCEL_ACTION"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    case 50705L:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_BATT_LEVEL_LOW"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    case ALRIRIO_RESULT_INVALID_SKU:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_INVALID_IMAGE"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    case 50710L:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_OBSOLETE_IMAGE"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    case ALRIRIO_RESULT_INVALID_VERCODE:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_NOT_ALLOW_DOWNGRADE"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    case 50711L:
                        SetErrorMessage(0x11L, locale.LoadText("USERMSG_ERROR_SIG_IMAGE"));
                        this.tabPageCtrl.SelectTab(this.tabPageFinish);
                        return;

                    default:
                        // The error code and message go into the finish-page labels, while the
                        // failed page shows its own recovery tag and steps laid out by
                        // AdjustFailedTab.
                        SetErrorMessage(result, message);
                        AdjustFailedTab();
                        this.tabPageCtrl.SelectTab(this.tabPageUpgradeFailed);
                        return;
                }
            }
        }

        /// <summary>
        /// Maps Environment.OSVersion 5.1, 6.0 and 6.1 to names; every other version gives "".
        /// </summary>
        private string GetPlatform()
        {
            Version version = Environment.OSVersion.Version;
            if((version.Major == 5) && (version.Minor == 1))
            {
                return "XP";
            }
            if((version.Major == 6) && (version.Minor == 0))
            {
                return "Vista";
            }
            if((version.Major == 6) && (version.Minor == 1))
            {
                return "Win7";
            }
            return "";
        }

        /// <summary>
        /// Product.GetProduct may return null, reporting its reason through result. The buttons and
        /// status are recomputed before the image information loads. With a product, the image's
        /// version is shown and also drives the product picture: for "P_Q_R_S", GetProductName
        /// gives "P_Q" and the resource "p_q" is looked up.
        /// </summary>
        private void JudgeProduct(string imagePath)
        {
            long result;
            this.product = Product.GetProduct(this.toolParam, imagePath, out result);
            this.DisplayButtons();
            this.DisplayDetectStatus();
            if(this.product != null)
            {
                this.product.LoadPidModel(imagePath);
                this.imageInfo = this.product.LoadPhoneInformation(imagePath);
                labelUpdateVersion.Text = imageInfo.SwVersion;
                romSWVersion = imageInfo.SwVersion;
                DynamicLoadBackgroundImage(GetProductName(romSWVersion));
            }
        }

        /// <summary>
        /// Ticks every 1000 ms while an update runs; with OneClickFlow set, the counter is not
        /// shown at all.
        /// </summary>
        private void timerCountRunTime_Tick(object sender, EventArgs e)
        {
            try
            {
                if(!this.toolParam.OneClickFlow)
                {
                    this.Text = string.Format("{0} ... {1} {2}", this.title, ++this.runTime, this.locale.LoadText("PROGRESS_SECOND"));
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clears autoRun before clicking, so one set produces one click; if Next is disabled at
        /// the tick, the flag waits for a later tick.
        /// </summary>
        private void timerAutoRun_Tick(object sender, EventArgs e)
        {
            if(this.autoRun && this.btnNext.Enabled)
            {
                this.autoRun = false;
                this.btnNext.PerformClick();
            }
        }

        /// <summary>
        /// LinkData is the localized link text set in ReloadDefaultTexts; a link without string
        /// data is ignored.
        /// </summary>
        private void linkLabelURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string linkData = e.Link.LinkData as string;
            if(linkData != null)
            {
                Process.Start(linkData);
            }
        }
        #region Alririo Function
        /// <summary>
        /// Same rule as CheckAlririoSku: "A_B_C_D_E_F" gives "D_E", "A_B_C_D" gives "D", and "N/A"
        /// gives "".
        /// </summary>
        public string GetSkuVersion(string SWversion)
        {
            string[] stringArray;
            stringArray = SWversion.Split('_');
            if (stringArray.Length > 4)
            {
                return stringArray[3] + "_" + stringArray[4];
            }
            else if (stringArray.Length == 4)
            {
                return stringArray[3];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Needs at least four '_' fields: "P_Q_R_S" gives "P_Q", while "P_Q_R" gives "". The
        /// result keys the product picture in DynamicLoadBackgroundImage.
        /// </summary>
        public string GetProductName(string SWversion)
        {
            string[] stringArray;
            stringArray = SWversion.Split('_');
            if (stringArray.Length > 3)
            {
                return stringArray[0] + "_" + stringArray[1];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Masks the phone's third field for display: "A_B_C_D_E" becomes "A_B_XXXX_D_E". Only 4, 5
        /// or 6 fields produce text, and any other count leaves only the localized reason.
        /// </summary>
        private void JumpToFinishTab_SKU_unmatched(long result)
        {
            string message = string.Empty;
            string[] stringArray;
            stringArray = this.crntPhoneSWVersion.Split('_');
            if (stringArray.Length == 6)
            {
                message = stringArray[0] + "_" + stringArray[1] + "_XXXX_" + stringArray[3] + "_" + stringArray[4] + "_" + stringArray[5];
            }
            else if (stringArray.Length == 5)
            {
                message = stringArray[0] + "_" + stringArray[1] + "_XXXX_" + stringArray[3] + "_" + stringArray[4];
            }
            else if (stringArray.Length == 4)
            {
                message = stringArray[0] + "_" + stringArray[1] + "_XXXX_" + stringArray[3];
            }

            ClearErrorMessage();
            // A control has one parent, so adding these to the finish page removes them from the
            // firmware page; btnNext_Click puts them back when the user returns from the finish
            // page.
            tabPageFinish.Controls.Add(labelBundleUpdateVersion);
            tabPageFinish.Controls.Add(labelBundleCurntImgVersion);
            tabPageFinish.Controls.Add(labelUpdateVersion);
            tabPageFinish.Controls.Add(labelCurntImgVersion);
            tabPageFinish.Controls.Add(picBoxWarningIcon);
            labelBundleCurntImgVersion.Show();
            labelBundleUpdateVersion.Show();
            labelUpdateVersion.Show();
            labelCurntImgVersion.Show();
            labelFinishTag.Visible = false;
            // The downgrade text is shown for the version-code result, and the invalid-image text
            // for every other result.
            labelFinishErrorMsg.Text = locale.LoadCombinedText(result == ALRIRIO_RESULT_INVALID_VERCODE ? "USERMSG_NOT_ALLOW_DOWNGRADE" : "USERMSG_INVALID_IMAGE") + Environment.NewLine + message;
            labelFinishErrorMsg.Visible = true;
            // The icon sits at (250, 80) with the message starting at its right edge.
            picBoxWarningIcon.Location = new Point(250, 80);
            picBoxWarningIcon.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_Error;
            picBoxWarningIcon.Show();
            labelFinishErrorMsg.Location = new Point(picBoxWarningIcon.Location.X + picBoxWarningIcon.Width, picBoxWarningIcon.Location.Y);
            tabPageCtrl.SelectTab(tabPageFinish);
            // After SelectTab, whose page change sets the Finish text.
            btnCancel.Text = locale.LoadCombinedText("BTN_OK");
        }

        /// <summary>
        /// Searches every embedded resource set whose name contains "Properties.Resources" for the
        /// lower-cased keyword. A later matching set replaces an earlier one, and no match leaves
        /// the picture unchanged.
        /// </summary>
        private void DynamicLoadBackgroundImage(string Keyword)
        {
            System.Drawing.Image image = null;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] resources = assembly.GetManifestResourceNames();
            foreach (string resource in resources)
            {
                if (resource.Contains("Properties.Resources"))
                {
                    ResourceManager rm = new ResourceManager(resource.Replace(".resources", ""), Assembly.GetExecutingAssembly());
                    image = rm.GetObject(Keyword.ToLower()) as System.Drawing.Image;
                    if (image != null)
                    {
                        picBoxProduction.BackgroundImage = image;
                    }
                }
            }
        }

        /// <summary>
        /// Checks model, channel, customer, hardware version and SKU in that order and stops at the
        /// first mismatch. Any of those failures returns ALRIRIO_RESULT_INVALID_SKU. The downgrade
        /// check runs only when all five pass, and any non-zero result from it becomes
        /// ALRIRIO_RESULT_INVALID_VERCODE.
        /// </summary>
        private long CheckImagePid(PhoneInformation phoneImgInfo, PhoneInformation romImgInfo)
        {
            long result = S_NO_ERROR;
            bool flag = true;

            // PidCompare treats 'X' as a wildcard and needs equal lengths: "AB1X" against "ab12"
            // gives 0.
            if (flag) { flag = (PidCompare(phoneImgInfo.Model, romImgInfo.Model) == 0); }
            if (flag) { flag = (PidCompare(phoneImgInfo.Channel, romImgInfo.Channel) == 0); }
            if (flag) { flag = (PidCompare(phoneImgInfo.Customer, romImgInfo.Customer) == 0); }
            if (flag) { flag = (PidCompare(phoneImgInfo.HwVersion, romImgInfo.HwVersion) == 0); }
            // The raw device SwVersion is compared here, not the parsed crntPhoneSWVersion;
            // CheckAlririoSku fails when either SKU is empty.
            if (flag) { flag = (CheckAlririoSku(phoneImgInfo.SwVersion, romImgInfo.SwVersion) == S_NO_ERROR); } //SKU

            if (!flag) { result = ALRIRIO_RESULT_INVALID_SKU; }
            else
            {
                // result is still zero on this path, so the downgrade check always runs once all
                // five identity checks pass.
                if (result == S_NO_ERROR) { result = CheckAlririoDowngradeEuu(phoneImgInfo.SwVersion, romImgInfo.SwVersion); }
                if (result != S_NO_ERROR) { result = ALRIRIO_RESULT_INVALID_VERCODE; }
            }

            return result;
        }

        /// <summary>
        /// Moves the shared icon onto the progress page, 25 pixels below the message, and places
        /// the warning text at the icon's right edge.
        /// </summary>
        private void AdjustProgressTab()
        {
            tabPageProgress.Controls.Add(this.picBoxWarningIcon);
            picBoxWarningIcon.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_Warning;
            picBoxWarningIcon.Location = new Point(labelProgressMsg.Location.X, labelProgressMsg.Location.Y + labelProgressMsg.Height + 25);
            labelProgressWarning.Location = new Point(picBoxWarningIcon.Location.X + picBoxWarningIcon.Width, picBoxWarningIcon.Location.Y);
            picBoxWarningIcon.Show();
        }

        /// <summary>
        /// Moves the shared icon to (250, 60) on the failed page, with the tag to its right and the
        /// steps 20 pixels below the tag. The four steps are joined with blank lines, and the third
        /// step is formatted with the volume-up key's text.
        /// </summary>
        private void AdjustFailedTab()
        {
            tabPageUpgradeFailed.Controls.Add(this.picBoxWarningIcon);
            picBoxWarningIcon.Location = new Point(250, 60);
            picBoxWarningIcon.Show();
            labelRecoveryTag.Text = locale.LoadText("WARNING_TAG");
            labelRecoveryTag.Location = new Point(picBoxWarningIcon.Location.X + picBoxWarningIcon.Width, picBoxWarningIcon.Location.Y);
            string blankLine = Environment.NewLine + Environment.NewLine;
            string step1 = locale.LoadText("WARNING_STP1");
            string step2 = locale.LoadText("WARNING_STP2");
            string step3 = string.Format(locale.LoadText("WARNING_STP3_1"), locale.LoadText("VOL_UP_KEY"));
            string step4 = locale.LoadText("WARNING_STP4");
            labelRecoveryStp.Text = step1 + blankLine + step2 + blankLine + step3 + blankLine + step4;
            labelRecoveryStp.Location = new Point(picBoxWarningIcon.Location.X, labelRecoveryTag.Location.Y + labelRecoveryTag.Height + 20);
        }

        /// <summary>
        /// Replaces the success labels with the congratulation tag and the success text in black.
        /// </summary>
        private void AdjustFinishTab()
        {
                labelFinishTag.Text = locale.LoadText("FINISH_TAG_CONGRATULATION");
                labelFinishErrorMsg.Visible = true;
                labelFinishErrorMsg.ForeColor = Color.Black;
                labelFinishErrorMsg.Text = locale.LoadText("FINISH_TAG_SUCCESS");                
        }

        /// <summary>
        /// Compares the strings upper-cased, one character at a time, skipping any position where
        /// either side has 'X' (a lowercase x counts too). It stops at the first difference and
        /// returns that character comparison. When one string is a matching prefix of the other,
        /// the longer phone side gives 1 and the shorter gives -1, so different lengths never
        /// return 0: "AB" against "ABC" gives -1.
        /// </summary>
        private int PidCompare(string sPhone, string sImage)
        {
            int result = 0;
            sPhone = sPhone.ToUpper();
            sImage = sImage.ToUpper();
            if (sPhone.Length == sImage.Length)
            {
                for (int i = 0; (i < sPhone.Length) && (result == 0); i++)
                {
                    if ((sPhone.Substring(i, 1) != "X") && (sImage.Substring(i, 1) != "X"))
                    {
                        result = sPhone.Substring(i, 1).CompareTo(sImage.Substring(i, 1));
                    }
                }
            }
            else if (sPhone.Length > sImage.Length)
            {
                for (int i = 0; (i < sImage.Length) && (result == 0); i++)
                {
                    if ((sPhone.Substring(i, 1) != "X") && (sImage.Substring(i, 1) != "X"))
                    {
                        result = sPhone.Substring(i, 1).CompareTo(sImage.Substring(i, 1));
                    }
                }
                // A longer phone value whose compared prefix matches still counts as a mismatch.
                if (result == 0) { result = 1; }
            }
            else
            {
                for (int i = 0; (i < sPhone.Length) && (result == 0); i++)
                {
                    if ((sPhone.Substring(i, 1) != "X") && (sImage.Substring(i, 1) != "X"))
                    {
                        result = sPhone.Substring(i, 1).CompareTo(sImage.Substring(i, 1));
                    }
                }
                if (result == 0) { result = -1; }
            }

            return result;
        }

        /// <summary>
        /// The SKU is fields 3 and 4 when there are five or more fields, field 3 when there are
        /// exactly four, and "" otherwise. "P_Q_R_S_T_U" and "P_Q_R_S_T" both give "S_T" and pass.
        /// An empty SKU on either side fails.
        /// </summary>
        private long CheckAlririoSku(string sVersionPhone, string sVersionImage)
        {
            long result = S_NO_ERROR;
            string[] sArrPhone;
            string sSkuPhone;
            string[] sArrImage;
            string sSkuImage;
            sArrPhone = sVersionPhone.Split('_');
            sSkuPhone = (sArrPhone.Length >= 5) ? (sArrPhone[3] + "_" + sArrPhone[4]) : ((sArrPhone.Length == 4) ? (sArrPhone[3]) : (""));

            sArrImage = sVersionImage.Split('_');
            sSkuImage = (sArrImage.Length >= 5) ? (sArrImage[3] + "_" + sArrImage[4]) : ((sArrImage.Length == 4) ? (sArrImage[3]) : (""));

            if ((sSkuPhone != "") && (sSkuImage != ""))
            {
                if (sSkuPhone != sSkuImage) { result = ALRIRIO_RESULT_INVALID_SKU; }
            }
            else
            {
                result = ALRIRIO_RESULT_INVALID_SKU;
            }
            return result;
        }

        /// <summary>
        /// Compares only the first character of the third field. Phone "P_Q_2" against image
        /// "P_Q_1" is rejected because '2' sorts after '1', while equal characters pass. A missing
        /// third field returns the SKU code, which CheckImagePid still maps to the version-code
        /// result.
        /// </summary>
        private long CheckAlririoDowngradeEuu(string sVersionPhone, string sVersionImage)
        {
            long result = S_NO_ERROR;
            string[] sArrPhone;
            string sEuuPhone;
            string[] sArrImage;
            string sEuuImage;
            sArrPhone = sVersionPhone.Split('_');
            sEuuPhone = (sArrPhone.Length >= 3) ? (sArrPhone[2]) : ("");

            sArrImage = sVersionImage.Split('_');
            sEuuImage = (sArrImage.Length >= 3) ? (sArrImage[2]) : ("");

            if ((sEuuPhone != "") && (sEuuImage != ""))
            {
                if (sEuuPhone.Substring(0, 1).CompareTo(sEuuImage.Substring(0, 1)) > 0) { result = ALRIRIO_RESULT_INVALID_VERCODE; }
            }
            else
            {
                result = ALRIRIO_RESULT_INVALID_SKU;
            }
            return result;
        }

        /// <summary>
        /// Same parsing as CheckAlririoDowngradeEuu, but it rejects only when the image's third
        /// field starts with "0" and the phone's first character sorts after it.
        /// </summary>
        private long CheckAlririoDowngradeEuus(string sVersionPhone, string sVersionImage)
        {
            long result = S_NO_ERROR;
            string[] sArrPhone;
            string sEuuPhone;
            string[] sArrImage;
            string sEuuImage;
            sArrPhone = sVersionPhone.Split('_');
            sEuuPhone = (sArrPhone.Length >= 3) ? (sArrPhone[2]) : ("");

            sArrImage = sVersionImage.Split('_');
            sEuuImage = (sArrImage.Length >= 3) ? (sArrImage[2]) : ("");

            if ((sEuuPhone != "") && (sEuuImage != ""))
            {
                if ((sEuuImage.Substring(0, 1) == "0") && (sEuuPhone.Substring(0, 1).CompareTo(sEuuImage.Substring(0, 1)) > 0)) { result = ALRIRIO_RESULT_INVALID_VERCODE; }
            }
            else
            {
                result = ALRIRIO_RESULT_INVALID_SKU;
            }
            return result;
        }

        /// <summary>
        /// Returns the version only when its first '_' field is ALRIRIO, ignoring case. An empty or
        /// different value becomes "N/A". Because "N/A" has no '_', its SKU is "".
        /// </summary>
        private string ParsePhoneInfo(string SwVersion)
        {
            string[] splitStr;

            // Only an exactly empty string is caught here; other values go on to the split.
            if (SwVersion == string.Empty) { return "N/A"; }

            splitStr = SwVersion.Split('_');
            if (splitStr[0] == "XXXX") { return "N/A"; }
            if (splitStr[0].ToUpper() != "ALRIRIO") { return "N/A"; }
            return SwVersion;
        }

        /// <summary>
        /// Covers only labels placed directly on each tab page (LinkLabel is a Label, so it is
        /// included); controls on the form itself keep their colour.
        /// </summary>
        private void SetBackColorOfAllLabels(Color color)
        {
            foreach (TabPage page in this.tabPageCtrl.TabPages)
            {               
                foreach (Control control in page.Controls)
                {
                    Label component = control as Label;
                    if (component != null)
                    {
                        component.BackColor = color;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Ties the title-bar close box to Cancel, so the window cannot be closed from the title
        /// bar while Cancel is disabled during an update.
        /// </summary>
        private void btnCancel_EnabledChanged(object sender, EventArgs e)
        {
            if(this.btnCancel.Enabled)
            {
                this.ControlBox = true;
            }
            else
            {
                this.ControlBox = false;
            }
        }

        /// <summary>
        /// The components container owns the three timers, so they are disposed here along with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Generated layout. The 1-pixel fixed tab size and the (-4, -25) offset hide the tab
        /// headers, so pages change only through code and the buttons. SelectedIndex starts at 3,
        /// and every Text is a locale key that ReloadDefaultTexts replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlririoForm));
            this.tabPageCtrl = new System.Windows.Forms.TabControl();
            this.tabPageWelcome = new System.Windows.Forms.TabPage();
            this.labelWelcomeWarning = new System.Windows.Forms.Label();
            this.labelWelcomeTitle = new System.Windows.Forms.Label();
            this.labelWelcomeStatus = new System.Windows.Forms.Label();
            this.labelWelcomeMsg = new System.Windows.Forms.Label();
            this.labelWelcomeTag = new System.Windows.Forms.Label();
            this.tabPageProgress = new System.Windows.Forms.TabPage();
            this.labelProgressForceDownloadNotify = new System.Windows.Forms.Label();
            this.labelProgressTitle = new System.Windows.Forms.Label();
            this.labelProgressWarning = new System.Windows.Forms.Label();
            this.labelProgressMsg = new System.Windows.Forms.Label();
            this.progressBarUpdate = new Framework.Controls.XpProgressBar();
            this.tabPageFinish = new System.Windows.Forms.TabPage();
            this.labelFinishErrorMsg = new System.Windows.Forms.Label();
            this.labelFinishTitle = new System.Windows.Forms.Label();
            this.labelFinishErrorCode = new System.Windows.Forms.Label();
            this.labelFinishTag = new System.Windows.Forms.Label();
            this.tabPageUpgradeFailed = new System.Windows.Forms.TabPage();
            this.labelRecoveryTag = new System.Windows.Forms.Label();
            this.labelRecoveryStp = new System.Windows.Forms.Label();
            this.tabPageBundledFw = new System.Windows.Forms.TabPage();
            this.labelUpdateVersion = new System.Windows.Forms.Label();
            this.labelCurntImgVersion = new System.Windows.Forms.Label();
            this.labelBundleUpdateVersion = new System.Windows.Forms.Label();
            this.labelBundleCurntImgVersion = new System.Windows.Forms.Label();
            this.linkLabelURL = new System.Windows.Forms.LinkLabel();
            this.labelBundleInfo = new System.Windows.Forms.Label();
            this.picBoxWarningIcon = new System.Windows.Forms.PictureBox();
            this.labelBundledFwWarning = new System.Windows.Forms.Label();
            this.labelBundledFwTag = new System.Windows.Forms.Label();
            this.labelBundledFwStep = new System.Windows.Forms.Label();
            this.labelBundledFwStatus = new System.Windows.Forms.Label();
            this.labelBundledFwTitle = new System.Windows.Forms.Label();
            this.timerFetchMsg = new System.Windows.Forms.Timer(this.components);
            this.timerCountRunTime = new System.Windows.Forms.Timer(this.components);
            this.timerAutoRun = new System.Windows.Forms.Timer(this.components);
            this.picBoxProduction = new System.Windows.Forms.PictureBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.tabPageCtrl.SuspendLayout();
            this.tabPageWelcome.SuspendLayout();
            this.tabPageProgress.SuspendLayout();
            this.tabPageFinish.SuspendLayout();
            this.tabPageUpgradeFailed.SuspendLayout();
            this.tabPageBundledFw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWarningIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxProduction)).BeginInit();
            this.SuspendLayout();
            // 
            // tabPageCtrl
            // 
            this.tabPageCtrl.Controls.Add(this.tabPageWelcome);
            this.tabPageCtrl.Controls.Add(this.tabPageProgress);
            this.tabPageCtrl.Controls.Add(this.tabPageFinish);
            this.tabPageCtrl.Controls.Add(this.tabPageUpgradeFailed);
            this.tabPageCtrl.Controls.Add(this.tabPageBundledFw);
            this.tabPageCtrl.ItemSize = new System.Drawing.Size(1, 0);
            this.tabPageCtrl.Location = new System.Drawing.Point(-4, -25);
            this.tabPageCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageCtrl.Name = "tabPageCtrl";
            this.tabPageCtrl.SelectedIndex = 3;
            this.tabPageCtrl.Size = new System.Drawing.Size(664, 522);
            this.tabPageCtrl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabPageCtrl.TabIndex = 4;
            this.tabPageCtrl.SelectedIndexChanged += new System.EventHandler(this.tabPageCtrl_SelectedIndexChanged);
            // 
            // tabPageWelcome
            // 
            this.tabPageWelcome.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_background;
            this.tabPageWelcome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageWelcome.Controls.Add(this.labelWelcomeWarning);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeTitle);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeStatus);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeMsg);
            this.tabPageWelcome.Controls.Add(this.labelWelcomeTag);
            this.tabPageWelcome.Location = new System.Drawing.Point(4, 25);
            this.tabPageWelcome.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageWelcome.Name = "tabPageWelcome";
            this.tabPageWelcome.Size = new System.Drawing.Size(656, 493);
            this.tabPageWelcome.TabIndex = 1;
            this.tabPageWelcome.Text = "tabPageWelcome";
            this.tabPageWelcome.UseVisualStyleBackColor = true;
            // 
            // labelWelcomeWarning
            // 
            this.labelWelcomeWarning.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWelcomeWarning.Location = new System.Drawing.Point(284, 285);
            this.labelWelcomeWarning.Name = "labelWelcomeWarning";
            this.labelWelcomeWarning.Size = new System.Drawing.Size(270, 53);
            this.labelWelcomeWarning.TabIndex = 11;
            this.labelWelcomeWarning.Text = "WELCOME_WARNING";
            this.labelWelcomeWarning.Visible = false;
            // 
            // labelWelcomeTitle
            // 
            this.labelWelcomeTitle.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelWelcomeTitle.Location = new System.Drawing.Point(251, 60);
            this.labelWelcomeTitle.Name = "labelWelcomeTitle";
            this.labelWelcomeTitle.Size = new System.Drawing.Size(384, 78);
            this.labelWelcomeTitle.TabIndex = 10;
            this.labelWelcomeTitle.Text = "TITLE";
            // 
            // labelWelcomeStatus
            // 
            this.labelWelcomeStatus.AutoSize = true;
            this.labelWelcomeStatus.Location = new System.Drawing.Point(284, 338);
            this.labelWelcomeStatus.Name = "labelWelcomeStatus";
            this.labelWelcomeStatus.Size = new System.Drawing.Size(140, 16);
            this.labelWelcomeStatus.TabIndex = 7;
            this.labelWelcomeStatus.Text = "XXX_STATUS_NEXT";
            this.labelWelcomeStatus.Visible = false;
            // 
            // labelWelcomeMsg
            // 
            this.labelWelcomeMsg.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeMsg.Location = new System.Drawing.Point(254, 163);
            this.labelWelcomeMsg.Name = "labelWelcomeMsg";
            this.labelWelcomeMsg.Size = new System.Drawing.Size(381, 77);
            this.labelWelcomeMsg.TabIndex = 1;
            this.labelWelcomeMsg.Text = "WELCOME_TAG;WELCOME_MSG";
            // 
            // labelWelcomeTag
            // 
            this.labelWelcomeTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeTag.Location = new System.Drawing.Point(254, 240);
            this.labelWelcomeTag.Name = "labelWelcomeTag";
            this.labelWelcomeTag.Size = new System.Drawing.Size(318, 34);
            this.labelWelcomeTag.TabIndex = 0;
            this.labelWelcomeTag.Text = "WELCOME_TAG";
            this.labelWelcomeTag.Visible = false;
            // 
            // tabPageProgress
            // 
            this.tabPageProgress.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_background;
            this.tabPageProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageProgress.Controls.Add(this.labelProgressForceDownloadNotify);
            this.tabPageProgress.Controls.Add(this.labelProgressTitle);
            this.tabPageProgress.Controls.Add(this.labelProgressWarning);
            this.tabPageProgress.Controls.Add(this.labelProgressMsg);
            this.tabPageProgress.Controls.Add(this.progressBarUpdate);
            this.tabPageProgress.Location = new System.Drawing.Point(4, 25);
            this.tabPageProgress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageProgress.Name = "tabPageProgress";
            this.tabPageProgress.Size = new System.Drawing.Size(656, 493);
            this.tabPageProgress.TabIndex = 4;
            this.tabPageProgress.Text = "tabPageProgress";
            this.tabPageProgress.UseVisualStyleBackColor = true;
            // 
            // labelProgressForceDownloadNotify
            // 
            this.labelProgressForceDownloadNotify.AllowDrop = true;
            this.labelProgressForceDownloadNotify.AutoEllipsis = true;
            this.labelProgressForceDownloadNotify.AutoSize = true;
            this.labelProgressForceDownloadNotify.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgressForceDownloadNotify.ForeColor = System.Drawing.Color.Red;
            this.labelProgressForceDownloadNotify.Location = new System.Drawing.Point(246, 376);
            this.labelProgressForceDownloadNotify.Name = "labelProgressForceDownloadNotify";
            this.labelProgressForceDownloadNotify.Size = new System.Drawing.Size(270, 16);
            this.labelProgressForceDownloadNotify.TabIndex = 13;
            this.labelProgressForceDownloadNotify.Text = "PROGRESS_FORCE_DOWNLOAD_NOTIFY";
            this.labelProgressForceDownloadNotify.Visible = false;
            // 
            // labelProgressTitle
            // 
            this.labelProgressTitle.AutoSize = true;
            this.labelProgressTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgressTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelProgressTitle.Location = new System.Drawing.Point(243, 21);
            this.labelProgressTitle.Name = "labelProgressTitle";
            this.labelProgressTitle.Size = new System.Drawing.Size(92, 32);
            this.labelProgressTitle.TabIndex = 12;
            this.labelProgressTitle.Text = "TITLE";
            this.labelProgressTitle.Visible = false;
            // 
            // labelProgressWarning
            // 
            this.labelProgressWarning.ForeColor = System.Drawing.Color.Red;
            this.labelProgressWarning.Location = new System.Drawing.Point(313, 240);
            this.labelProgressWarning.Name = "labelProgressWarning";
            this.labelProgressWarning.Size = new System.Drawing.Size(303, 68);
            this.labelProgressWarning.TabIndex = 9;
            this.labelProgressWarning.Text = "PROGRESS_WARNING";
            // 
            // labelProgressMsg
            // 
            this.labelProgressMsg.AutoSize = true;
            this.labelProgressMsg.Location = new System.Drawing.Point(247, 131);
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
            this.progressBarUpdate.Location = new System.Drawing.Point(250, 60);
            this.progressBarUpdate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressBarUpdate.Name = "progressBarUpdate";
            this.progressBarUpdate.Position = 0;
            this.progressBarUpdate.PositionMax = 100;
            this.progressBarUpdate.PositionMin = 0;
            this.progressBarUpdate.Size = new System.Drawing.Size(374, 30);
            this.progressBarUpdate.TabIndex = 0;
            // 
            // tabPageFinish
            // 
            this.tabPageFinish.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_background;
            this.tabPageFinish.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageFinish.Controls.Add(this.labelFinishErrorMsg);
            this.tabPageFinish.Controls.Add(this.labelFinishTitle);
            this.tabPageFinish.Controls.Add(this.labelFinishErrorCode);
            this.tabPageFinish.Controls.Add(this.labelFinishTag);
            this.tabPageFinish.Location = new System.Drawing.Point(4, 25);
            this.tabPageFinish.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageFinish.Name = "tabPageFinish";
            this.tabPageFinish.Size = new System.Drawing.Size(656, 493);
            this.tabPageFinish.TabIndex = 5;
            this.tabPageFinish.Text = "tabPageFinish";
            this.tabPageFinish.UseVisualStyleBackColor = true;
            // 
            // labelFinishErrorMsg
            // 
            this.labelFinishErrorMsg.AutoEllipsis = true;
            this.labelFinishErrorMsg.ForeColor = System.Drawing.Color.Red;
            this.labelFinishErrorMsg.Location = new System.Drawing.Point(250, 104);
            this.labelFinishErrorMsg.Name = "labelFinishErrorMsg";
            this.labelFinishErrorMsg.Size = new System.Drawing.Size(347, 106);
            this.labelFinishErrorMsg.TabIndex = 12;
            this.labelFinishErrorMsg.Text = "FINISH_TAG_SUCCESS";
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
            this.labelFinishTitle.Visible = false;
            // 
            // labelFinishErrorCode
            // 
            this.labelFinishErrorCode.AutoSize = true;
            this.labelFinishErrorCode.ForeColor = System.Drawing.Color.Red;
            this.labelFinishErrorCode.Location = new System.Drawing.Point(269, 194);
            this.labelFinishErrorCode.Name = "labelFinishErrorCode";
            this.labelFinishErrorCode.Size = new System.Drawing.Size(147, 16);
            this.labelFinishErrorCode.TabIndex = 1;
            this.labelFinishErrorCode.Text = "FINISH_ERROR_CODE";
            this.labelFinishErrorCode.Visible = false;
            // 
            // labelFinishTag
            // 
            this.labelFinishTag.AutoSize = true;
            this.labelFinishTag.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFinishTag.Location = new System.Drawing.Point(250, 60);
            this.labelFinishTag.Name = "labelFinishTag";
            this.labelFinishTag.Size = new System.Drawing.Size(301, 18);
            this.labelFinishTag.TabIndex = 0;
            this.labelFinishTag.Text = "FINISH_TAG_CONGRATULATION";
            // 
            // tabPageUpgradeFailed
            // 
            this.tabPageUpgradeFailed.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_background;
            this.tabPageUpgradeFailed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageUpgradeFailed.Controls.Add(this.labelRecoveryTag);
            this.tabPageUpgradeFailed.Controls.Add(this.labelRecoveryStp);
            this.tabPageUpgradeFailed.Location = new System.Drawing.Point(4, 25);
            this.tabPageUpgradeFailed.Name = "tabPageUpgradeFailed";
            this.tabPageUpgradeFailed.Size = new System.Drawing.Size(656, 493);
            this.tabPageUpgradeFailed.TabIndex = 7;
            this.tabPageUpgradeFailed.Text = "tabPageUpgradeFailed";
            this.tabPageUpgradeFailed.UseVisualStyleBackColor = true;
            // 
            // labelRecoveryTag
            // 
            this.labelRecoveryTag.BackColor = System.Drawing.Color.Transparent;
            this.labelRecoveryTag.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRecoveryTag.ForeColor = System.Drawing.Color.Red;
            this.labelRecoveryTag.Location = new System.Drawing.Point(250, 60);
            this.labelRecoveryTag.Name = "labelRecoveryTag";
            this.labelRecoveryTag.Size = new System.Drawing.Size(294, 65);
            this.labelRecoveryTag.TabIndex = 9;
            this.labelRecoveryTag.Text = "WARNING_TAG";
            // 
            // labelRecoveryStp
            // 
            this.labelRecoveryStp.BackColor = System.Drawing.Color.Transparent;
            this.labelRecoveryStp.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRecoveryStp.Location = new System.Drawing.Point(250, 135);
            this.labelRecoveryStp.Name = "labelRecoveryStp";
            this.labelRecoveryStp.Size = new System.Drawing.Size(375, 238);
            this.labelRecoveryStp.TabIndex = 8;
            this.labelRecoveryStp.Text = "WARNING_STP1;WARNING_STP2;WARNING_STP3_1;WARNING_STP4";
            // 
            // tabPageBundledFw
            // 
            this.tabPageBundledFw.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Alririo_background;
            this.tabPageBundledFw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageBundledFw.Controls.Add(this.labelUpdateVersion);
            this.tabPageBundledFw.Controls.Add(this.labelCurntImgVersion);
            this.tabPageBundledFw.Controls.Add(this.labelBundleUpdateVersion);
            this.tabPageBundledFw.Controls.Add(this.labelBundleCurntImgVersion);
            this.tabPageBundledFw.Controls.Add(this.linkLabelURL);
            this.tabPageBundledFw.Controls.Add(this.labelBundleInfo);
            this.tabPageBundledFw.Controls.Add(this.picBoxWarningIcon);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwWarning);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwTag);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwStep);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwStatus);
            this.tabPageBundledFw.Controls.Add(this.labelBundledFwTitle);
            this.tabPageBundledFw.Location = new System.Drawing.Point(4, 25);
            this.tabPageBundledFw.Name = "tabPageBundledFw";
            this.tabPageBundledFw.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBundledFw.Size = new System.Drawing.Size(656, 493);
            this.tabPageBundledFw.TabIndex = 6;
            this.tabPageBundledFw.Text = "tabPagePreparation";
            this.tabPageBundledFw.UseVisualStyleBackColor = true;
            // 
            // labelUpdateVersion
            // 
            this.labelUpdateVersion.AutoSize = true;
            this.labelUpdateVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateVersion.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpdateVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelUpdateVersion.Location = new System.Drawing.Point(265, 368);
            this.labelUpdateVersion.Name = "labelUpdateVersion";
            this.labelUpdateVersion.Size = new System.Drawing.Size(29, 14);
            this.labelUpdateVersion.TabIndex = 26;
            this.labelUpdateVersion.Text = "N/A";
            // 
            // labelCurntImgVersion
            // 
            this.labelCurntImgVersion.AutoSize = true;
            this.labelCurntImgVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelCurntImgVersion.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurntImgVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelCurntImgVersion.Location = new System.Drawing.Point(265, 319);
            this.labelCurntImgVersion.Name = "labelCurntImgVersion";
            this.labelCurntImgVersion.Size = new System.Drawing.Size(29, 14);
            this.labelCurntImgVersion.TabIndex = 25;
            this.labelCurntImgVersion.Text = "N/A";
            // 
            // labelBundleUpdateVersion
            // 
            this.labelBundleUpdateVersion.AutoSize = true;
            this.labelBundleUpdateVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelBundleUpdateVersion.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundleUpdateVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelBundleUpdateVersion.Location = new System.Drawing.Point(250, 343);
            this.labelBundleUpdateVersion.Name = "labelBundleUpdateVersion";
            this.labelBundleUpdateVersion.Size = new System.Drawing.Size(196, 14);
            this.labelBundleUpdateVersion.TabIndex = 24;
            this.labelBundleUpdateVersion.Text = "PREPARATION_NEW_VERSION";
            // 
            // labelBundleCurntImgVersion
            // 
            this.labelBundleCurntImgVersion.AutoSize = true;
            this.labelBundleCurntImgVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelBundleCurntImgVersion.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundleCurntImgVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelBundleCurntImgVersion.Location = new System.Drawing.Point(250, 296);
            this.labelBundleCurntImgVersion.Name = "labelBundleCurntImgVersion";
            this.labelBundleCurntImgVersion.Size = new System.Drawing.Size(276, 14);
            this.labelBundleCurntImgVersion.TabIndex = 23;
            this.labelBundleCurntImgVersion.Text = "PREPARATION_CURRENT_PHONE_VERSION";
            // 
            // linkLabelURL
            // 
            this.linkLabelURL.AutoSize = true;
            this.linkLabelURL.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelURL.Location = new System.Drawing.Point(389, 245);
            this.linkLabelURL.Name = "linkLabelURL";
            this.linkLabelURL.Size = new System.Drawing.Size(126, 14);
            this.linkLabelURL.TabIndex = 22;
            this.linkLabelURL.TabStop = true;
            this.linkLabelURL.Text = "PREPARATION_URL";
            this.linkLabelURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelURL_LinkClicked);
            // 
            // labelBundleInfo
            // 
            this.labelBundleInfo.AutoSize = true;
            this.labelBundleInfo.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundleInfo.Location = new System.Drawing.Point(250, 245);
            this.labelBundleInfo.Name = "labelBundleInfo";
            this.labelBundleInfo.Size = new System.Drawing.Size(133, 14);
            this.labelBundleInfo.TabIndex = 21;
            this.labelBundleInfo.Text = "PREPARATION_INFO";
            // 
            // picBoxWarningIcon
            // 
            this.picBoxWarningIcon.BackColor = System.Drawing.Color.Transparent;
            this.picBoxWarningIcon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picBoxWarningIcon.BackgroundImage")));
            this.picBoxWarningIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picBoxWarningIcon.InitialImage = null;
            this.picBoxWarningIcon.Location = new System.Drawing.Point(253, 173);
            this.picBoxWarningIcon.Name = "picBoxWarningIcon";
            this.picBoxWarningIcon.Size = new System.Drawing.Size(40, 40);
            this.picBoxWarningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBoxWarningIcon.TabIndex = 20;
            this.picBoxWarningIcon.TabStop = false;
            // 
            // labelBundledFwWarning
            // 
            this.labelBundledFwWarning.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwWarning.ForeColor = System.Drawing.Color.Red;
            this.labelBundledFwWarning.Location = new System.Drawing.Point(295, 173);
            this.labelBundledFwWarning.Name = "labelBundledFwWarning";
            this.labelBundledFwWarning.Size = new System.Drawing.Size(298, 60);
            this.labelBundledFwWarning.TabIndex = 19;
            this.labelBundledFwWarning.Text = "WELCOME_WARNING";
            // 
            // labelBundledFwTag
            // 
            this.labelBundledFwTag.AutoSize = true;
            this.labelBundledFwTag.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwTag.Location = new System.Drawing.Point(250, 40);
            this.labelBundledFwTag.Name = "labelBundledFwTag";
            this.labelBundledFwTag.Size = new System.Drawing.Size(145, 16);
            this.labelBundledFwTag.TabIndex = 17;
            this.labelBundledFwTag.Text = "PREPARATION_TAG";
            // 
            // labelBundledFwStep
            // 
            this.labelBundledFwStep.AllowDrop = true;
            this.labelBundledFwStep.AutoEllipsis = true;
            this.labelBundledFwStep.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwStep.Location = new System.Drawing.Point(250, 76);
            this.labelBundledFwStep.Name = "labelBundledFwStep";
            this.labelBundledFwStep.Size = new System.Drawing.Size(340, 75);
            this.labelBundledFwStep.TabIndex = 16;
            this.labelBundledFwStep.Text = "SELECTED_FW_STEP_L2;SELECTED_FW_STEP_L3;SELECTED_FW_STEP_L4";
            // 
            // labelBundledFwStatus
            // 
            this.labelBundledFwStatus.AutoSize = true;
            this.labelBundledFwStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelBundledFwStatus.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelBundledFwStatus.Location = new System.Drawing.Point(250, 412);
            this.labelBundledFwStatus.Name = "labelBundledFwStatus";
            this.labelBundledFwStatus.Size = new System.Drawing.Size(165, 14);
            this.labelBundledFwStatus.TabIndex = 15;
            this.labelBundledFwStatus.Text = "XXX_STATUS_NO_PHONE";
            // 
            // labelBundledFwTitle
            // 
            this.labelBundledFwTitle.AutoSize = true;
            this.labelBundledFwTitle.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBundledFwTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelBundledFwTitle.Location = new System.Drawing.Point(115, 6);
            this.labelBundledFwTitle.Name = "labelBundledFwTitle";
            this.labelBundledFwTitle.Size = new System.Drawing.Size(92, 32);
            this.labelBundledFwTitle.TabIndex = 14;
            this.labelBundledFwTitle.Text = "TITLE";
            this.labelBundledFwTitle.Visible = false;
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
            // picBoxProduction
            // 
            this.picBoxProduction.BackColor = System.Drawing.Color.White;
            this.picBoxProduction.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picBoxProduction.InitialImage = null;
            this.picBoxProduction.Location = new System.Drawing.Point(12, 60);
            this.picBoxProduction.Name = "picBoxProduction";
            this.picBoxProduction.Size = new System.Drawing.Size(195, 335);
            this.picBoxProduction.TabIndex = 16;
            this.picBoxProduction.TabStop = false;
            // 
            // btnNext
            // 
            this.btnNext.AccessibleDescription = "";
            this.btnNext.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnNext.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnNext.Location = new System.Drawing.Point(450, 447);
            this.btnNext.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(78, 28);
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
            this.btnCancel.Location = new System.Drawing.Point(538, 447);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(78, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "BTN_CANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.EnabledChanged += new System.EventHandler(this.btnCancel_EnabledChanged);
            // 
            // btnBack
            // 
            this.btnBack.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnBack.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnBack.Location = new System.Drawing.Point(362, 447);
            this.btnBack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(78, 28);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "BTN_BACK";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // AlririoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 492);
            this.Controls.Add(this.picBoxProduction);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.tabPageCtrl);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "AlririoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TITLE";
            this.Load += new System.EventHandler(this.AlririoForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlririoForm_FormClosing);
            this.tabPageCtrl.ResumeLayout(false);
            this.tabPageWelcome.ResumeLayout(false);
            this.tabPageWelcome.PerformLayout();
            this.tabPageProgress.ResumeLayout(false);
            this.tabPageProgress.PerformLayout();
            this.tabPageFinish.ResumeLayout(false);
            this.tabPageFinish.PerformLayout();
            this.tabPageUpgradeFailed.ResumeLayout(false);
            this.tabPageBundledFw.ResumeLayout(false);
            this.tabPageBundledFw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWarningIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxProduction)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Its SelectedIndexChanged handler drives button state, device detection and the icon
        /// picture on every page change.
        /// </summary>
        private System.Windows.Forms.TabControl tabPageCtrl;
        private System.Windows.Forms.TabPage tabPageWelcome;
        private System.Windows.Forms.TabPage tabPageProgress;
        private System.Windows.Forms.TabPage tabPageFinish;
        private System.Windows.Forms.Label labelWelcomeTag;
        private Framework.Controls.XpProgressBar progressBarUpdate;
        private System.Windows.Forms.Label labelWelcomeMsg;
        private System.Windows.Forms.Label labelFinishTag;
        private System.Windows.Forms.Label labelFinishErrorCode;
        private System.Windows.Forms.Label labelWelcomeStatus;
        /// <summary>
        /// Enabled only between a successful StartUpdate and a done report; the tick handler turns
        /// it off.
        /// </summary>
        private System.Windows.Forms.Timer timerFetchMsg;
        private System.Windows.Forms.Label labelProgressWarning;
        private System.Windows.Forms.Label labelWelcomeTitle;
        private System.Windows.Forms.Label labelFinishTitle;
        private System.Windows.Forms.Label labelProgressTitle;
        private System.Windows.Forms.TabPage tabPageBundledFw;
        private System.Windows.Forms.Label labelBundledFwTitle;
        private System.Windows.Forms.Label labelBundledFwStatus;
        private System.Windows.Forms.Label labelBundledFwStep;
        private System.Windows.Forms.Label labelWelcomeWarning;
        private System.Windows.Forms.Label labelFinishErrorMsg;
        private System.Windows.Forms.Label labelBundledFwTag;
        private System.Windows.Forms.Label labelBundledFwWarning;
        private System.Windows.Forms.Label labelProgressForceDownloadNotify;
        private System.Windows.Forms.Label labelProgressMsg;
        private System.Windows.Forms.Timer timerCountRunTime;
        private System.Windows.Forms.Timer timerAutoRun;
        private System.Windows.Forms.PictureBox picBoxProduction;
        /// <summary>
        /// A single icon shared by the firmware, progress, failed and finish pages; each Adjust
        /// method and btnNext_Click re-parents and repositions it.
        /// </summary>
        private System.Windows.Forms.PictureBox picBoxWarningIcon;
        private System.Windows.Forms.Label labelBundleInfo;
        private System.Windows.Forms.LinkLabel linkLabelURL;
        private System.Windows.Forms.Label labelBundleCurntImgVersion;
        private System.Windows.Forms.Label labelBundleUpdateVersion;
        /// <summary>
        /// Not part of pageFlow; MyErrorHandle selects it for unrecognized results, and Next there
        /// means Retry.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageUpgradeFailed;
        private System.Windows.Forms.Label labelRecoveryStp;
        private System.Windows.Forms.Label labelRecoveryTag;
        private System.Windows.Forms.Label labelUpdateVersion;
        private System.Windows.Forms.Label labelCurntImgVersion;
    }
}
