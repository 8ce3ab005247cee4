/*
 * Drives the main wizard window through its page flow. Each test shows a Form1, presses its
 * buttons and answers its modal dialogs on timers, then checks the selected tab, label texts,
 * private fields and the keys of phone.txt. The form is kept in a field so the teardown closes and
 * disposes it even when an assertion fails partway through. Flashing finishes while WaitFor pumps
 * messages, so every result that arrives later is checked inside WaitFor rather than read at once.
 * Any setting a test needs is written into config.ini or phone.txt before the form is shown.
 */
namespace SoftwareUpdateTool.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using NUnit.Framework;

    [TestFixture]
    public class Form1Tests : ToolTest
    {
        private static readonly string Version = "V" + typeof(Form1).Assembly.GetName().Version.ToString(3);
        private Form1 form;

        [TearDown]
        public void CloseForm()
        {
            // A test that fails before Show leaves the field null, so the close is skipped.
            if (form != null)
            {
                form.Close();
                form.Dispose();
                // The field is reset because the fixture instance is reused for every test, and
                // the next teardown must not close an already disposed form.
                form = null;
            }
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each child before its own descendants, so
        /// controls nested in panels of the file dialog are found as well.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Answers the image page's file dialog as a user does: the path typed as the file name and
        /// Open, or Cancel when path is null.
        /// </summary>
        private static void ChooseFile(string path)
        {
            // The predicate lets any visible modal form other than the wizard itself receive the
            // answer.
            Answer<Form>(dialog =>
            {
                List<Control> controls = All(dialog).ToList();
                if (path != null)
                {
                    // The file name box is taken to be the last control whose exact type is
                    // ComboBox; subclasses of ComboBox are skipped by the type check.
                    controls.OfType<ComboBox>().Where(box => box.GetType() == typeof(ComboBox)).Last().Text = path;
                }
                // The button is found by its caption, so the dialog must label its buttons Open
                // and Cancel.
                controls.OfType<Button>().First(button => button.Text == (path != null ? "Open" : "Cancel")).PerformClick();
            }, dialog => !(dialog is Form1));
        }

        /// <summary>
        /// Goes from the welcome page to the image page, then arms the dialog answer before
        /// clicking browse, because the timer must already be running when the click shows the
        /// dialog modally.
        /// </summary>
        private Form1 OpenImagePage(string image)
        {
            form = Show(new Form1());
            Click(form, "btnNext");
            ChooseFile(image);
            Click(form, "btnSelectedFw");
            return form;
        }

        private string Text(string control)
        {
            return Get<Control>(form, control).Text;
        }

        /// <summary>
        /// Compares the tab that is currently selected with the private TabPage field of the given
        /// name.
        /// </summary>
        private bool OnPage(string page)
        {
            return Page(form) == Get<TabPage>(form, page);
        }

        /// <summary>
        /// Next becomes enabled once detection finds a usable phone. The run then ends on either
        /// the finish page or the recovery page, so callers check which one it reached.
        /// </summary>
        private void Flash()
        {
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled), "Next stays disabled");
            Click(form, "btnNext");
            Assert.IsTrue(WaitFor(() => OnPage("tabPageFinish") || OnPage("tabPageWarning")), "the flash never ends");
        }

        [Test]
        public void StartsOnTheWelcomePageWithTextsCaptionAndBackground()
        {
            form = Show(new Form1());

            // An empty profile in the restored config gives the "(RD)" caption; with a bundled
            // image the caption has no such tag.
            Assert.AreEqual("Software Update Tool (RD) " + Version, form.Text);
            Assert.IsTrue(OnPage("tabPageWelcome"));
            Assert.AreEqual("Welcome to the Software Update Tool", Text("labelWelcomeTag"));
            Assert.IsNotNull(Get<TabPage>(form, "tabPageWelcome").BackgroundImage);
            // Showing the form must already have written the initialization line into the common
            // log file.
            StringAssert.Contains("is initailized success.", File.ReadAllText(MyCommonFunction.Common.LogFile));
        }

        [Test]
        public void BackAndNextFollowThePageFlow()
        {
            form = Show(new Form1());
            Click(form, "btnNext");
            Assert.IsTrue(OnPage("tabPageSelectedFw"));
            Click(form, "btnBack");
            Assert.IsTrue(OnPage("tabPageWelcome"));
        }

        [Test]
        public void ChosenImageSelectsItsProductAndTheProfilesOptions()
        {
            OpenImagePage(Image("f0xx_q1.mlf"));

            Assert.AreEqual(Image("f0xx_q1.mlf"), Text("textBoxSelectedFw"));
            Assert.IsInstanceOf<ProductQc>(Get<Product>(form, "product"));
            // The default profile offers all four options after "None".
            CollectionAssert.AreEqual(new[] { "None", "Back up settings", "Erase flash", "Erase user data", "Debug fatal error" },
                Get<ComboBox>(form, "comboBoxSelectedFwOption").Items.Cast<string>().ToArray());
        }

        [Test]
        public void CancelInTheFileDialogChangesNothing()
        {
            OpenImagePage(Image("f0xx_q1.mlf"));
            // Cancel is armed before the second browse click, so the earlier path, text box and
            // product must all survive it.
            ChooseFile(null);
            Click(form, "btnSelectedFw");

            Assert.IsTrue(OnPage("tabPageSelectedFw"));
            Assert.AreEqual(Image("f0xx_q1.mlf"), Text("textBoxSelectedFw"));
            Assert.IsInstanceOf<ProductQc>(Get<Product>(form, "product"));
        }

        [Test]
        public void FileThatIsNoImageEndsOnTheFinishPageWithItsMessage()
        {
            // A file that is not an image skips the wait for a phone and goes straight to the
            // finish page, and the path box is cleared.
            OpenImagePage(Image("notes.txt"));

            Assert.IsTrue(OnPage("tabPageFinish"));
            Assert.AreEqual("Reason: The image is not valid for this phone.", Text("labelFinishErrorMsg"));
            Assert.AreEqual("", Text("textBoxSelectedFw"));
        }

        [Test]
        public void DetectionFollowsThePhoneOnTheImagePage()
        {
            // The phone is detached before the form opens, so the first status text is the one for
            // no phone.
            SetPhone("attached", "0");
            OpenImagePage(Image("f0xx_q1.mlf"));
            Assert.IsTrue(WaitFor(() => Text("labelSelectedFwStatus") == "No phone is connected."));
            Assert.IsFalse(Get<Button>(form, "btnNext").Enabled);

            // Next follows the attached key both ways while the form stays on the image page.
            SetPhone("attached", "1");
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
            Assert.AreEqual("The phone is ready. Click Next to update it.", Text("labelSelectedFwStatus"));

            SetPhone("attached", "0");
            Assert.IsTrue(WaitFor(() => !Get<Button>(form, "btnNext").Enabled));
        }

        [Test]
        public void FlashShowsProgressThenSuccessAndNextGoesBackForAnotherRun()
        {
            OpenImagePage(Image("alririo_t500.mlf"));
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
            Click(form, "btnNext");
            Assert.IsTrue(OnPage("tabPageProgress"));
            // While flashing, the progress bar position rises above zero and the caption ends with
            // a count of seconds.
            Assert.IsTrue(WaitFor(() => Get<Framework.Controls.XpProgressBar>(form, "progressBarUpdate").Position > 0));
            Assert.IsTrue(WaitFor(() => form.Text.EndsWith("seconds")));
            Assert.IsTrue(WaitFor(() => OnPage("tabPageFinish")));

            Assert.AreEqual("The phone software was updated successfully.", Text("labelFinishTag"));
            Assert.AreEqual("Result: Download success", Text("labelFinishErrorMsg"));
            // The phone's version key moves from the 3A value it starts with to the 3B version of
            // the image.
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
            // On the finish page Next leads back to the image page for another run.
            Click(form, "btnNext");
            Assert.IsTrue(OnPage("tabPageSelectedFw"));
        }

        [Test]
        public void MappedFailureShowsItsMessageAndOtherFailuresTheirCode()
        {
            // A battery of 10 gives a failure that has its own text, and the code label stays
            // hidden.
            SetPhone("battery", "10");
            OpenImagePage(Image("alririo_t500.mlf"));
            Flash();
            Assert.AreEqual("Reason: The phone battery is too low. Charge it and try again.", Text("labelFinishErrorMsg"));
            Assert.IsFalse(Get<Label>(form, "labelFinishErrorCode").Visible);

            SetPhone("battery", "80");
            // Family NXP does not suit this image, so the failure has no mapped text and only its
            // code is shown; the version key is left at 3A.
            SetPhone("family", "NXP");
            Click(form, "btnNext");
            Flash();
            Assert.IsTrue(Get<Label>(form, "labelFinishErrorCode").Visible);
            Assert.AreEqual("Error code: 0xc619", Text("labelFinishErrorCode"));
            Assert.AreEqual("ALRIRIO_T500_3A_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void EraseFlashAsksFirstAndCancelStartsNothing()
        {
            OpenImagePage(Image("alririo_t500.mlf"));
            ComboBox options = Get<ComboBox>(form, "comboBoxSelectedFwOption");
            // Selecting Erase flash arms the warning, which is shown when Next is pressed, so each
            // answer is armed before that click.
            options.SelectedItem = "Erase flash";

            // Cancelling the warning keeps the image page, and Next stays enabled for a second
            // try.
            Answer<FormWarningErase>(dialog => Click(dialog, "btnWarningEraseCancel"));
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
            Click(form, "btnNext");
            Assert.IsTrue(OnPage("tabPageSelectedFw"));
            Assert.IsTrue(Get<Button>(form, "btnNext").Enabled);

            Answer<FormWarningErase>(dialog =>
            {
                // Continue is clicked only after the agree box is ticked.
                Get<CheckBox>(dialog, "checkBoxWarningEraseAgree").Checked = true;
                Click(dialog, "btnWarningEraseContinue");
            });
            Flash();
            Assert.AreEqual("The phone software was updated successfully.", Text("labelFinishTag"));
            // Erasing flash empties the userdata key of the phone.
            Assert.AreEqual("", Phone("userdata"));
        }

        [Test]
        public void FailedFlashOfAModelThatNeedsItShowsTheRecoveryPage()
        {
            // With OneClickFlow on, autodownload off and an F0XX pid, the flash fails and the form
            // shows the recovery page with that model's steps.
            SetConfig("OneClickFlow", "1");
            SetPhone("autodownload", "0");
            SetPhone("pid", "F0XX-01-EUU-A1");
            OpenImagePage(Image("f0xx_q1.mlf"));
            Flash();

            Assert.IsTrue(OnPage("tabPageWarning"));
            StringAssert.Contains("3. Hold Volume Up, Camera and Power until the phone enters download mode.", Text("labelWarningStep"));
            Assert.IsFalse(Get<Button>(form, "btnNext").Enabled);

            // Next stays disabled on the recovery page until the phone reports download mode; the
            // second flash then succeeds.
            SetPhone("mode", "download");
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
            Flash();
            Assert.AreEqual("F0XX_Q1_2B_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void BundledImageSkipsTheWelcomeAndImagePages()
        {
            // The bundled path is relative to the tool folder, and setting it makes the form open
            // on the bundled page.
            SetConfig("BundledImage", @"images\alririo_t500.mlf");
            form = Show(new Form1());

            Assert.IsTrue(OnPage("tabPageBundledFw"));
            Assert.AreEqual("Software Update Tool " + Version, form.Text);
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
            Flash();
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void AutoTestPressesNextByItselfAndWritesEachResult()
        {
            SetConfig("BundledImage", @"images\alririo_t500.mlf");
            SetConfig("AutoTest", "1");
            // With AutoTest on and a 10 interval, the form presses Next by itself after each run.
            SetConfig("AutoTestInterval", "10");
            form = Show(new Form1());

            // Count is written as four digits, and each run's result is stored under that number;
            // result 0 is the success code. The longer 30 second limit covers detection, the
            // interval and the flash.
            Assert.IsTrue(WaitFor(() => MyCommonFunction.Common.ReadIniString("AutoTest", "Count", ConfigFile) == "0001", 30000));
            Assert.AreEqual("0", MyCommonFunction.Common.ReadIniString("AutoTest", "0001", ConfigFile));
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void CtrlBAddsTheBackupOption()
        {
            // The profile set here offers only None and Debug fatal error.
            SetConfig("Profile", "Galvorio");
            OpenImagePage(Image("f0xx_q1.mlf"));
            ComboBox options = Get<ComboBox>(form, "comboBoxSelectedFwOption");
            CollectionAssert.AreEqual(new[] { "None", "Debug fatal error" }, options.Items.Cast<string>().ToArray());

            // ProcessDialogKey is not public, so Ctrl+B is fed in through reflection. The backup
            // option is inserted right after None.
            form.GetType().GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { Keys.Control | Keys.B });
            CollectionAssert.AreEqual(new[] { "None", "Back up settings", "Debug fatal error" }, options.Items.Cast<string>().ToArray());
        }

        [Test]
        public void ClosingStopsDetectionAndRunsTheUninstallScript()
        {
            string script = Path.Combine(Folder, "UninstallSUT.bat");
            string marker = Path.Combine(Folder, "uninstalled");
            // Any earlier marker is removed so that only this run's script can make the assertion
            // pass.
            File.Delete(marker);
            // The script only creates the marker file; chmod with ACCESSPERMS gives everyone read,
            // write and execute rights so the file can be run.
            File.WriteAllText(script, "#!/bin/sh\ntouch \"" + marker + "\"\n");
            Mono.Unix.Native.Syscall.chmod(script, Mono.Unix.Native.FilePermissions.ACCESSPERMS);
            try
            {
                form = Show(new Form1());
                MyDevice detector = Get<MyDevice>(form, "detector");
                form.Close();

                // The detector's stopped flag must be set once Close returns. The marker is waited
                // for because the script finishes on its own time.
                Assert.IsTrue(Get<bool>(detector, "stopped"));
                Assert.IsTrue(WaitFor(() => File.Exists(marker)));
            }
            finally
            {
                // The script is removed even when an assertion fails, so later tests start without
                // it.
                File.Delete(script);
            }
        }

        [Test]
        public void KeysCannotSwitchTheHiddenPagesButEditTheImagePath()
        {
            OpenImagePage(Image("f0xx_q1.mlf"));
            // The keyboard hook is a static message filter; PreFilterMessage returning true means
            // the message is swallowed.
            IMessageFilter hook = (IMessageFilter)typeof(HookKeyboard).GetField("hook", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // 0x0100 is the Windows key-down message, sent here with the Right arrow key to two
            // different controls.
            Message onTabs = Message.Create(Get<TabControl>(form, "tabPageCtrl").Handle, 0x0100, (IntPtr)Keys.Right, IntPtr.Zero);
            Message onPath = Message.Create(Get<TextBox>(form, "textBoxSelectedFw").Handle, 0x0100, (IntPtr)Keys.Right, IntPtr.Zero);

            // Arrow keys on the tab control are swallowed so hidden pages cannot be switched,
            // while the path box still receives them.
            Assert.IsTrue(hook.PreFilterMessage(ref onTabs));
            Assert.IsFalse(hook.PreFilterMessage(ref onPath));

            TextBox path = Get<TextBox>(form, "textBoxSelectedFw");
            path.Focus();
            // Tab is handled by the form and moves focus away from the path box.
            Assert.IsTrue((bool)Call(form, "ProcessDialogKey", Keys.Tab));
            Assert.IsFalse(path.Focused);
        }

        [Test]
        public void DisableWizardInTheOsSectionSetsThePolicy()
        {
            form = Show(new Form1());
            // GetPlatform returns the config section name for the running system. The form is
            // closed before config.ini is edited so that the second form reads the new value.
            string section = (string)Call(form, "GetPlatform");
            form.Close();
            MyCommonFunction.Common.WriteIniString(section, "DisableWizard", "1", ConfigFile);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Policies\Microsoft\Windows\DeviceInstall\Settings"))
            {
                // The value is deleted first, so the assertion proves the second form wrote it;
                // the false argument stops DeleteValue from throwing when the value is absent.
                key.DeleteValue("SuppressNewHWUI", false);
            }

            form = Show(new Form1());
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows\DeviceInstall\Settings"))
            {
                Assert.AreEqual(1, key.GetValue("SuppressNewHWUI"));
            }
        }

        [Test]
        public void FlashesS1ImagesThroughRomUpdateAndRefusesAnotherFamily()
        {
            SetPhone("family", "NXP");
            SetPhone("pid", "SA3X-01-EUU-A1");
            OpenImagePage(Image("sa3x_s1.mlf"));
            // An S1 image with family NXP selects the ProductNxp handler.
            Assert.IsInstanceOf<ProductNxp>(Get<Product>(form, "product"));
            Flash();
            Assert.AreEqual("The phone software was updated successfully.", Text("labelFinishTag"));
            Assert.AreEqual("SA3X_S1_2B_00WW_001_EUU", Phone("version"));

            // Switching the family to MAR makes the next flash fail with code 0xc619.
            SetPhone("family", "MAR");
            Click(form, "btnNext");
            Flash();
            Assert.AreEqual("Error code: 0xc619", Text("labelFinishErrorCode"));
        }
    }
}
