/*
 * Drives the demo SampleForm on the UI thread as a user would, and checks what it shows. Each test
 * shows a new form, sets its controls and clicks through UiThread.Invoke. It then reads private
 * fields (cNetMain, errorProvider1) by reflection to see the capture state behind the form. One
 * test checks that a blank or non-numeric sequence start is refused before anything starts. The
 * other runs a session over the check files in CaptureSession.Items, inspects the second item,
 * saves its images through the folder dialog and stops. Both tests close the form and call
 * CaptureSession.Detach in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebScanCapture_DemoForm;
using Xunit;

namespace WebScanCapture.Tests
{
    public class DemoTests
    {
        /// <summary>
        /// The form is created and shown on the UI thread, so its window handle and all later
        /// control access belong to that thread.
        /// </summary>
        static SampleForm ShowDemo()
        {
            return UiThread.Invoke(() => { var form = new SampleForm(); form.Show(); return form; });
        }

        static T Field<T>(SampleForm form, string name) where T : Control
        {
            // The cast throws InvalidCastException when what is found under that name is not a T.
            return (T)CaptureNetTests.Control(form, name);
        }

        static CaptureNET.CaptureNET Net(SampleForm form)
        {
            // Reads the private cNetMain field, the capture object whose isProcessing and
            // instanceInitialized flags the tests assert on. If the field is missing, GetField
            // returns null and this line throws NullReferenceException.
            return (CaptureNET.CaptureNET)form.GetType().GetField("cNetMain", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
        }

        static void WaitFor(Func<bool> condition, string what)
        {
            // Polls for about 30 seconds: 300 tries, 100 ms apart. The condition runs on the UI
            // thread because it reads control properties, while the sleep stays on the test thread
            // so the UI keeps pumping messages.
            for (int i = 0; i < 300; i++)
            {
                if (UiThread.Invoke(condition)) return;
                System.Threading.Thread.Sleep(100);
            }
            throw new TimeoutException(what);
        }

        [Fact]
        public void AnEmptyOrNonNumericSequenceStartShowsItsErrorAndStartsNothing()
        {
            SampleForm form = ShowDemo();
            try
            {
                var start = Field<Button>(form, "startStopButton");
                var errors = (ErrorProvider)form.GetType().GetField("errorProvider1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                string idle = UiThread.Invoke(() => start.Text);
                foreach (string text in new[] { "", "12x" })
                {
                    UiThread.Invoke(() =>
                    {
                        Field<ComboBox>(form, "scannerTypeComboBox").SelectedIndex = 10;
                        Field<TextBox>(form, "seqStartTextBox").Text = text;
                        // PerformClick runs the click handler synchronously inside the Invoke, so
                        // the checks below see what the handler did before it returned.
                        start.PerformClick();
                    });
                    // The empty text and "12x" must both produce the same blank-setting message on
                    // the label's error icon.
                    Assert.Equal("Sequence Start setting cannot be left blank.", UiThread.Invoke(() => errors.GetError(Field<Label>(form, "seqStartLabel"))));
                    Assert.Equal(idle, UiThread.Invoke(() => start.Text));
                    // Neither flag may be set, because validation must end the click before the
                    // capture object starts or initializes.
                    Assert.False(Net(form).isProcessing || Net(form).instanceInitialized);
                }
            }
            finally
            {
                UiThread.Invoke(() => form.Close());
                CaptureSession.Detach(form);
            }
        }

        [Fact]
        public void ADemoSessionShowsAndSavesEachItem()
        {
            // Points WEBSCAN_STUB_ITEMS at the CaptureSession.Items folder before the form starts.
            // Its .micr files also give the expected checks.
            Environment.SetEnvironmentVariable("WEBSCAN_STUB_ITEMS", CaptureSession.Items);
            // The ordinal sort puts checks[i] in file-name order, for example check1, check2,
            // check3. The assertions below take this as the order in which the items arrive.
            string[] checks = Directory.GetFiles(CaptureSession.Items, "*.micr").OrderBy(f => f, StringComparer.Ordinal).ToArray();
            SampleForm form = ShowDemo();
            try
            {
                var start = Field<Button>(form, "startStopButton");
                var items = Field<ComboBox>(form, "scanItemComboBox");
                string idle = UiThread.Invoke(() => start.Text);
                UiThread.Invoke(() =>
                {
                    Field<ComboBox>(form, "scannerTypeComboBox").SelectedIndex = 10;
                    Field<TextBox>(form, "seqStartTextBox").Text = "300";
                    Field<TextBox>(form, "seqIncTextBox").Text = "3";
                    start.PerformClick();
                });
                // the last item's handler shows its details (and lets other messages run in between) before the list is ours
                WaitFor(() => items.Items.Count == checks.Length && Field<Label>(form, "seqNumLabel2").Text == (300 + 3 * checks.Length).ToString(), "the items");
                // The running state is awaited separately, so the stop click below finds a session
                // to stop.
                WaitFor(() => start.Text == "Stop Scan", "the running state");

                UiThread.Invoke(() => items.SelectedIndex = 1);
                Assert.Equal(File.ReadAllText(checks[1]).Trim(), UiThread.Invoke(() => Field<Label>(form, "micrLabel2").Text).Trim());
                // The first item is numbered 300 + 3 = 303, so the item at index 1 is 300 + 2 * 3
                // = 306.
                Assert.Equal("306", UiThread.Invoke(() => Field<Label>(form, "seqNumLabel2").Text));
                Assert.NotNull(UiThread.Invoke(() => Field<PictureBox>(form, "pictureBox1").Image));
                Assert.NotNull(UiThread.Invoke(() => Field<PictureBox>(form, "pictureBox2").Image));

                // A new folder ensures the file counts below see only what this save writes.
                string folder = Path.Combine(Path.GetTempPath(), "demo-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                ChooseFolder(Field<Button>(form, "btnSaveImages"), folder);
                // Single throws unless exactly one front TIFF was written, so only the selected
                // item (checks[1]) is saved, and its picture must match that check's front PNG.
                string front = Directory.GetFiles(folder, "*_f.tiff").Single();
                CaptureSession.AssertPicture(checks[1].Replace(".micr", ".front.png"), File.ReadAllBytes(front));
                Assert.Single(Directory.GetFiles(folder, "*_b.tiff"));

                UiThread.Invoke(() => start.PerformClick());
                // One click both stops the feed and shuts the scanner down: the button returns to
                // its idle text and instanceInitialized ends false.
                WaitFor(() => start.Text == idle, "stop and shutdown");
                Assert.False(Net(form).instanceInitialized);
            }
            finally
            {
                UiThread.Invoke(() => form.Close());
                CaptureSession.Detach(form);
            }
        }

        /// <summary>Clicks the button and answers the folder dialog it opens with the folder, as a user would.</summary>
        static void ChooseFolder(Button button, string folder)
        {
            UiThread.Invoke(() =>
            {
                // The answer is posted before the click because PerformClick blocks in the
                // dialog's modal loop. The posted delegate runs inside that loop, whereas a
                // delegate posted after the click would run only once the dialog had closed.
                button.BeginInvoke((MethodInvoker)delegate { AnswerFolderDialog(button, folder); });
                button.PerformClick();
            });
        }

        static void AnswerFolderDialog(Control poster, string folder)
        {
            // The newest modal form is taken to be the folder dialog.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null)
            {
                // If the dialog is not open yet, the delegate posts itself again and retries on a
                // later pass of the message loop until the dialog appears.
                poster.BeginInvoke((MethodInvoker)delegate { AnswerFolderDialog(poster, folder); });
                return;
            }
            // The dialog form keeps its FolderBrowserDialog in a private owner field. Setting
            // SelectedPath there and clicking the dialog's OK button hands that folder to the save
            // handler.
            var owner = (FolderBrowserDialog)dialog.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
            owner.SelectedPath = folder;
            dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }
    }
}
