/*
 * Exercises the flash handlers without the wizard. Product.GetProduct picks a handler and a result
 * code from an image path. The tests then start updates, poll progress until it finishes and check
 * the returned codes and phone.txt. The base class's setup clears the handlers' static state, so
 * each ProductOf builds a handler from scratch. Dialogs a flash raises, such as the IMEI and SPC
 * prompts, are answered by timers armed before StartUpdate is called.
 */
namespace SoftwareUpdateTool.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class ProductTests : ToolTest
    {
        /// <summary>
        /// Reads config.ini anew on each call, so a SetConfig made earlier in the test applies.
        /// </summary>
        private static ToolParam Param()
        {
            return ToolParam.CreateToolParam(Application.ExecutablePath);
        }

        /// <summary>
        /// Drops the result code; used where only the handler type matters.
        /// </summary>
        private static Product ProductOf(string image)
        {
            long result;
            return Product.GetProduct(Param(), Image(image), out result);
        }

        /// <summary>
        /// Polls FetchProgress inside WaitFor until it reports finish, then stops the update and
        /// returns the last result code. A flash that does not finish within the timeout fails the
        /// assertion.
        /// </summary>
        private static long Finish(Product product)
        {
            bool finish = false;
            long result = 0;
            string message, detail;
            int percentage;
            Assert.IsTrue(WaitFor(() =>
            {
                product.FetchProgress(out finish, out result, out message, out percentage, out detail);
                return finish;
            }));
            product.StopUpdate();
            return result;
        }

        [Test]
        public void ImageSelectsItsHandlerAndBadImagesGiveTheirCodes()
        {
            long result;
            Assert.IsInstanceOf<ProductQc>(Product.GetProduct(Param(), Image("f0xx_q1.mlf"), out result));
            Assert.IsInstanceOf<ProductQcXml>(ProductOf("alririo_t500.xml"));
            Assert.IsInstanceOf<ProductNxp>(ProductOf("sa3x_s1.mlf"));
            Assert.IsInstanceOf<ProductMar>(ProductOf("fm6x_m0.mlf"));
            Assert.IsInstanceOf<ProductNvd>(ProductOf("auxx_nvd.mlf"));

            Assert.IsNull(Product.GetProduct(Param(), Image("missing.mlf"), out result));
            // A missing image file returns no handler and sets result to 50717; a text file that
            // is not an image sets 50706.
            Assert.AreEqual(50717, result);
            Assert.IsNull(Product.GetProduct(Param(), Image("notes.txt"), out result));
            Assert.AreEqual(50706, result);
        }

        [Test]
        public void ImageOfAnUnknownPlatformIsReportedAsNotSupported()
        {
            string image = Path.Combine(Folder, "unknown.mlf");
            // The image header names platform Z9, which no handler matches.
            File.WriteAllText(image, "platform=Z9\npid=T500-01-EUU-A1\nversion=X\n");
            Product product = null;

            // The bundled page's selection returns 50103 and leaves the ref product null.
            Assert.AreEqual(50103, new FwPageBundled(new TabPage(), Param(), image).SelectProduct(image, ref product));
            Assert.IsNull(product);
        }

        [Test]
        public void PhoneIsReadWithItsCodes()
        {
            Product product = ProductOf("alririo_t500.mlf");
            int code;
            // The phone file starts at version 3A and reads with code 0.
            Assert.AreEqual("ALRIRIO_T500_3A_00WW_001_EUU", product.ReadPhoneInformation(Image("alririo_t500.mlf"), out code).SwVersion);
            Assert.AreEqual(0, code);

            // Denied access gives 50309; a detached phone gives some nonzero code, which the test
            // leaves unspecified.
            SetPhone("access", "0");
            product.ReadPhoneInformation(Image("alririo_t500.mlf"), out code);
            Assert.AreEqual(50309, code);
            SetPhone("attached", "0");
            product.ReadPhoneInformation(Image("alririo_t500.mlf"), out code);
            Assert.AreNotEqual(0, code);
        }

        [Test]
        public void OptionsFollowTheImageTypeAndTheHandler()
        {
            // Erase flash is offered for mlf images but not for nb0; backup settings is offered
            // for nb0 but not for xml, nor by the Jffs2 handler.
            Assert.IsTrue(ProductOf("f0xx_q1.mlf").HasOption(Image("f0xx_q1.mlf"), ProductOptions.ERASE_FLASH));
            Assert.IsFalse(ProductOf("alririo_t500.nb0").HasOption(Image("alririo_t500.nb0"), ProductOptions.ERASE_FLASH));
            Assert.IsTrue(ProductOf("alririo_t500.nb0").HasOption(Image("alririo_t500.nb0"), ProductOptions.BACKUP_SETTINGS));
            Assert.IsFalse(ProductOf("alririo_t500.xml").HasOption(Image("alririo_t500.xml"), ProductOptions.BACKUP_SETTINGS));
            Assert.IsFalse(new ProductQcJffs2(Param()).HasOption(Image("sa3x_s1.mlf"), ProductOptions.BACKUP_SETTINGS));
        }

        [Test]
        public void SetOptionReachesTheFlash()
        {
            SetPhone("pid", "T500-02-EUU-A1");
            Product product = ProductOf("alririo_t500.mlf");
            // SKIP_PID_DATA keeps the phone's own pid of T500-02 through the flash, and
            // BACKUP_SETTINGS fills the backup key.
            product.SetOption(new List<ProductOptions> { ProductOptions.BACKUP_SETTINGS, ProductOptions.SKIP_PID_DATA });

            Assert.AreEqual(0, product.StartUpdate(Image("alririo_t500.mlf")));
            Assert.AreEqual(0, Finish(product));
            Assert.AreEqual("contacts,photos", Phone("backup"));
            Assert.AreEqual("T500-02-EUU-A1", Phone("pid"));
            Assert.AreEqual("ALRIRIO_T500_3B_00WW_001_EUU", Phone("version"));
        }

        [Test]
        public void FailureMessageCarriesItsCode()
        {
            Product product = ProductOf("alririo_t500.mlf");
            // The hex code in parentheses is parsed: 0xC611 is 50705 in decimal. A message with no
            // hex digits gives 17.
            Assert.AreEqual(50705L, Call(product, "RetrieveErrorCode", "Download fail (0xC611)"));
            Assert.AreEqual(17L, Call(product, "RetrieveErrorCode", "Download fail"));
            Assert.AreEqual(17L, Call(product, "RetrieveErrorCode", "Download fail (0x)"));

            SetPhone("battery", "5");
            product.StartUpdate(Image("alririo_t500.mlf"));
            // A battery of 5 fails the flash with the same 50705 that its message carries.
            Assert.AreEqual(50705, Finish(product));
        }

        [Test]
        public void MissingImeiIsAskedTwiceAndWrittenIntoThePhone()
        {
            SetPhone("imei", "");
            Product product = ProductOf("alririo_t500.mlf");
            // Both prompts are armed before the flash; the entered value and the repeated value
            // must match before they are written into the phone.
            Answer<FormUserEnterImei>(dialog =>
            {
                Type(dialog, "textBoxUserEnterImeiValue", "490154203237518");
                Click(dialog, "btnUserEnterImeiRetry");
            });
            Answer<FormUserReEnterImei>(dialog =>
            {
                Type(dialog, "textBoxUserReEnterImeiValue", "490154203237518");
                Click(dialog, "btnUserReEnterImeiRetry");
            });

            Assert.AreEqual(0, product.StartUpdate(Image("alririo_t500.mlf")));
            Assert.AreEqual(0, Finish(product));
            Assert.AreEqual("490154203237518", Phone("imei"));
        }

        [Test]
        public void WrongSpcIsAskedAgainAndCancelEndsTheFlash()
        {
            SetPhone("spc", "123456");
            Product product = ProductOf("alririo_t500.mlf");
            Answer<FormUserEnterSpc>(first =>
            {
                Type(first, "textBoxUserEnterSpcValue", "000000");
                Click(first, "btnUserEnterSpcRetry");
                // The second answer is armed from inside the first. Its predicate skips the first
                // dialog instance, so that one cannot be answered twice while it is still open.
                Answer<FormUserEnterSpc>(again =>
                {
                    Assert.AreEqual("The SPC code is wrong. Enter it again.", Get<Label>(again, "labelUserEnterSpcMsg").Text);
                    Click(again, "btnUserEnterSpcCancel");
                }, again => again != first);
            });

            // Cancelling the SPC prompt ends the flash with 16 and leaves the phone's SPC
            // unchanged.
            Assert.AreEqual(16, product.StartUpdate(Image("alririo_t500.mlf")));
            Assert.AreEqual("123456", Phone("spc"));
        }
    }
}
