/*
 * Test helpers: each test runs on the UI thread in a sandbox of its own (working folder, EDID
 * state folder, GPU setting, no trial start in the registry); Dialogs answers the modal windows
 * that the program opens, recording and closing every message box.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using EdidTool;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EdidTool.Tests
{
    internal sealed class Sandbox
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "edidtool-test-" + Guid.NewGuid().ToString("N"));

        public Sandbox(string gpus = null)
        {
            Assert.StartsWith("/tmp/edidtool-tests-home", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
            LogHelper.Instance.dispose(); // the log opens again here
            Environment.SetEnvironmentVariable("NVAPI_STUB_STATE", State);
            Environment.SetEnvironmentVariable("NVAPI_GPUS", gpus);
            Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
            Form1.IsActivated = false;
        }

        public string State => Path.Combine(Dir, "nvapi");

        private static readonly string TrialKey = (string)typeof(RegistryTrialHelper)
            .GetField("REG_KEY_PATH", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public static void StartTrial(double minutesAgo)
        {
            RegistryTrialHelper.SetFirstRunTime(DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    internal static class Gui
    {
        /// <summary>
        /// One UI thread for all tests, as the program has: Mono marshals async continuations to
        /// the first thread that used Windows Forms.
        /// </summary>
        private static readonly BlockingCollection<Action> work = StartUiThread();

        private static BlockingCollection<Action> StartUiThread()
        {
            // Each closed main window leaves its 30 s rebuild worker asleep on a pool thread.
            ThreadPool.SetMinThreads(64, 64);
            var queue = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>Runs the body on the UI thread, then closes the windows it left open, and rethrows what it throws.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MonitorInfo)).ToList()) f.Close();
                    done.Set();
                }
            });
            Assert.True(done.Wait(TimeSpan.FromSeconds(90)), "the test's UI work did not end");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Until(Func<bool> done, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static Form1 Start()
        {
            var form = new Form1();
            form.Show();
            Until(() => Get<System.Windows.Forms.Timer>(form, "countdownTimer") != null || Form1.IsActivated);
            return form;
        }

        public static T Get<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static List<disport> Slots(Form1 form) => Get<List<disport>>(form, "userControlsList");

        /// <summary>Raises the control's Click, MouseDown or MouseUp as the user's mouse would.</summary>
        public static void Raise(Control c, string on, EventArgs e = null)
        {
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { e ?? EventArgs.Empty });
        }

        public static Color Pixel(Image image) => ((Bitmap)image).GetPixel(0, 0);
    }

    /// <summary>
    /// Closes every message box that opens, keeping its text in Messages, and hands each other
    /// window the program opens to the next step, in order, until the step returns true.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Queue<Func<Form, bool>> steps;
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly System.Windows.Forms.Timer stepper = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Form main;

        public Dialogs(Form main, params Func<Form, bool>[] steps)
        {
            this.main = main;
            this.steps = new Queue<Func<Form, bool>>(steps);
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Open().Where(f => f.GetType().Name == "MessageBoxForm"))
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
            };
            stepper.Tick += (s, e) =>
            {
                foreach (Form f in Open().Where(f => f != main && f.GetType().Name != "MessageBoxForm" && !(f is MonitorInfo)))
                {
                    if (this.steps.Count > 0 && this.steps.Peek()(f)) this.steps.Dequeue();
                }
            };
            closer.Start();
            stepper.Start();
        }

        public bool Done => steps.Count == 0;

        private static List<Form> Open() => Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();

        /// <summary>Waits until every step has run and no message box is open.</summary>
        public void Settle(int ms = 5000)
        {
            Gui.Until(() => Done && !Open().Any(f => f.GetType().Name == "MessageBoxForm"), ms);
            Gui.Pump(100);
        }

        public void Dispose()
        {
            closer.Dispose();
            stepper.Dispose();
        }
    }
}
