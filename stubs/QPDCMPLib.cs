// Stand-in for the interop assembly of the QPD flashing component (a COM object driving a real
// phone). It flashes the stand-in phone (StandInPhone.cs) and, as the real component does, asks the
// user through the dialog callbacks that the program registered with QpdCmp.dll.
namespace QPDCMPLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using StandIn;

    public interface CQpdAlg
    {
        int SetParam(int id, int value);
        int InitMailSlot(string name, out string log);
        int SetFirmware(string imagePath);
        int InitDll(string folder);
        int UnloadDll();
        int StartDownload();
        int StopDownload();
        void GetProgress(out int finish, out ushort percentage, out string detail, out ushort errorCode, out string message);
        void RUT_GetProgress(out int finish, out ushort percentage, out string detail);
        void GetVarValue(uint id, out int value);
    }

    public class CQpdAlgClass : CQpdAlg
    {
        private const uint GET_PARAM_DEVICE_STATUS = 49;
        private const int ENTER_IMEI = 0, REENTER_IMEI = 1, ENTER_SPC = 4, REENTER_SPC = 5;
        private const int WARNING_SKU_NOT_MATCH = 1, WARNING_DOWNGRADE = 2;
        private const int DIALOG_OK = 1, DIALOG_RETRY = 4, DIALOG_IGNORE = 5;
        private const int TEXT_SIZE = 64;

        private readonly FlashJob job = new FlashJob();

        [DllImport("QpdCmp.dll")]
        private static extern int CallTextInputDialog(int dialog, StringBuilder buffer, int size);

        [DllImport("QpdCmp.dll")]
        private static extern int CallReBuildNvDialog(string imei);

        [DllImport("QpdCmp.dll")]
        private static extern int CallModelNotMatchDialog();

        [DllImport("QpdCmp.dll")]
        private static extern int CallWarningDialog(int caseId);

        public int SetParam(int id, int value)
        {
            job.SetParam(id, value);
            return 0;
        }

        public int InitMailSlot(string name, out string log)
        {
            log = string.IsNullOrEmpty(name) ? "No mail slot name" : "Mail slot " + name;
            return string.IsNullOrEmpty(name) ? 1 : 0;
        }

        public int SetFirmware(string imagePath)
        {
            return (int)job.SetImage(imagePath);
        }

        public int InitDll(string folder)
        {
            return Directory.Exists(folder) ? 0 : (int)FlashJob.RESULT_ACCESS_PATH;
        }

        public int UnloadDll()
        {
            return 0;
        }

        public int StartDownload()
        {
            return (int)job.Start(AskUser);
        }

        public int StopDownload()
        {
            job.Stop();
            return 0;
        }

        public void GetProgress(out int finish, out ushort percentage, out string detail, out ushort errorCode, out string message)
        {
            job.Poll();
            finish = job.Finished ? 1 : 0;
            percentage = (ushort)job.Percentage;
            detail = job.Detail;
            errorCode = (ushort)(job.Result & 0xFFFF);
            message = job.Message;
        }

        public void RUT_GetProgress(out int finish, out ushort percentage, out string detail)
        {
            job.Poll();
            finish = job.Finished ? 1 : 0;
            percentage = (ushort)job.Percentage;
            detail = job.Detail;
        }

        public void GetVarValue(uint id, out int value)
        {
            value = id == GET_PARAM_DEVICE_STATUS ? FlashJob.DeviceStatus() : 0;
        }

        /// <summary>
        /// What the component asks before it downloads: a model that differs, an SPC lock, a
        /// missing IMEI, lost NV, another SKU, an older version. Any Cancel ends with 16.
        /// </summary>
        private long AskUser(KeyValueFile phone, KeyValueFile image, IDictionary<string, string> answers)
        {
            string phoneModel = phone["pid"].Split('-')[0];
            if (phoneModel != "" && phoneModel != image["pid"].Split('-')[0] && CallModelNotMatchDialog() != DIALOG_OK)
                return FlashJob.RESULT_CANCEL;

            if (phone["spc"] != "")
            {
                StringBuilder spc = new StringBuilder(TEXT_SIZE);
                int dialog = ENTER_SPC;
                while (true)
                {
                    spc.Length = 0;
                    if (CallTextInputDialog(dialog, spc, spc.Capacity) != DIALOG_RETRY)
                        return FlashJob.RESULT_CANCEL;
                    if (spc.ToString() == phone["spc"])
                        break;
                    dialog = REENTER_SPC;
                }
                answers["spc"] = "";
            }

            string imei = phone["imei"];
            while (imei == "")
            {
                StringBuilder first = new StringBuilder(TEXT_SIZE);
                int answer = CallTextInputDialog(ENTER_IMEI, first, first.Capacity);
                if (answer == DIALOG_IGNORE)
                    break;
                StringBuilder again = new StringBuilder(TEXT_SIZE);
                if (answer != DIALOG_RETRY || CallTextInputDialog(REENTER_IMEI, again, again.Capacity) != DIALOG_RETRY)
                    return FlashJob.RESULT_CANCEL;
                if (first.ToString() == again.ToString())
                    answers["imei"] = imei = first.ToString();
            }

            if (phone["nv"] == "lost")
            {
                CallReBuildNvDialog(imei);
                answers["nv"] = "ok";
            }

            if (FlashJob.Sku(phone["version"]) != FlashJob.Sku(image["version"]) && CallWarningDialog(WARNING_SKU_NOT_MATCH) != DIALOG_OK)
                return FlashJob.RESULT_CANCEL;
            if (FlashJob.IsOlder(image["version"], phone["version"]) && job.Param(FlashJob.PARAM_ALLOW_DOWNGRADE) != 0 && CallWarningDialog(WARNING_DOWNGRADE) != DIALOG_OK)
                return FlashJob.RESULT_CANCEL;
            return 0;
        }
    }
}
