/*
 * Drives firmware download through the QPDCMPLib component, held as one instance per object.
 * StartUpdate configures the component, loads it and begins the download; the caller then polls
 * FetchProgress, which picks its progress call by the image type SetParams recorded at start.
 * PollingDlPortStatus loads the component only long enough to read the device status. The
 * constructor registers the component's dialog callbacks with UserInterAction handlers, and
 * SetOption writes the user's option choices as on/off parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QPDCMPLib;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SoftwareUpdateTool
{
    class ProductQc : Product
    {
        /// <summary>
        /// Parameter IDs passed to the component's SetParam and GetVarValue.
        /// </summary>
        private const int QPD_SET_UIMG_TYPE = 0;
        private const int QPD_SET_BACKUP = 1;
        private const int QPD_SET_ERASE_FLASH = 2;
        private const int QPD_SET_DBG_FATAL_ERR = 4;
        private const int QPD_SET_USER = 48;
        private const int QPD_SET_EXCLUDE_USER_DATA = 50;
        private const int QPD_SET_ALLOW_DOWNGRADE = 51;
        private const int QPD_SET_BUNDLED_IMG = 52;
        private const int QPD_SET_SKIP_PID_DATA = 53;
        private const uint QPD_GET_PARAM_DEVICE_STATUS = 49;

        /// <summary>
        /// Result codes this class returns itself: COMPWARE_METHOD_FAIL for any caught exception,
        /// QPD_INVALID_DATA for an unhandled image type in FetchProgress, QPD_BAD_IMAGE for an
        /// unparsable failure message, and QPD_NOT_SUPPORT from SetParams.
        /// </summary>
        private const long COMPWARE_METHOD_FAIL = 12303;
        private const long QPD_INVALID_DATA = 268435466;
        private const long QPD_BAD_IMAGE = 17;
        private const long QPD_NOT_SUPPORT = 50717;

        /// <summary>
        /// Every method here works on this one component instance, and ProductQcXml inherits it.
        /// </summary>
        protected CQpdAlg update = new CQpdAlgClass();
        /// <summary>
        /// Set by SetParams at each start and read by FetchProgress to choose its progress call. It
        /// stays UNKNOEN_TYPE until the first start reaches SetParams.
        /// </summary>
        protected QpdUiType updateType;

        public ProductQc(ToolParam toolParam) : base(toolParam)
        {
            updateType = QpdUiType.UNKNOEN_TYPE;
            SetUserInteractions();
        }

        #region Import Dll API
        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowEnterImeiDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowReEnterImeiDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowReBuildNvDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowModelNotMatchDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowEnterSpcDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowReEnterSpcDialog(MulticastDelegate callback);

        [DllImport("QpdCmp.dll")]
        public static extern void SetCallBackShowWarningDialog(MulticastDelegate callback);
        #endregion

        /// <summary>
        /// The steps run in a fixed order and stop at the first nonzero code. That code is
        /// returned, with the component's current message saved in lastErrMsg. UnloadDll is called
        /// only for failures from InitDll onward. Zero means the download began, and progress and
        /// completion are then read through FetchProgress.
        /// </summary>
        public override long StartUpdate(string imagePath)
        {
            try
            {
                update.SetParam(QPD_SET_USER, (int)toolParam.ToolUser);
                update.SetParam(QPD_SET_BUNDLED_IMG, toolParam.BundledImageExist ? 1 : 0);

                string log;
                long result = 0;
                if ((result = update.InitMailSlot(toolParam.MailSlot, out log)) != 0)
                {
                    lastErrMsg = FetchMessage();
                    return result;
                }

                // Counts attempts that got past mail slot setup, not successful downloads.
                runCount++;

                // Has to run before FetchProgress is polled for this run, because it sets the
                // image type that FetchProgress branches on.
                if ((result = SetParams(imagePath)) != 0)
                {
                    lastErrMsg = FetchMessage();
                    return result;
                }
                if ((result = update.SetFirmware(imagePath)) != 0)
                {
                    lastErrMsg = FetchMessage();
                    return result;
                }
                if ((result = update.InitDll(toolParam.ToolFolder + @"\")) != 0)
                {
                    update.UnloadDll();
                    lastErrMsg = FetchMessage();
                    return result;
                }
                if ((result = update.StartDownload()) != 0)
                {
                    update.UnloadDll();
                    lastErrMsg = FetchMessage();
                    return result;
                }
                return result;
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        /// <summary>
        /// Returns the component's own stop code; only an exception is mapped to
        /// COMPWARE_METHOD_FAIL.
        /// </summary>
        public override long StopUpdate()
        {
            try
            {
                return update.StopDownload();
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        /// <summary>
        /// Both handled types return true. They set result to zero unless the message contains the
        /// lowercase text "fail", in which case the hex code inside the message is parsed. For
        /// example, "fail (0x1A)" gives 26, while a message with only "FAIL" is not matched and
        /// gives zero.
        /// </summary>
        public override bool FetchProgress(out bool finish, out long result, out string message, out int percentage, out string detailMessage)
        {
            int finishFlag;
            ushort uiPercentage;
            string szDetailMessage;
            switch (updateType)
            {
                case QpdUiType.UNKNOEN_TYPE:
                    string szmessage;
                    ushort uiErrorCode;

                    update.GetProgress(out finishFlag, out uiPercentage, out szDetailMessage, out uiErrorCode, out szmessage);
                    finish = (finishFlag == 1);
                    message = szmessage;
                    detailMessage = szDetailMessage;
                    percentage = uiPercentage;
                    result = (message.Contains("fail")) ? RetrieveErrorCode(message) : 0x00000000;
                    return true;
                // For NB0 images the detail text also serves as the message. detailMessage is
                // blanked unless DisplayDetailMessage is set.
                case QpdUiType.NB0_TYPE:
                    update.RUT_GetProgress(out finishFlag, out uiPercentage, out szDetailMessage);
                    finish = (finishFlag == 1);
                    message = szDetailMessage;
                    detailMessage = toolParam.DisplayDetailMessage ? szDetailMessage : "";
                    percentage = uiPercentage;
                    result = (message.Contains("fail")) ? RetrieveErrorCode(message) : 0x00000000;
                    return true;
            }

            // Reached only for an updateType outside the two handled cases. Returning false makes
            // FetchMessage give an empty string.
            finish = false;
            result = QPD_INVALID_DATA;
            message = "";
            detailMessage = "";
            percentage = 0;
            return false;
        }

        /// <summary>
        /// Opens the component only to read the device status, then unloads it; as StartUpdate does,
        /// it also unloads after an InitDll failure.
        /// </summary>
        public override long PollingDlPortStatus()
        {
            try
            {
                // Only the user parameter is set here; the bundled-image, image-type and downgrade
                // parameters are not.
                update.SetParam(QPD_SET_USER, (int)toolParam.ToolUser);
                string log;
                long result = 0;
                if ((result = update.InitMailSlot(toolParam.MailSlot, out log)) != 0)
                {
                    // Fixed texts are stored here, not the component's progress message that
                    // StartUpdate saves.
                    lastErrMsg = "InitMailSlot return fails...";
                    return result;
                }
                runCount++;
                if ((result = update.InitDll(toolParam.ToolFolder + @"\")) != 0)
                {
                    update.UnloadDll();
                    lastErrMsg = "InitDll return fails...";
                    return result;
                }
                int qResult;
                // The return code of GetVarValue is not checked. The status value it writes is
                // what this method returns, so the caller gets a status and an error code through
                // the same value.
                update.GetVarValue(QPD_GET_PARAM_DEVICE_STATUS, out qResult);
                result = qResult;
                update.UnloadDll();
                return result;
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        /// <summary>
        /// Every option is written on each call: those in the list as 1 and all others as 0, so an
        /// empty list switches all five off. ERASE_USER_DATA is written to the
        /// QPD_SET_EXCLUDE_USER_DATA parameter.
        /// </summary>
        public override void SetOption(List<ProductOptions> options)
        {
            update.SetParam(QPD_SET_BACKUP, options.Contains(ProductOptions.BACKUP_SETTINGS) ? 1 : 0);
            update.SetParam(QPD_SET_ERASE_FLASH, options.Contains(ProductOptions.ERASE_FLASH) ? 1 : 0);
            update.SetParam(QPD_SET_DBG_FATAL_ERR, options.Contains(ProductOptions.DEBUG_FATAL_ERROR) ? 1 : 0);
            update.SetParam(QPD_SET_EXCLUDE_USER_DATA, options.Contains(ProductOptions.ERASE_USER_DATA) ? 1 : 0);
            update.SetParam(QPD_SET_SKIP_PID_DATA, options.Contains(ProductOptions.SKIP_PID_DATA) ? 1 : 0);
        }

        /// <summary>
        /// ERASE_FLASH is offered only for images that JudgeQpdUiType does not class as NB0.
        /// SKIP_PID_DATA and any other unlisted option give false here, although SetOption writes
        /// SKIP_PID_DATA.
        /// </summary>
        public override bool HasOption(string imagePath, ProductOptions option)
        {
            if (option == ProductOptions.BACKUP_SETTINGS && toolParam.Option.Backup)
                return true;
            if (option == ProductOptions.ERASE_FLASH && toolParam.Option.EraseFlash && QpdUiType.UNKNOEN_TYPE == JudgeQpdUiType(imagePath))
                return true;
            if (option == ProductOptions.DEBUG_FATAL_ERROR && toolParam.Option.FatalError)
                return true;
            if (option == ProductOptions.ERASE_USER_DATA && toolParam.Option.EraseUserData)
                return true;

            return false;
        }

        /// <summary>
        /// Takes the hex digits between "0x" and the next ")", e.g. "fail (0x1A)" gives 26; if
        /// either marker or the digits are missing, it returns QPD_BAD_IMAGE.
        /// </summary>
        private long RetrieveErrorCode(string message)
        {
            int pos1 = message.IndexOf("0x");
            if (pos1 == -1)
                return QPD_BAD_IMAGE;
            
            pos1 += "0x".Length;
            int pos2 = message.IndexOf(")", pos1);
            if (pos2 == -1)
                return QPD_BAD_IMAGE;

            // Moves pos2 onto the last hex digit. For "fail (0x1A)", pos1 becomes 8, pos2 goes
            // from 10 to 9, and the substring of length 2 is "1A".
            pos2 -= ")".Length;

            // Non-hex text or an empty span, such as "0x)", is a bad image too.
            long code;
            return Int64.TryParse(message.Substring(pos1, pos2 - pos1 + 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code) ? code : QPD_BAD_IMAGE;
        }

        /// <summary>
        /// Records the image type for FetchProgress and sends it to the component along with the
        /// downgrade setting. It returns QPD_NOT_SUPPORT for a type outside the two handled cases.
        /// </summary>
        private long SetParams(string imagePath)
        {
            long result = 0;

            updateType = JudgeQpdUiType(imagePath);
            switch (updateType)
            {
                case QpdUiType.UNKNOEN_TYPE:
                    update.SetParam(QPD_SET_UIMG_TYPE, (int)updateType);
                    // Non-NB0 images always allow downgrade; only NB0 images follow the
                    // AllowDowngrade setting.
                    update.SetParam(QPD_SET_ALLOW_DOWNGRADE, 1);
                    break;
                case QpdUiType.NB0_TYPE:
                    update.SetParam(QPD_SET_UIMG_TYPE, (int)updateType);
                    update.SetParam(QPD_SET_ALLOW_DOWNGRADE, toolParam.AllowDowngrade ? 1 : 0);
                    break;

                default:
                    result = QPD_NOT_SUPPORT;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Keeping the delegates in fields keeps them reachable for the garbage collector as long
        /// as this object is, which the native callbacks registered with them rely on.
        /// </summary>
        private ShowEnterImeiDialogDelegate showEnterImeiDialogDelegate;
        private ShowReEnterImeiDialogDelegate showReEnterImeiDialogDelegate;
        private ShowReBuildNvDialogDelegate showReBuildNvDialogDelegate;
        private ShowModelNotMatchDialogDelegate showModelNotMatchDialogDelegate;
        private ShowEnterSpcDialogDelegate showEnterSpcDialogDelegate;
        private ShowReEnterSpcDialogDelegate showReEnterSpcDialogDelegate;
        private ShowWarningDialogDelegate showWarningDialogDelegate;

        /// <summary>
        /// Pairs each native dialog callback with its UserInterAction handler. It runs on every
        /// ProductQc construction, and ProductQcXml's construction runs it too.
        /// </summary>
        private void SetUserInteractions()
        {
            showEnterImeiDialogDelegate = new ShowEnterImeiDialogDelegate(UserInterAction.ShowEnterImeiDialog);
            SetCallBackShowEnterImeiDialog(showEnterImeiDialogDelegate);

            showReEnterImeiDialogDelegate = new ShowReEnterImeiDialogDelegate(UserInterAction.ShowReEnterImeiDialog);
            SetCallBackShowReEnterImeiDialog(showReEnterImeiDialogDelegate);

            showReBuildNvDialogDelegate = new ShowReBuildNvDialogDelegate(UserInterAction.ShowReBuildNvDialog);
            SetCallBackShowReBuildNvDialog(showReBuildNvDialogDelegate);

            showModelNotMatchDialogDelegate = new ShowModelNotMatchDialogDelegate(UserInterAction.ShowModelNotMatchDialog);
            SetCallBackShowModelNotMatchDialog(showModelNotMatchDialogDelegate);

            showEnterSpcDialogDelegate = new ShowEnterSpcDialogDelegate(UserInterAction.ShowEnterSpcDialog);
            SetCallBackShowEnterSpcDialog(showEnterSpcDialogDelegate);

            showReEnterSpcDialogDelegate = new ShowReEnterSpcDialogDelegate(UserInterAction.ShowReEnterSpcDialog);
            SetCallBackShowReEnterSpcDialog(showReEnterSpcDialogDelegate);

            showWarningDialogDelegate = new ShowWarningDialogDelegate(UserInterAction.ShowWarningDialog);
            SetCallBackShowWarningDialog(showWarningDialogDelegate);
        }
    }
}
