namespace SoftwareUpdateTool
{
    using System.IO;
    using System.Windows.Forms;
    using MyCommonFunction;

    /// <summary>
    /// The update options a profile offers in the option list. DoEraseUserData and DoSkipPidData
    /// are not offered: config.ini turns them on for every update.
    /// </summary>
    internal class OptionFilter
    {
        private const string SECTION = "Option";

        public OptionFilter(bool backup, bool eraseFlash, bool fatalError, bool eraseUserData)
        {
            Backup = backup;
            EraseFlash = eraseFlash;
            FatalError = fatalError;
            EraseUserData = eraseUserData;
            string configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "config.ini");
            DoEraseUserData = Common.ReadIniString(SECTION, "DoEraseUserData", configFile) == "1";
            DoSkipPidData = Common.ReadIniString(SECTION, "DoSkipPidData", configFile) == "1";
        }

        public bool Backup { get; set; }
        public bool EraseFlash { get; private set; }
        public bool FatalError { get; private set; }
        public bool EraseUserData { get; private set; }
        public bool DoEraseUserData { get; private set; }
        public bool DoSkipPidData { get; private set; }
    }
}
