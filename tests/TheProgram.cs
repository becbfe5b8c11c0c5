using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WM16MEV.Tests
{
    // The program as a user starts it: the WM16MEV form on its own UI thread, started once for all
    // tests. Tests run code on that thread with Ui() and answer its message boxes with Answer().
    public static class TheProgram
    {
        static ObleZa.WM16MEV.WM16MEV form;

        public static ObleZa.WM16MEV.WM16MEV Form
        {
            get
            {
                lock (typeof(TheProgram))
                {
                    if (form == null) Start();
                    return form;
                }
            }
        }

        static void Start()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            ObleZa.WM16MEV.WM16MEV f = null;
            Thread ui = new Thread(() =>
            {
                f = new ObleZa.WM16MEV.WM16MEV();
                f.Shown += (s, e) => shown.Set();
                Application.Run(f);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert(WaitFor(() => f != null && f.IsHandleCreated), "the main window did not start");
            form = f;
            // Mono posts every WindowsFormsSynchronizationContext call (the connect worker's end) to
            // one control, made on the first thread that made a control: make it the program's.
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, f);
            Answer(DialogResult.OK);
            Assert(shown.WaitOne(10000), "the main window was not shown");
        }

        static void Assert(bool ok, string what)
        {
            if (!ok) throw new Exception(what);
        }

        public static void Ui(Action a)
        {
            Form.Invoke(a);
        }

        public static T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        // A field of the program's form (or of another object of it), read on the UI thread.
        public static T Field<T>(string name, object o = null)
        {
            o = o ?? Form;
            return Ui(() => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o));
        }

        // Runs one of the form's own handlers or methods on the UI thread, as a click would.
        public static object Call(string name, params object[] args)
        {
            return Ui(() => Form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args));
        }

        public static bool WaitFor(Func<bool> done, int ms = 15000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        static Form OpenMessageBox()
        {
            foreach (Form f in Application.OpenForms)
                if (f.GetType().Name == "MessageBoxForm" && f.Visible) return f;
            return null;
        }

        // Waits for the program's next message box, answers it and returns its text.
        public static string Answer(DialogResult result, int ms = 15000)
        {
            Form mb = null;
            Assert(WaitFor(() => (mb = form.Invoke(new Func<Form>(OpenMessageBox)) as Form) != null, ms), "no message box appeared");
            string text = (string)mb.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mb);
            form.Invoke(new Action(() => mb.DialogResult = result));
            WaitFor(() => !(bool)form.Invoke(new Func<bool>(() => mb.Visible)));
            return text;
        }
    }
}
