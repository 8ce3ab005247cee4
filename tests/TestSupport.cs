// Helpers of the tests: a fresh config.ini and stand-in phone for each test, access to the forms'
// controls, and a message pump that waits for what the program does.
namespace SoftwareUpdateTool.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using MyCommonFunction;
    using NUnit.Framework;

    /// <summary>
    /// Reads config.ini and phone.txt once, through static initializers, when the class is first
    /// used, before any test edits them. Setup then writes those copies back before every test.
    /// </summary>
    public abstract class ToolTest
    {
        protected static readonly string Folder = Path.GetDirectoryName(Application.ExecutablePath);
        protected static readonly string ConfigFile = Path.Combine(Folder, "config.ini");
        protected static readonly string PhoneFile = Path.Combine(Folder, "phone.txt");
        private static readonly string config = File.ReadAllText(ConfigFile);
        private static readonly string phone = File.ReadAllText(PhoneFile);

        [SetUp]
        public void ResetToolFolder()
        {
            File.WriteAllText(ConfigFile, config);
            File.WriteAllText(PhoneFile, phone);
            // The handlers and the erase warning are created once per process; each test starts anew.
            foreach (FieldInfo field in typeof(Product).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                field.SetValue(null, null);
            }
            typeof(FormWarningErase).GetField("fWarningErase", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        protected static string Image(string name)
        {
            return Path.Combine(Folder, "images", name);
        }

        protected static void SetConfig(string key, string value)
        {
            // Writes only into the Setting section of config.ini.
            Common.WriteIniString("Setting", key, value, ConfigFile);
        }

        protected static void SetPhone(string key, string value)
        {
            string[] lines = File.ReadAllLines(PhoneFile);
            // The key must already be a line of the file; otherwise FindIndex returns -1 and the
            // assignment throws.
            int index = Array.FindIndex(lines, line => line.StartsWith(key + "="));
            lines[index] = key + "=" + value;
            File.WriteAllLines(PhoneFile, lines);
        }

        protected static string Phone(string key)
        {
            // Returns the text after the first line starting with "key=". Including the "=" keeps
            // "pid" from matching a longer key, and a missing key throws.
            return File.ReadAllLines(PhoneFile).First(line => line.StartsWith(key + "=")).Substring(key.Length + 1);
        }

        protected static T Get<T>(object owner, string field)
        {
            // Finds only non-public instance fields declared on the owner's runtime type; the cast
            // unboxes value types, as in Get<bool>.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        protected static object Call(object owner, string method, params object[] args)
        {
            // Arguments are passed in order to a non-public instance method found by name alone,
            // so that name must not be overloaded or GetMethod throws. Any result comes back
            // boxed.
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        protected static TabPage Page(Form form)
        {
            return Get<TabControl>(form, "tabPageCtrl").SelectedTab;
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds; false after the timeout.
        /// </summary>
        protected static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is tested before any pumping, so one that already holds returns at
            // once.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        protected static T Show<T>(T form) where T : Form
        {
            form.Show();
            // The condition never holds, so this simply pumps messages for about 300 ms to let the
            // form load and paint before the test acts on it.
            WaitFor(() => false, 300);
            return form;
        }

        /// <summary>
        /// Answers the next modal dialog of type TDialog, once it is open, with the given action.
        /// </summary>
        protected static void Answer<TDialog>(Action<TDialog> answer) where TDialog : Form
        {
            Answer(answer, dialog => true);
        }

        protected static void Answer<TDialog>(Action<TDialog> answer, Func<TDialog, bool> which) where TDialog : Form
        {
            // A Windows Forms timer ticks on the UI thread and keeps ticking inside a modal
            // dialog's message loop, so the answer runs while ShowDialog blocks the caller. It
            // must be armed before the call that opens the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(form => form.Visible && form.Modal && which(form));
                if (dialog != null)
                {
                    // Stopped before answering, so an answer that opens another dialog of the same
                    // type is not run twice.
                    timer.Stop();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        protected static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        protected static void Type(Form form, string textBox, string text)
        {
            Get<TextBox>(form, textBox).Text = text;
        }
    }
}
