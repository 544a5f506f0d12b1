using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxneMex.General;
using Xunit;

namespace IxneMex.Tests
{
    public class WaitDialogTests
    {
        private static bool Within(Func<bool> condition)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (!condition() && waited.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        private static WaitDialog Shown()
        {
            WaitDialog shown = null;
            Assert.True(Within(() => (shown = Application.OpenForms.OfType<WaitDialog>().FirstOrDefault(f => f.Visible)) != null));
            return shown;
        }

        [Fact]
        public void ShowsAndPaintsTheCaptionAndMessageUntilHidden()
        {
            using (Form parent = new Form())
            {
                parent.Show();
                WaitDialog dialog = new WaitDialog();
                bool painted = false;
                dialog.Controls[0].Paint += delegate { painted = true; };

                dialog.showWaitDialog(parent, 400, 150, "Checking Out License", "", null);
                Assert.Same(dialog, Shown());
                Assert.True(Within(() => painted));
                Assert.Equal("Checking Out License", dialog.Text);
                Assert.Equal("Please wait...", dialog.Controls[0].Text);

                dialog.hideWaitDialog();
                Assert.True(Within(() => dialog.IsDisposed));
            }
        }

        [Fact]
        public void SingletonKeepsOneDialogInUse()
        {
            using (Form parent = new Form())
            {
                parent.Show();
                WaitDialogSingleton waitDialog = new WaitDialogSingleton();
                Assert.False(waitDialog.isWaitDialogInUse());

                waitDialog.showWaitDialog(parent, 400, 150, "Title", "Working on it");
                Assert.True(waitDialog.isWaitDialogInUse());
                WaitDialog shown = Shown();
                Assert.Equal("Working on it", shown.Controls[0].Text);

                waitDialog.hideWaitDialog();
                Assert.False(waitDialog.isWaitDialogInUse());
                Assert.True(Within(() => shown.IsDisposed));
            }
        }

        [Fact]
        public void SplashShowsTheImageGiven()
        {
            using (Form parent = new Form())
            using (Bitmap splash = new Bitmap(320, 200))
            {
                parent.Show();
                WaitDialog dialog = new WaitDialog();
                dialog.showWaitDialog(parent, splash);

                Assert.Same(dialog, Shown());
                Assert.Same(splash, ((PictureBox)dialog.Controls.Cast<Control>().Single()).Image);
                dialog.hideWaitDialog();
                Assert.True(Within(() => dialog.IsDisposed));
            }
        }
    }
}
