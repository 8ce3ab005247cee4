/*
 * Loads the tool's settings from config.ini, which sits in the same folder as the tool.
 * CreateToolParam reads the Profile key once to pick a ToolParam subclass. Every other setting is
 * read again on each property access through ReadSetting, so edits to the file show up on the next
 * read. The user and the OptionFilter are the only state kept. The virtual titles, version and
 * background are the RD defaults, and a profile subclass can replace them.
 */
namespace SoftwareUpdateTool
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using MyCommonFunction;
    using SoftwareUpdateTool.Param;
    using SoftwareUpdateTool.Properties;

    /// <summary>
    /// The tool's settings from config.ini beside the tool, and the in-house (RD) profile; the
    /// classes in Param/ are the profiles that config.ini can name instead.
    /// </summary>
    internal class ToolParam
    {
        /// <summary>
        /// Profile and every other key are read from this section of config.ini.
        /// </summary>
        private const string SECTION = "Setting";

        /// <summary>
        /// Handed to the flashing components as an int.
        /// </summary>
        public enum User
        {
            /// <summary>
            /// These are handed on as ints, so EndUser is 0, Operator 1 and RD 2; reordering them
            /// changes what the components receive.
            /// </summary>
            EndUser,
            Operator,
            RD,
        }

        /// <summary>
        /// Protected so that a profile subclass can set its own user and filter after this base
        /// constructor has run.
        /// </summary>
        protected User toolUser;
        protected OptionFilter optionFilter;
        private readonly string toolFolder;

        /// <summary>
        /// The Profile value must match one of the three names exactly. Any other result, including
        /// none, falls back to the RD profile built by the base constructor.
        /// </summary>
        public static ToolParam CreateToolParam(string toolPath)
        {
            string configFile = Path.Combine(Path.GetDirectoryName(toolPath), "config.ini");
            switch (Common.ReadIniString(SECTION, "Profile", configFile))
            {
                case "Zalvimex":
                    return new ParamEndUserZalvimex(toolPath);
                case "Galvorio":
                    return new ParamOperatorGalvorio(toolPath);
                case "Torlalio":
                    return new ParamOperatorTorlalio(toolPath);
                default:
                    return new ToolParam(toolPath);
            }
        }

        /// <summary>
        /// toolPath is the tool's file path, and only its folder is kept. The RD profile builds its
        /// OptionFilter with every argument true.
        /// </summary>
        public ToolParam(string toolPath)
        {
            toolFolder = Path.GetDirectoryName(toolPath);
            toolUser = User.RD;
            optionFilter = new OptionFilter(true, true, true, true);
        }

        public string ToolFolder
        {
            get { return toolFolder; }
        }

        public User ToolUser
        {
            get { return toolUser; }
        }

        public OptionFilter Option
        {
            get { return optionFilter; }
        }

        /// <summary>
        /// The image named in config.ini, relative to the tool folder; empty when none is named.
        /// </summary>
        public string BundledImage
        {
            get
            {
                string image = ReadSetting("BundledImage");
                // With BundledImage=images\alririo_t500.mlf this gives the tool folder plus
                // images\alririo_t500.mlf. Path.Combine returns an absolute name unchanged.
                return string.IsNullOrEmpty(image) ? string.Empty : Path.Combine(toolFolder, image);
            }
        }

        public bool BundledImageExist
        {
            // Each use of BundledImage rereads config.ini, so this reads the file twice. The
            // length test keeps an unset image from ever counting as present.
            get { return BundledImage.Length > 0 && File.Exists(BundledImage); }
        }

        public string MailSlot
        {
            get { return ReadSetting("MailSlot"); }
        }

        public bool DisplayDetailMessage
        {
            // As with every flag here, only the exact text 1 turns it on; true, yes or 01 all read
            // as off.
            get { return ReadSetting("DisplayDetailMessage") == "1"; }
        }

        public bool AllowDowngrade
        {
            get { return ReadSetting("AllowDowngrade") == "1"; }
        }

        public bool OneClickFlow
        {
            get { return ReadSetting("OneClickFlow") == "1"; }
        }

        public bool AutoTest
        {
            get { return ReadSetting("AutoTest") == "1"; }
        }

        public int AutoTestInterval
        {
            get
            {
                int interval;
                // A missing or non-numeric value gives 0.
                return int.TryParse(ReadSetting("AutoTestInterval"), out interval) ? interval : 0;
            }
        }

        public bool UpdateCounter
        {
            get { return ReadSetting("UpdateCounter") == "1"; }
        }

        public bool EnableLabelStep
        {
            get { return ReadSetting("EnableLabelStep") == "1"; }
        }

        public virtual string ToolVersion
        {
            get { return "V" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3); }
        }

        /// <summary>
        /// Virtual, like the title and background members after it, so a profile can supply its own
        /// text in place of the RD one.
        /// </summary>
        public virtual string ToolUserTitle
        {
            get { return "(RD)"; }
        }

        public virtual string AlririoUserTitle
        {
            get { return "RD"; }
        }

        public virtual Image BackgroundImage
        {
            get { return Resources.BackMain; }
        }

        public void EnableBackupOption()
        {
            // Sets Backup on the same OptionFilter instance that Option returns, so a caller
            // already holding it sees the change.
            optionFilter.Backup = true;
        }

        private string ReadSetting(string key)
        {
            // Nothing is cached here, so every call opens the file again.
            return Common.ReadIniString(SECTION, key, Path.Combine(toolFolder, "config.ini"));
        }
    }
}
