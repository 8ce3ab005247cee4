/*
 * Drives AlririoForm end to end with the RD profile and a bundled image. Each test first sets
 * config and phone values through the ToolTest helpers, then opens the preparation page. Next is
 * pressed with PressNext, which waits until the button is enabled and then waits for one of the
 * expected pages. Afterwards each test checks the labels and the phone's stored version. SetUp
 * names the image for every test, and TearDown closes the form that OpenPreparationPage created.
 */
namespace SoftwareUpdateTool.Tests
{
    using System;
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class AlririoFormTests : ToolTest
    {
        private AlririoForm form;

        [SetUp]
        public void BundleTheImage()
        {
            // Every test starts with this image, whose version the tests expect to be
            // ALRIRIO_T500_3B_00WW_001_EUU.
            SetConfig("BundledImage", @"images\alririo_t500.mlf");
        }

        [TearDown]
        public void CloseForm()
        {
            // form is only assigned in OpenPreparationPage, so every test must call it before
            // TearDown runs.
            form.Close();
            form.Dispose();
        }

        private string Text(string control)
        {
            return Get<Control>(form, control).Text;
        }

        private bool OnPage(string page)
        {
            return Page(form) == Get<TabPage>(form, page);
        }

        private void OpenPreparationPage()
        {
            form = Show(new AlririoForm());
            // The expected title joins the RD profile's AlririoUserTitle with ToolVersion's V plus
            // three version parts.
            Assert.AreEqual("Software Update Tool - RD - V" + typeof(AlririoForm).Assembly.GetName().Version.ToString(3), form.Text);
            Click(form, "btnNext");
            Assert.IsTrue(OnPage("tabPageBundledFw"));
        }

        private void PressNext(params string[] endPages)
        {
            // The first wait lets background checks enable Next. The second wait accepts any of
            // endPages, and its failure message names the page actually reached.
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled), "Next stays disabled");
            Click(form, "btnNext");
            Assert.IsTrue(WaitFor(() => Array.Exists(endPages, OnPage)), "ends on " + Page(form).Name);
        }

        [Test]
        public void PreparationPageShowsBothVersionsAndTheProductPicture()
        {
            OpenPreparationPage();

            Assert.IsTrue(WaitFor(() => Text("labelCurntImgVersion") == "ALRIRIO_T500_3A_00WW_001_EUU"));
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Text("labelUpdateVersion"));
            Assert.IsNotNull(Get<PictureBox>(form, "picBoxProduction").BackgroundImage);
            Assert.IsTrue(WaitFor(() => Get<Button>(form, "btnNext").Enabled));
        }

        [Test]
        public void PhoneThatRefusesAccessIsShownInRed()
        {
            SetPhone("access", "0");
            OpenPreparationPage();

            Assert.IsTrue(WaitFor(() => Text("labelBundledFwStatus") == "The phone refuses access. Unlock the phone and connect it again."));
            Assert.AreEqual(System.Drawing.Color.Red, Get<Label>(form, "labelBundledFwStatus").ForeColor);
            Assert.IsFalse(Get<Button>(form, "btnNext").Enabled);
        }

        [Test]
        public void ImageOfAnotherSkuEndsOnTheInvalidImagePage()
        {
            // Split on '_', FlashJob.Sku takes fields 3 and 4. That gives 00WW_002 for the phone
            // against 00WW_001 for the image, so the SKUs differ.
            SetPhone("version", "ALRIRIO_T500_3A_00WW_002_EUU");
            OpenPreparationPage();
            PressNext("tabPageFinish");

            Assert.AreEqual("The image is not valid for this phone." + Environment.NewLine + "ALRIRIO_T500_XXXX_00WW_002_EUU", Text("labelFinishErrorMsg"));
            // The phone's version is unchanged, so nothing was written to it.
            Assert.AreEqual("ALRIRIO_T500_3A_00WW_002_EUU", Phone("version"));

            SetPhone("version", "ALRIRIO_T500_3A_00WW_001_EUU");
            // Pressing Next on the finish page leads back to the preparation page, which reads the
            // phone again and then allows a normal flash.
            PressNext("tabPageBundledFw");
            Assert.AreEqual(Get<TabPage>(form, "tabPageBundledFw"), Get<Label>(form, "labelCurntImgVersion").Parent);
            Assert.IsTrue(WaitFor(() => Text("labelCurntImgVersion") == "ALRIRIO_T500_3A_00WW_001_EUU"));
            PressNext("tabPageFinish");
            Assert.IsTrue(Get<Label>(form, "labelFinishTag").Visible);
            Assert.AreEqual("Congratulations!", Text("labelFinishTag"));
        }

        [Test]
        public void OlderImageEndsOnTheVersionCodeMessage()
        {
            // FlashJob.IsOlder compares ordinally, and '3' sorts before '4', so the 3B image
            // counts as older than the phone's 4A.
            SetPhone("version", "ALRIRIO_T500_4A_00WW_001_EUU");
            OpenPreparationPage();
            PressNext("tabPageFinish");

            StringAssert.StartsWith("The phone software cannot be downgraded.", Text("labelFinishErrorMsg"));
        }

        [Test]
        public void FlashEndsOnTheCongratulationPage()
        {
            OpenPreparationPage();
            PressNext("tabPageFinish");

            Assert.AreEqual("Congratulations!", Text("labelFinishTag"));
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void UnmappedFailureShowsTheFailedPageWhereRetryFlashesAgain()
        {
            // As long as the phone is not in download mode, this makes FlashJob.Check end with
            // RESULT_NO_DOWNLOAD_MODE.
            SetPhone("autodownload", "0");
            OpenPreparationPage();
            PressNext("tabPageUpgradeFailed");

            Assert.AreEqual("Retry", Text("btnNext"));
            StringAssert.Contains("Hold Volume Up and connect the USB cable.", Text("labelRecoveryStp"));
            // With the phone now in download mode, the retry passes that check and the flash
            // completes.
            SetPhone("mode", "download");
            PressNext("tabPageFinish");
            Assert.AreEqual("Congratulations!", Text("labelFinishTag"));
        }

        [Test]
        public void AutoTestPressesNextByItselfOnceThePhoneIsReady()
        {
            SetConfig("AutoTest", "1");
            OpenPreparationPage();

            // Nothing is clicked after the preparation page. The test waits, with the longer limit
            // of 60000, for the AutoTest entry 0001 to read 0, and then checks that the phone was
            // flashed.
            Assert.IsTrue(WaitFor(() => MyCommonFunction.Common.ReadIniString("AutoTest", "0001", ConfigFile) == "0", 60000));
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
        }
    }
}
