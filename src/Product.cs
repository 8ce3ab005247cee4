/*
 * Picks the flashing backend for an image or a connected device, and defines what each backend
 * must do: start, stop, poll progress and the download port, and set options. Five shared backend
 * instances are created on the first GetProduct call. The image overload picks one by the platform
 * string the native bridge reads from the image; the device overload picks one by the device's
 * flags. The base class also reads model and version information from an image through native
 * calls, and creates the log folder.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace SoftwareUpdateTool
{
    abstract class Product
    {
        protected ToolParam toolParam;
        /// <summary>
        /// ProductQc raises this each time a start or port poll gets past mail slot setup, whether
        /// or not the later steps succeed.
        /// </summary>
        protected int runCount;
        protected string logFolder;
        /// <summary>
        /// Empty from construction until a backend records a failure message.
        /// </summary>
        protected string lastErrMsg;

        /// <summary>
        /// One shared instance per backend kind. CreateProducts builds each one only while it is
        /// null, so the instances keep the ToolParam of the first GetProduct call.
        /// </summary>
        private static ProductQc productQc;
        private static ProductQcXml productQcXml;
        private static ProductNxp productNxp;
        private static ProductMar productMar;
        private static ProductNvd productNvd;

        abstract public long StartUpdate(string imagePath);
        abstract public long StopUpdate();
        abstract public bool FetchProgress(out bool finish, out long result, out string message, out int percentage, out string detailMessage);
        abstract public long PollingDlPortStatus();
        abstract public void SetOption(List<ProductOptions> options);
        abstract public Boolean HasOption(string imagePath, ProductOptions option);

        [DllImport("ServiceBridgeDll.dll")]
        public static extern int GetPlatform(string imagePath, StringBuilder platform, int platformSize);

        [DllImport("ServiceBridgeDll.dll")]
        protected static extern int LoadPidinfo(string imagePath, StringBuilder pid, int pidSize, StringBuilder version, int versionSize);

        [DllImport("ServiceBridgeDll.dll")]
        protected static extern int ReadPidinfo(string imagePath, StringBuilder pid, int pidSize, StringBuilder version, int versionSize);

        [DllImport("DataLogDll.dll")]
        protected static extern void SetSutDataLogFilePath(String logPath);

        protected Product(ToolParam toolParam)
        {
            lastErrMsg = "";
            this.toolParam = toolParam;
            this.runCount = 0;
            // Uses the drive letter of the system directory, e.g. "C:" from "C:\Windows\system32",
            // giving "C:\LogData\RUT\"; where there is no system directory, the root folder.
            logFolder = string.Format(@"{0}\LogData\RUT\", Environment.SystemDirectory.Split('\\')[0]);
            Directory.CreateDirectory(logFolder);
        }

        /// <summary>
        /// The platform must match one of the listed strings exactly and case-sensitively; for
        /// example, "S1" gives the Nxp backend and "s1" gives null. The native return code goes to
        /// result whatever the platform text is, so a null product with a zero result means an
        /// unrecognized platform.
        /// </summary>
        public static Product GetProduct(ToolParam toolParam, string imagePath, out long result)
        {
            CreateProducts(toolParam);

            StringBuilder sb = new StringBuilder(500);
            result = GetPlatform(imagePath, sb, sb.Capacity);
            if (sb.ToString() == "Q1")
                return productQc;
            if (sb.ToString() == "XML")
                return productQcXml;
            if (sb.ToString() == "S1")
                return productNxp;
            if (sb.ToString() == "M0")
                return productMar;
            if (sb.ToString() == "NVD")
                return productNvd;

            return null;
        }

        /// <summary>
        /// Flags are checked in a fixed order, Qc before Nxp, Mar and Nvd, so a device with several
        /// flags set gets the first match. The XML backend is never returned here.
        /// </summary>
        public static Product GetProduct(ToolParam toolParam, MyDevice device)
        {
            CreateProducts(toolParam);
            if (device.QcDevices)
                return productQc;
            if (device.NxpDevices)
                return productNxp;
            if (device.MarDevices)
                return productMar;
            if (device.NvdDevices)
                return productNvd;

            return null;
        }

        /// <summary>
        /// Runs a full progress query and keeps only its message, or returns an empty string when
        /// the backend reports no valid progress.
        /// </summary>
        public virtual string FetchMessage()
        {
            bool finish;
            long result;
            string message, detailMessage;
            int percentage;
            if (this.FetchProgress(out finish, out result, out message, out percentage, out detailMessage))
                return message;
            return string.Empty;
        }

        public int GetRunCount()
        {
            return runCount;
        }

        public virtual bool ForceDownload
        {
            get { return false; }
        }

        public virtual string LoadPidModel(string imagePath)
        {
            return LoadPhoneInformation(imagePath).Model;
        }

        /// <summary>
        /// A null or empty path skips the native call and yields a default PhoneInformation. The
        /// native return code is not checked, so a failed read is not reported to the caller.
        /// </summary>
        public virtual PhoneInformation LoadPhoneInformation(string imagePath)
        {
            if (String.IsNullOrEmpty(imagePath))
            {
                return new PhoneInformation();
            }

            StringBuilder pid = new StringBuilder(500);
            StringBuilder version = new StringBuilder(500);

            LoadPidinfo(imagePath, pid, pid.Capacity, version, version.Capacity);
            return new PhoneInformation(pid.ToString(), version.ToString());
        }

        /// <summary>
        /// Unlike LoadPhoneInformation, this does no empty-path check and hands the native return
        /// code to the caller through ScsiRet.
        /// </summary>
        public virtual PhoneInformation ReadPhoneInformation(String imagePath, out int ScsiRet)
        {
            StringBuilder pid = new StringBuilder(500);
            StringBuilder version = new StringBuilder(500);

            ScsiRet = ReadPidinfo(imagePath, pid, pid.Capacity, version, version.Capacity);
            return new PhoneInformation(pid.ToString(), version.ToString());
        }

        public string LastErrMsg
        {
            get { return lastErrMsg; }
        }

        private static void CreateProducts(ToolParam toolParam)
        {
            if (productQc == null)
                productQc = new ProductQc(toolParam);
            if (productQcXml == null)
                productQcXml = new ProductQcXml(toolParam);
            if (productNxp == null)
                productNxp = new ProductNxp(toolParam);
            if (productMar == null)
                productMar = new ProductMar(toolParam);
            if (productNvd == null)
                productNvd = new ProductNvd(toolParam);
        }

        /// <summary>
        /// The extension is compared upper-cased, so ".nb0" and ".NB0" both give NB0_TYPE. Every
        /// other extension, ".MLF" and ".XML" included, gives UNKNOEN_TYPE.
        /// </summary>
        protected QpdUiType JudgeQpdUiType(String imagePath)
        {
            FileInfo fi = new FileInfo(imagePath);
            if (".MLF" == fi.Extension.ToUpper()) return QpdUiType.UNKNOEN_TYPE;
            if (".XML" == fi.Extension.ToUpper()) return QpdUiType.UNKNOEN_TYPE;
            if (".NB0" == fi.Extension.ToUpper()) return QpdUiType.NB0_TYPE;
            return QpdUiType.UNKNOEN_TYPE;
        }
    }
}
