/*
 * Checks the building blocks of the wizard, each without showing the main form: the profile that
 * config.ini selects, settings read from config, localized texts, the INI reader and writer, page
 * order, model lookup, device detection and PID comparison. A ToolParam is created only after the
 * config changes it depends on, because CreateToolParam reads config.ini at that moment. Detection
 * runs on its own background thread and reports through a callback that the test counts.
 */
namespace SoftwareUpdateTool.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using MyCommonFunction;
    using NUnit.Framework;
    using SoftwareUpdateTool.Param;

    [TestFixture]
    public class SettingsTests : ToolTest
    {
        /// <summary>
        /// Writes the profile key first, then builds the parameters from the config next to the
        /// executable.
        /// </summary>
        private static ToolParam Profile(string name)
        {
            SetConfig("Profile", name);
            return ToolParam.CreateToolParam(Application.ExecutablePath);
        }

        /// <summary>
        /// The order is backup, erase flash, fatal error, erase user data; the expected arrays
        /// below follow it.
        /// </summary>
        private static bool[] Offered(ToolParam toolParam)
        {
            return new[] { toolParam.Option.Backup, toolParam.Option.EraseFlash, toolParam.Option.FatalError, toolParam.Option.EraseUserData };
        }

        [Test]
        public void ConfigNamesTheProfile()
        {
            ToolParam zalvimex = Profile("Zalvimex");
            Assert.IsInstanceOf<ParamEndUserZalvimex>(zalvimex);
            Assert.AreEqual(ToolParam.User.EndUser, zalvimex.ToolUser);
            CollectionAssert.AreEqual(new[] { false, false, false, false }, Offered(zalvimex));
            // Backgrounds are compared by their top-left pixel. The next assertion shows that this
            // pixel differs from the default image, so the match is not a coincidence.
            Assert.AreEqual(Properties.Resources.BackMain_Zalvimex.GetPixel(0, 0), ((Bitmap)zalvimex.BackgroundImage).GetPixel(0, 0));
            Assert.AreNotEqual(Properties.Resources.BackMain.GetPixel(0, 0), ((Bitmap)zalvimex.BackgroundImage).GetPixel(0, 0));

            ToolParam galvorio = Profile("Galvorio");
            Assert.IsInstanceOf<ParamOperatorGalvorio>(galvorio);
            Assert.AreEqual(ToolParam.User.Operator, galvorio.ToolUser);
            StringAssert.StartsWith("V100R001C01B", galvorio.ToolVersion);
            CollectionAssert.AreEqual(new[] { false, false, true, false }, Offered(galvorio));

            Assert.IsInstanceOf<ParamOperatorTorlalio>(Profile("Torlalio"));

            // An empty profile gives the base ToolParam type, the RD user and all four options.
            ToolParam inHouse = Profile("");
            Assert.AreEqual(typeof(ToolParam), inHouse.GetType());
            Assert.AreEqual(ToolParam.User.RD, inHouse.ToolUser);
            CollectionAssert.AreEqual(new[] { true, true, true, true }, Offered(inHouse));
        }

        [Test]
        public void SettingsComeFromConfig()
        {
            // Written directly because SetConfig only writes the Setting section.
            Common.WriteIniString("Option", "DoSkipPidData", "1", ConfigFile);
            SetConfig("BundledImage", @"images\missing.mlf");
            ToolParam toolParam = Profile("");

            Assert.IsTrue(toolParam.Option.DoSkipPidData);
            Assert.IsFalse(toolParam.Option.DoEraseUserData);
            // The relative bundled path is joined with the tool folder; that file does not exist,
            // so BundledImageExist is false.
            Assert.AreEqual(Path.Combine(Folder, @"images\missing.mlf"), toolParam.BundledImage);
            Assert.IsFalse(toolParam.BundledImageExist);
            // 3000 and "SUT" are the values read when config.ini sets neither key.
            Assert.AreEqual(3000, toolParam.AutoTestInterval);
            Assert.AreEqual("SUT", toolParam.MailSlot);
        }

        [Test]
        public void TextsAreCombinedAndNumbered()
        {
            Locale locale = Locale.CreateLocale(Application.ExecutablePath);

            // Semicolons separate keys and the texts are joined with newlines. The catalogue form
            // numbers the lines from 1, and a key with no text is kept as it stands.
            Assert.AreEqual("OK" + Environment.NewLine + "Cancel", locale.LoadCombinedText("BTN_OK;BTN_CANCEL"));
            Assert.AreEqual("1. OK" + Environment.NewLine + "2. NO_SUCH_KEY", locale.LoadCombinedTextWithCatalogue("BTN_OK;NO_SUCH_KEY"));
            // A string that is not a key comes back unchanged.
            Assert.AreEqual("Download fail (0xC61B)", locale.LoadText("Download fail (0xC61B)"));
        }

        [Test]
        public void IniValuesAreWrittenAndReadBack()
        {
            string file = Path.Combine(Folder, "test.ini");
            // The file has a key before any section and a blank line between sections.
            File.WriteAllText(file, "top=1\n[A]\nkey=old\n\n[B]\nkey=b\n");

            // Covers three write cases: replacing an existing key, adding a key to an existing
            // section, and appending a new section.
            Common.WriteIniString("A", "key", "new", file);
            Common.WriteIniString("A", "other", "2", file);
            Common.WriteIniString("C", "key", "c", file);

            // Section and key names match regardless of case. An empty section reads keys above
            // the first header, and a missing key or file gives "".
            Assert.AreEqual("new", Common.ReadIniString("a", "KEY", file));
            Assert.AreEqual("2", Common.ReadIniString("A", "other", file));
            Assert.AreEqual("b", Common.ReadIniString("B", "key", file));
            Assert.AreEqual("c", Common.ReadIniString("C", "key", file));
            Assert.AreEqual("1", Common.ReadIniString("", "top", file));
            Assert.AreEqual("", Common.ReadIniString("B", "missing", file));
            Assert.AreEqual("", Common.ReadIniString("A", "key", Path.Combine(Folder, "missing.ini")));
        }

        [Test]
        public void PageFlowStopsAtBothEnds()
        {
            TabPage first = new TabPage(), middle = new TabPage(), last = new TabPage(), outside = new TabPage();
            // Next of the last page and Prev of the first page return that same page; a page
            // outside the flow is returned as it is.
            PageFlow flow = new PageFlow(new[] { first, middle, last });

            Assert.AreSame(first, flow.FirstPage);
            Assert.AreSame(middle, flow.NextPageOf(first));
            Assert.AreSame(last, flow.NextPageOf(last));
            Assert.AreSame(first, flow.PrevPageOf(first));
            Assert.AreSame(middle, flow.PrevPageOf(last));
            Assert.AreSame(outside, flow.NextPageOf(outside));
        }

        [Test]
        public void ModelFactoryFindsTheModelsKeys()
        {
            Locale locale = Locale.CreateLocale(Application.ExecutablePath);

            // SA3X gets ModelSA3 while SA1X falls to ModelSAX; an unknown model gives null and
            // needs no warning page.
            Assert.IsInstanceOf<ModelSA3>(Model.CreateModel("SA3X", locale));
            Assert.AreEqual("Hold Back and Power until the phone enters download mode.", Model.CreateModel("SA3X", locale).WarningTextStp3);
            Assert.IsInstanceOf<ModelSAX>(Model.CreateModel("SA1X", locale));
            Assert.AreEqual("Hold Home, Volume Up and Power until the phone enters download mode.", Model.CreateModel("T500", locale).WarningTextStp3);
            Assert.IsTrue(Model.NeedWarningPage("FN6X"));
            Assert.IsFalse(Model.NeedWarningPage("ZZZZ"));
            Assert.IsNull(Model.CreateModel("ZZZZ", locale));
        }

        [Test]
        public void DetectionCallsBackOnPlugUnplugAndModeSwitch()
        {
            int calls = 0;
            // The callback runs on the detection thread, so the count is raised with Interlocked.
            // The loop thread is a background thread so that it cannot keep the process alive.
            MyDevice device = new MyDevice(Profile(""), () => Interlocked.Increment(ref calls));
            new Thread(device.DoDetectDevice) { IsBackground = true }.Start();
            try
            {
                device.EnableDetectDevice(true);
                // The first callback reports an attached phone in normal mode; each later change
                // of mode or plug state adds exactly one call.
                Assert.IsTrue(WaitFor(() => calls == 1));
                Assert.IsTrue(device.DeviceExist && device.QcDevices && !device.DownloadMode);

                SetPhone("mode", "download");
                Assert.IsTrue(WaitFor(() => calls == 2));
                Assert.IsTrue(device.DownloadMode);

                SetPhone("attached", "0");
                Assert.IsTrue(WaitFor(() => calls == 3));
                Assert.IsFalse(device.DeviceExist);

                // With detection disabled, re-attaching the phone and waiting 1.2 seconds must
                // leave the count at 3.
                device.EnableDetectDevice(false);
                SetPhone("attached", "1");
                Thread.Sleep(1200);
                Assert.AreEqual(3, calls);
            }
            finally
            {
                // Ends the detection loop even when an assertion fails.
                device.StopDetectDevice();
            }
        }

        [Test]
        public void PidFieldsAreComparedWithWildcards()
        {
            // The PID is split at its dashes: the second field is the channel and the fourth is
            // the hardware version.
            PhoneInformation phone = new PhoneInformation("T500-0X-EUU-A1", "ALRIRIO_T500_3A_00WW_001_EUU");
            Assert.AreEqual("0X", phone.Channel);
            Assert.AreEqual("A1", phone.HwVersion);
            SetConfig("BundledImage", @"images\alririo_t500.mlf");
            using (AlririoForm form = new AlririoForm())
            {
                // The X in the phone's channel 0X matches any character in that place, so 01
                // passes and 11 fails. A version differing in its 001 field also gives 50706, and
                // a 2B image against the phone's 3A gives 50712.
                Assert.AreEqual(0L, Call(form, "CheckImagePid", phone, new PhoneInformation("T500-01-EUU-A1", "ALRIRIO_T500_3B_00WW_001_EUU")));
                Assert.AreEqual(50706L, Call(form, "CheckImagePid", phone, new PhoneInformation("T500-11-EUU-A1", "ALRIRIO_T500_3B_00WW_001_EUU")));
                Assert.AreEqual(50706L, Call(form, "CheckImagePid", phone, new PhoneInformation("T500-01-EUU-A1", "ALRIRIO_T500_3B_00WW_002_EUU")));
                Assert.AreEqual(50712L, Call(form, "CheckImagePid", phone, new PhoneInformation("T500-01-EUU-A1", "ALRIRIO_T500_2B_00WW_001_EUU")));
                form.Close();
            }
        }
    }
}
