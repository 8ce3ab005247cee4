// Stand-in for the phone on the USB cable and for the flashing that the real components do on it.
// Shared by the QPD stand-in (QPDCMPLib.cs) and the RomUpdate stand-in (ROMUPDATESVRLib.cs), which
// compile this file in. The phone is phone.txt beside the stand-in assemblies; an image is a small
// text file; both hold "key=value" lines (README.md names each key).
namespace StandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class KeyValueFile
    {
        private readonly string path;
        private readonly List<string> lines;

        public KeyValueFile(string path)
        {
            this.path = path;
            this.lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : null;
        }

        public static KeyValueFile Phone()
        {
            return new KeyValueFile(Path.Combine(Path.GetDirectoryName(typeof(KeyValueFile).Assembly.Location), "phone.txt"));
        }

        public bool Exists
        {
            get { return lines != null; }
        }

        public string this[string key]
        {
            get
            {
                int index = Find(key);
                return index < 0 ? "" : lines[index].Substring(key.Length + 1).Trim();
            }
            set
            {
                int index = Find(key);
                if (index < 0)
                    lines.Add(key + "=" + value);
                else
                    lines[index] = key + "=" + value;
            }
        }

        public void Save()
        {
            File.WriteAllLines(path, lines.ToArray());
        }

        private int Find(string key)
        {
            for (int i = 0; lines != null && i < lines.Count; i++)
            {
                if (lines[i].StartsWith(key + "="))
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// One download: the checks when it starts, a step on each progress poll, and at the end the
    /// image's PID and version written into the phone with the effects of the parameters.
    /// </summary>
    internal class FlashJob
    {
        // Parameter ids, numbered as the QPD component numbers them; the RomUpdate stand-in takes the same.
        public const int PARAM_IMAGE_TYPE = 0, PARAM_BACKUP = 1, PARAM_ERASE_FLASH = 2, PARAM_USER = 48,
            PARAM_EXCLUDE_USER_DATA = 50, PARAM_ALLOW_DOWNGRADE = 51, PARAM_SKIP_PID_DATA = 53;

        public const long RESULT_CANCEL = 16, RESULT_NO_DEVICE = 50701, RESULT_BATT_LEVEL_LOW = 50705,
            RESULT_INVALID_IMAGE = 50706, RESULT_NOT_ALLOW_DOWNGRADE = 50712, RESULT_PLATFORM_NOT_MATCH = 50713,
            RESULT_DEVICE_LOST = 50714, RESULT_NO_DOWNLOAD_MODE = 50715, RESULT_INVALID_IMAGE_PATH = 50717,
            RESULT_ACCESS_PATH = 50719;

        private const int MIN_BATTERY = 20;
        private const int STEP = 4;

        private readonly Dictionary<int, int> parameters = new Dictionary<int, int>();
        private readonly Dictionary<string, string> answers = new Dictionary<string, string>();
        private KeyValueFile image;
        private bool running;
        private int percentage;

        public bool Finished { get; private set; }
        public long Result { get; private set; }
        public int Percentage { get { return percentage; } }
        public string Detail { get; private set; }

        public FlashJob()
        {
            Detail = "";
        }

        public string Message
        {
            get
            {
                if (!Finished)
                    return "";
                return Result == 0 ? "Download success" : string.Format("Download fail (0x{0:X4})", Result);
            }
        }

        public void SetParam(int id, int value)
        {
            parameters[id] = value;
        }

        public int Param(int id)
        {
            int value;
            return parameters.TryGetValue(id, out value) ? value : 0;
        }

        public long SetImage(string imagePath)
        {
            image = new KeyValueFile(imagePath);
            if (!image.Exists)
                return RESULT_INVALID_IMAGE_PATH;
            return image["platform"] == "" || image["version"] == "" ? RESULT_INVALID_IMAGE : 0;
        }

        /// <summary>
        /// Starts the download; askUser lets a component ask the user about the phone and the
        /// image first (the QPD stand-in does), recording answers to write into the phone.
        /// </summary>
        public long Start(Func<KeyValueFile, KeyValueFile, IDictionary<string, string>, long> askUser)
        {
            percentage = 0;
            answers.Clear();
            Finished = false;
            Detail = "";
            KeyValueFile phone = KeyValueFile.Phone();
            long result = image == null ? RESULT_INVALID_IMAGE_PATH : (phone["attached"] != "1" ? RESULT_NO_DEVICE : 0);
            if (result == 0 && askUser != null)
                result = askUser(phone, image, answers);
            if (result != 0)
                End(result);
            running = result == 0;
            return result;
        }

        public void Stop()
        {
            running = false;
        }

        public static int DeviceStatus()
        {
            KeyValueFile phone = KeyValueFile.Phone();
            return phone["attached"] != "1" ? 0 : (phone["mode"] == "download" ? 2 : 1);
        }

        public static bool IsOlder(string imageVersion, string phoneVersion)
        {
            return string.CompareOrdinal(imageVersion, phoneVersion) < 0;
        }

        public static string Sku(string version)
        {
            string[] fields = version.Split('_');
            return fields.Length >= 5 ? fields[3] + "_" + fields[4] : "";
        }

        /// <summary>
        /// One step of the download, taken on each progress poll; the phone is read anew each time,
        /// so unplugging it in the file fails the download.
        /// </summary>
        public void Poll()
        {
            if (!running || Finished)
                return;

            KeyValueFile phone = KeyValueFile.Phone();
            if (phone["attached"] != "1")
            {
                End(RESULT_DEVICE_LOST);
                return;
            }
            if (percentage == 0)
            {
                long result = Check(phone);
                if (result != 0)
                {
                    End(result);
                    return;
                }
                phone["mode"] = "download";
                phone.Save();
            }

            percentage += STEP;
            Detail = (percentage == STEP && Param(PARAM_ERASE_FLASH) != 0) ? "Erasing flash" : string.Format("Downloading {0}%", percentage);
            if (percentage >= 100)
            {
                Write(phone);
                End(0);
            }
        }

        private long Check(KeyValueFile phone)
        {
            string family;
            switch (image["platform"])
            {
                case "Q1":
                case "XML": family = "QC"; break;
                case "S1": family = "NXP"; break;
                case "M0": family = "MAR"; break;
                default: family = image["platform"]; break;
            }
            int battery;
            if (family != phone["family"])
                return RESULT_PLATFORM_NOT_MATCH;
            if (int.TryParse(phone["battery"], out battery) && battery < MIN_BATTERY)
                return RESULT_BATT_LEVEL_LOW;
            if (IsOlder(image["version"], phone["version"]) && Param(PARAM_ALLOW_DOWNGRADE) == 0)
                return RESULT_NOT_ALLOW_DOWNGRADE;
            if (phone["mode"] != "download" && phone["autodownload"] == "0")
                return RESULT_NO_DOWNLOAD_MODE;
            return 0;
        }

        private void Write(KeyValueFile phone)
        {
            foreach (KeyValuePair<string, string> answer in answers)
                phone[answer.Key] = answer.Value;
            if (Param(PARAM_BACKUP) != 0)
                phone["backup"] = phone["userdata"];
            if (Param(PARAM_ERASE_FLASH) != 0 || Param(PARAM_EXCLUDE_USER_DATA) != 0)
                phone["userdata"] = "";
            if (Param(PARAM_SKIP_PID_DATA) == 0)
                phone["pid"] = image["pid"];
            string[] users = { "EndUser", "Operator", "RD" };
            int user = Param(PARAM_USER);
            phone["lastuser"] = user >= 0 && user < users.Length ? users[user] : user.ToString();
            phone["lastimagetype"] = Param(PARAM_IMAGE_TYPE) == 1 ? "NB0" : "MLF";
            phone["version"] = image["version"];
            phone["mode"] = "normal";
            phone.Save();
        }

        private void End(long result)
        {
            Result = result;
            Finished = true;
            running = false;
            Detail = Message;
        }
    }
}
