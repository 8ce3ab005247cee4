namespace SoftwareUpdateTool
{
    /// <summary>
    /// The PID and software version of a phone or an image. The PID "Model-Channel-Customer-HwVersion"
    /// (e.g. "T500-01-EUU-A1", 'X' a wildcard when compared) is split into its fields; the version is
    /// kept whole ('_'-separated, e.g. "ALRIRIO_T500_3A_00WW_001_EUU").
    /// </summary>
    internal class PhoneInformation
    {
        public PhoneInformation()
            : this(string.Empty, string.Empty)
        {
        }

        public PhoneInformation(string pid, string version)
        {
            string[] fields = (pid + "---").Split('-');
            Model = fields[0];
            Channel = fields[1];
            Customer = fields[2];
            HwVersion = fields[3];
            SwVersion = version;
        }

        public string Model { get; private set; }
        public string Channel { get; private set; }
        public string Customer { get; private set; }
        public string HwVersion { get; private set; }
        public string SwVersion { get; private set; }

        public void Clear()
        {
            Model = Channel = Customer = HwVersion = SwVersion = string.Empty;
        }
    }
}
