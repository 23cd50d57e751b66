using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ScreenCapture2;
using ScreenCapture2.Preferences;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The program's main window, run as the program runs it, on a UI thread of its own; one for
    /// the whole test run, as Mono keeps one display connection.
    /// </summary>
    public sealed class UiHost
    {
        static UiHost instance;
        public Form1 Form;
        public Form Target;

        public static UiHost Get()
        {
            if (instance == null)
            {
                // The settings a new user starts with, whatever an earlier run left.
                SettingsPreferences settings = Settings();
                settings.OutputPath = Path.Combine(Path.GetTempPath(), "sc2-tests-" + Process.GetCurrentProcess().Id);
                settings.AskForTitelAndDesc = settings.AutoShutdown = false;
                settings.AutoStopTime = "00:00:00";
                settings.Save();
                instance = new UiHost();
            }
            return instance;
        }

        UiHost()
        {
            ManualResetEventSlim shown = new ManualResetEventSlim();
            Thread ui = new Thread(() =>
            {
                Form = new Form1();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.Wait(30000), "Form1 was not shown");
        }

        public static SettingsPreferences Settings()
        {
            return SettingsPreferences.Current;
        }

        /// <summary>Sets a configuration property that has no setter, as an edit of the file would.</summary>
        public static void SetConfig(string name, object value)
        {
            object section = typeof(SettingsPreferences).GetField("Section", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Settings());
            typeof(ConfigurationElement).GetProperty("Item", BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(object), new[] { typeof(string) }, null)
                .SetValue(section, value, new object[] { name });
        }

        public T Run<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Run(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>A private handler of Form1, called on the UI thread; async: without waiting for it.</summary>
        public void Call(string method, bool async = false, params object[] args)
        {
            MethodInfo m = typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            Action call = () => m.Invoke(Form, args.Length > 0 ? args : m.GetParameters().Select(p => p.ParameterType == typeof(EventArgs) ? EventArgs.Empty : null).ToArray());
            if (async)
                Form.BeginInvoke(call);
            else
                Run(call);
        }

        public T Field<T>(string name)
        {
            FieldInfo f = typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            return Run(() => (T)f.GetValue(Form));
        }

        public string State()
        {
            return Field<object>("curGuiState").ToString();
        }

        public static void WaitFor(Func<bool> condition, int ms, Func<string> what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out waiting for " + what());
                Thread.Sleep(50);
            }
        }

        public static void WaitFor(Func<bool> condition, int ms, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits for a window other than Form1 and the target to open, and returns it.</summary>
        public Form WaitForDialog(Func<Form, bool> which = null)
        {
            Form found = null;
            WaitFor(() => (found = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f != Target && f.Visible && (which == null || which(f))))) != null, 15000, "a dialog");
            return found;
        }

        /// <summary>The text of a message box, which is then closed.</summary>
        public string CloseMessageBox(Func<Form, bool> which = null)
        {
            Form box = WaitForDialog(which);
            return Run(() =>
            {
                // Mono's message box draws its text itself and keeps it in a field.
                FieldInfo message = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string text = (message == null ? "" : message.GetValue(box) + " ") + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
                box.Close();
                return text;
            });
        }

        /// <summary>A plain window of one color at a known place, the window the tests record.</summary>
        public void ShowTarget()
        {
            if (Target != null)
                return;
            Run(() =>
            {
                Target = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(600, 300, 320, 240), BackColor = Color.FromArgb(0, 160, 0) };
                Target.Show();
            });
            Thread.Sleep(500);
        }

        /// <summary>A real click of the left button at a point of the screen.</summary>
        public static void Click(int x, int y)
        {
            Process.Start("xdotool", string.Format("mousemove {0} {1} mousedown 1 sleep 0.2 mouseup 1", x, y)).WaitForExit();
        }

        /// <summary>Selects the target window as a user does: Select, then a click on it.</summary>
        public void SelectTarget()
        {
            ShowTarget();
            // A dialog that just closed may still cover the target on the screen.
            WaitFor(() => Run(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible)) == 2, 5000, "the dialogs to close");
            Thread.Sleep(300);
            Call("ButSelectWindow_Click");
            Assert.Equal("SelectWindow", State());
            Click(760, 420);
            WaitFor(() => State() == "CropMode", 10000, "the crop mode");
        }
    }
}
