namespace SoftwareUpdateTool
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using Microsoft.Win32;
    using MyCommonFunction;

    /// <summary>
    /// Detects the phone on the USB cable through the device bridge library: whether one is
    /// attached, its chip family and whether it is in download mode.
    /// </summary>
    internal class MyDevice
    {
        public delegate void OnDeviceModeChangedDelegate();

        /// <summary>
        /// Values as the device bridge library reports them.
        /// </summary>
        public enum Mode
        {
            NoDevice,
            NormalMode,
            DownloadMode,
        }

        private const int POLL_INTERVAL = 500;
        private const string WIZARD_POLICY_KEY = @"SOFTWARE\Policies\Microsoft\Windows\DeviceInstall\Settings";

        private readonly OnDeviceModeChangedDelegate onDeviceModeChanged;
        private volatile bool enabled;
        private volatile bool stopped;
        private volatile bool reported;
        private Mode detectedMode = Mode.NoDevice;
        private string family = string.Empty;

        [DllImport("ServiceBridgeDll.dll")]
        private static extern int GetDeviceStatus(StringBuilder family, int familySize);

        public MyDevice(ToolParam toolParam, OnDeviceModeChangedDelegate onDeviceModeChanged)
        {
            this.onDeviceModeChanged = onDeviceModeChanged;
        }

        public Mode DetectedMode
        {
            get { return detectedMode; }
        }

        public bool DeviceExist
        {
            get { return detectedMode != Mode.NoDevice; }
        }

        public bool DownloadMode
        {
            get { return detectedMode == Mode.DownloadMode; }
        }

        public bool QcDevices
        {
            get { return DeviceExist && family == "QC"; }
        }

        public bool NxpDevices
        {
            get { return DeviceExist && family == "NXP"; }
        }

        public bool MarDevices
        {
            get { return DeviceExist && family == "MAR"; }
        }

        public bool NvdDevices
        {
            get { return DeviceExist && family == "NVD"; }
        }

        /// <summary>
        /// Polls the phone until StopDetectDevice, while detection is enabled. The handler is called
        /// on this thread when the mode or family changes, and on the first poll after detection
        /// is enabled again, since the phone may have changed meanwhile.
        /// </summary>
        public void DoDetectDevice()
        {
            while (!stopped)
            {
                if (enabled)
                {
                    StringBuilder newFamily = new StringBuilder(16);
                    Mode mode = (Mode)GetDeviceStatus(newFamily, newFamily.Capacity);
                    if (!reported || mode != detectedMode || newFamily.ToString() != family)
                    {
                        family = newFamily.ToString();
                        detectedMode = mode;
                        reported = true;
                        onDeviceModeChanged();
                    }
                }
                Thread.Sleep(POLL_INTERVAL);
            }
        }

        public void EnableDetectDevice(bool enable)
        {
            if (!enable)
            {
                reported = false;
            }
            enabled = enable;
        }

        public void StopDetectDevice()
        {
            stopped = true;
        }

        public static void DumpDeviceInformation()
        {
            StringBuilder family = new StringBuilder(16);
            Mode mode = (Mode)GetDeviceStatus(family, family.Capacity);
            Common.LogMessage(string.Format("Attached device: {0}, family '{1}'", mode, family));
        }

        /// <summary>
        /// Sets the device installation policy that suppresses the new-hardware wizard, which
        /// would pop up each time the phone switches mode.
        /// </summary>
        public void DisableWizard()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(WIZARD_POLICY_KEY))
                {
                    key.SetValue("SuppressNewHWUI", 1, RegistryValueKind.DWord);
                }
                Common.LogMessage("New hardware wizard is disabled.");
            }
            catch (Exception err)
            {
                Common.LogError(string.Format("Disabling the new hardware wizard fails: {0}", err.Message));
            }
        }
    }
}
