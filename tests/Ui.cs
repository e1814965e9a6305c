using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace QuasaTo.Tests
{
    /// <summary>
    /// One STA thread with a message loop, as the program has; tests run their UI work on it.
    /// Modal dialogs (message boxes and the program's own dialogs) are answered by a timer on that
    /// thread from a queue that the test fills, and every message box text is recorded.
    /// </summary>
    static class Ui
    {
        private static Control marshal;
        private static Thread thread;

        /// <summary>
        /// The UI thread's application context. Its MainForm is the program's window, as in
        /// Program.Main: Mono posts the quit of Application.Exit to the thread of the context's
        /// main form (else to the first UI thread), so the loop ends when the program closes.
        /// </summary>
        public static ApplicationContext Context;
        private static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Starts a fresh UI thread, as each start of the program has its own (MainForm names its
        /// thread, and closing it ends that thread's message loop).
        /// </summary>
        public static void NewThread()
        {
            var ready = new ManualResetEvent(false);
            Control c = null;
            thread = new Thread(() =>
            {
                c = new Control();
                c.CreateControl();
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                Context = new ApplicationContext();
                ready.Set();
                Application.Run(Context);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            marshal = c;
        }

        /// <summary>Waits until the UI thread's message loop has ended.</summary>
        public static bool EndThread() => thread.Join(10000);

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            IAsyncResult done = marshal.BeginInvoke((MethodInvoker)(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
            }));
            if (!done.AsyncWaitHandle.WaitOne(60000))
                throw new TimeoutException("The UI thread did not answer.");
            if (error != null)
                throw new TargetInvocationException(error.Message, error);
            return result;
        }

        public static void Run(Action action) => Run(() => { action(); return 0; });

        /// <summary>Starts an action that may open a modal dialog, without waiting for it.</summary>
        public static void Post(Action action) => marshal.BeginInvoke(action);

        /// <summary>Lets the UI thread work until the condition holds (checked on that thread).</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (Run(condition))
                    return true;
                Thread.Sleep(50);
            }
            return Run(condition);
        }

        /// <summary>Queues the answer to the next modal dialog: a message box button or a form action.</summary>
        public static void Answer(DialogResult result) => Answer(f => { f.DialogResult = result; return true; });

        public static void Answer(Func<Form, bool> action)
        {
            lock (answers)
                answers.Enqueue(action);
        }

        private static readonly FieldInfo msgboxText = typeof(Form).Assembly
            .GetType("System.Windows.Forms.MessageBox+MessageBoxForm")?
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        private static void AnswerDialogs()
        {
            Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (modal == null)
                return;
            bool isMessageBox = modal.GetType() == msgboxText?.DeclaringType;
            Func<Form, bool> action = null;
            lock (answers)
            {
                if (answers.Count != 0)
                    action = answers.Dequeue();
            }
            if (isMessageBox)
            {
                lock (Messages)
                    Messages.Add((string)msgboxText.GetValue(modal));
                // An unexpected message box is closed, so no test hangs on it.
                if (action == null)
                    modal.DialogResult = DialogResult.Cancel;
            }
            action?.Invoke(modal);
        }

        /// <summary>The message box texts shown so far; the list starts empty again.</summary>
        public static string[] TakeMessages()
        {
            lock (Messages)
            {
                string[] texts = Messages.ToArray();
                Messages.Clear();
                return texts;
            }
        }
    }

    /// <summary>Reaches the program's private members, as its own event handlers do.</summary>
    static class Priv
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null)
                    return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null)
                    return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Clicks a menu item or button the way a user does.</summary>
        public static void Click(object o, string name) => Get<ToolStripItem>(o, name).PerformClick();
    }
}
