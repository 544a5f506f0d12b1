/*
 * Drives the license acknowledgement dialog modally and checks, through
 * LicenseUtil.licensesRequireAcknowledgement, what each answer leaves in the properties. Answer
 * queues one DialogScript step that clicks the named button once the dialog shows, so ShowDialog
 * returns with the dialog's result and the script is finished.
 */
using System;
using System.IO;
using IxneMex.General;
using IxneMex.License;
using Xunit;

namespace IxneMex.Tests
{
    public class LicenseAcknowledgementTests
    {
        private static LicenseAcknowledgementDialog.LicenseAcknowledgementResultEnum Answer(PropertiesBase properties, string folder, string button)
        {
            using (LicenseAcknowledgementDialog dialog = new LicenseAcknowledgementDialog())
            using (DialogScript script = new DialogScript().On<LicenseAcknowledgementDialog>(f => DialogScript.Click(f, button)))
            {
                dialog.init(properties, folder);
                dialog.ShowDialog();
                Assert.True(script.Done);
                return dialog.AcknowledgementResult;
            }
        }

        [Fact]
        public void AgreeStampsTheAgreementsUntilOneChanges()
        {
            string folder = DialogScript.NewFolder();
            File.WriteAllText(Path.Combine(folder, "License Terms.txt"), "Terms of use.");
            File.WriteAllText(Path.Combine(folder, "readme.md"), "Not an agreement.");
            // The properties get a folder of their own, so the license folder holds only the two
            // files written above; readme.md shows that not every file there counts as an
            // agreement.
            PropertiesBase properties = new PropertiesBase(DialogScript.NewFolder());
            Assert.True(LicenseUtil.licensesRequireAcknowledgement(properties, folder));

            Assert.Equal(LicenseAcknowledgementDialog.LicenseAcknowledgementResultEnum.Agree, Answer(properties, folder, "agreeButton"));
            Assert.False(LicenseUtil.licensesRequireAcknowledgement(properties, folder));

            // Moving the file's write time forward makes acknowledgement due again, so the stored
            // stamp is compared with the file rather than kept for good.
            File.SetLastWriteTime(Path.Combine(folder, "License Terms.txt"), DateTime.Now.AddMinutes(1));
            Assert.True(LicenseUtil.licensesRequireAcknowledgement(properties, folder));
        }

        [Fact]
        public void DisagreeStoresNothing()
        {
            string folder = DialogScript.NewFolder();
            File.WriteAllText(Path.Combine(folder, "eula.rtf"), @"{\rtf1 Terms of use.}");
            PropertiesBase properties = new PropertiesBase(DialogScript.NewFolder());

            Assert.NotEqual(LicenseAcknowledgementDialog.LicenseAcknowledgementResultEnum.Agree, Answer(properties, folder, "disagreeButton"));
            Assert.Equal("", properties.getProperty("LicenseAcknowledgements", "EULARTF"));
            Assert.True(LicenseUtil.licensesRequireAcknowledgement(properties, folder));
        }
    }
}
