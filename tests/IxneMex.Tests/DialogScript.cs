using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IxneMex.Tests
{
    /// <summary>
    /// Answers the dialogs a job opens, in the order given, from a WinForms timer on the test's
    /// thread (the dialog's own modal loop runs it). Message boxes are read and closed.
    /// </summary>
    public sealed class DialogScript : IDisposable
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly Timer timer = new Timer();
        private readonly HashSet<Form> handled = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();

        public DialogScript()
        {
            timer.Interval = 100;
            timer.Tick += delegate { Step(); };
            timer.Start();
        }

        public DialogScript On<T>(Action<T> action) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => action((T)f)));
            return this;
        }

        /// <summary>A WinForms common dialog (folder or file picker), known by its title.</summary>
        public DialogScript On(string title, Action<Form> action)
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.Text == title, action));
            return this;
        }

        /// <summary>The next message box: its text is kept in Messages and it is closed.</summary>
        public DialogScript Message()
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(IsMessageBox, f => ReadAndClose(f, "")));
            return this;
        }

        private void ReadAndClose(Form messageBox, string prefix)
        {
            Messages.Add(prefix + (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox));
            messageBox.Close();
        }

        public bool Done { get { return steps.Count == 0; } }

        private static bool IsMessageBox(Form f)
        {
            return f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm";
        }

        private void Step()
        {
            List<Form> forms;
            try
            {
                forms = ToList(Application.OpenForms);
            }
            catch (InvalidOperationException)
            {
                // The wait dialog opens and closes on a thread of its own; try again next tick.
                return;
            }
            foreach (Form form in forms)
            {
                if (!form.Visible || handled.Contains(form))
                    continue;
                if (steps.Count > 0 && steps.Peek().Key(form))
                {
                    handled.Add(form);
                    steps.Dequeue().Value(form);
                    return;
                }
                if (IsMessageBox(form))
                {
                    // A message the script did not expect is kept and closed, so that the test
                    // fails on it instead of waiting for ever.
                    handled.Add(form);
                    ReadAndClose(form, "unexpected: ");
                    return;
                }
            }
        }

        private static List<Form> ToList(FormCollection forms)
        {
            List<Form> list = new List<Form>();
            foreach (Form f in forms)
                list.Add(f);
            return list;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>Clicks the button of a common dialog, which have no names, by its text.</summary>
        public static void ClickText(Form dialog, string text)
        {
            foreach (Control control in dialog.Controls)
            {
                if (control is Button && control.Text == text)
                    ((Button)control).PerformClick();
            }
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "ixnemex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
