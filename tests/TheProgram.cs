using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WM16MEV.Tests
{
    // The program as a user starts it: the WM16MEV form on its own UI thread, started once for all
    // tests. Tests run code on that thread with Ui() and answer its dialogs and message boxes with Box().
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
            Box("Start-up");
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

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        public static Form Find(string caption)
        {
            return Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption));
        }

        // Waits for the window titled caption and answers it: a file dialog with the file name and
        // Save, a message box with result. Returns the message box's text.
        public static string Box(string caption, DialogResult result = DialogResult.OK, string file = null, int ms = 15000)
        {
            Form f = null;
            Assert(WaitFor(() => (f = Find(caption)) != null, ms), caption);
            string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
            f.Invoke((Action)(() =>
            {
                if (file == null) { f.DialogResult = result; return; }
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                All(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
            }));
            WaitFor(() => Find(caption) != f);
            return text;
        }
    }
}
