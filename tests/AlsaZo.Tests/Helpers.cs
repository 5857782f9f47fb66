using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlsaZo.Forms;
using AlsaZo.Utility;
using Xunit;

// The jobs share the application folder and the UI thread's dialogs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlsaZo.Tests
{
    /// <summary>
    /// Reaches the members that the program's forms keep to themselves.
    /// </summary>
    internal static class Private
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }
    }

    /// <summary>
    /// Answers, in order, the modal dialogs that a job opens, from a timer on the test's thread;
    /// the message boxes' texts are kept. A dialog that no answer expects is cancelled, so that
    /// the job ends and the test fails on what it saw.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Queue<Func<Form, bool>> _answers;
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public readonly List<string> Messages = new List<string>();

        public Dialogs(params Func<Form, bool>[] answers)
        {
            // Background work and downloads report back through the UI thread's context.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            _answers = new Queue<Func<Form, bool>>(answers);
            _timer.Interval = 50;
            _timer.Tick += Tick;
            _timer.Start();
        }

        public static Func<Form, bool> Reply(DialogResult result)
        {
            return form => IsMessageBox(form) && Answer(form, result);
        }

        public static Func<Form, bool> On<T>(Action<T> act) where T : Form
        {
            return form =>
            {
                T dialog = form as T;
                if (dialog != null)
                {
                    act(dialog);
                }
                return dialog != null;
            };
        }

        public static bool Answer(Form form, DialogResult result)
        {
            form.DialogResult = result;
            return true;
        }

        public bool Done
        {
            get { return _answers.Count == 0; }
        }

        /// <summary>
        /// Runs the message loop until every answer is given, for what a shown form starts.
        /// </summary>
        public void Pump()
        {
            for (int i = 0; i < 3000 && !Done; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        private void Tick(object sender, EventArgs e)
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !_answered.Contains(f));
            if (top == null)
            {
                return;
            }
            if (_answers.Count > 0 && _answers.Peek()(top))
            {
                _answers.Dequeue();
            }
            else if (top is BackgrondWorkerProgressForm || top is FileDownloadProgressForm || top is SplashForm)
            {
                // These close by themselves.
                return;
            }
            else
            {
                top.DialogResult = DialogResult.Cancel;
            }
            _answered.Add(top);
            if (IsMessageBox(top))
            {
                Messages.Add(Private.Field<string>(top, "msgbox_text"));
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
            SynchronizationContext.SetSynchronizationContext(_context);
        }
    }

    /// <summary>
    /// Gives a test an empty folder at a path that the program uses, keeping a folder already
    /// there aside until the test ends.
    /// </summary>
    internal sealed class Aside : IDisposable
    {
        private readonly string _path;

        public Aside(string path)
        {
            _path = path;
            if (Directory.Exists(_path))
            {
                Directory.Move(_path, _path + ".saved");
            }
            Directory.CreateDirectory(_path);
        }

        public void Dispose()
        {
            Directory.Delete(_path, true);
            if (Directory.Exists(_path + ".saved"))
            {
                Directory.Move(_path + ".saved", _path);
            }
        }
    }

    /// <summary>
    /// Master databases and update packages in the engine's file format.
    /// </summary>
    internal static class Data
    {
        public static string Master(string version)
        {
            return "LASSODB " + version + "\nCD0001\tThe Quiet Harbour\tMira Solenne\t12\n";
        }

        public static string Package(string from, string to)
        {
            return "LASSOUPD " + from + " " + to + "\nCD" + to + "\tRecord of " + to + "\n";
        }

        public static string Md5(string content)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(content))).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// A file of the repository, such as the stand-ins' sample data.
        /// </summary>
        public static string Shipped(string path)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Data).Assembly.Location), "../../../../..", path);
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>
    /// The update server of the tests' settings: the feed and the packages published to it.
    /// </summary>
    internal sealed class UpdateServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        public readonly string Url;

        public UpdateServer()
        {
            // The feed's address from the settings, as the program reads it.
            Url = new Uri(new Uri(new AppConfiguration().GetRssInfo().URL), "/").ToString();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _listener.BeginGetContext(Serve, null);
        }

        /// <summary>
        /// Publishes the feed, newest first: each package is { file name, version, content },
        /// with an MD5 as a fourth value where it should not match the content.
        /// </summary>
        public void Publish(params string[][] packages)
        {
            StringBuilder items = new StringBuilder();
            foreach (string[] p in packages)
            {
                lock (_files)
                {
                    _files[p[0]] = Encoding.UTF8.GetBytes(p[2]);
                }
                items.AppendFormat("<item><guid>ID-{1}</guid><title>{0}</title><version>{1}</version><pubDate>Sun, 01 Nov 2026 09:00:00 GMT</pubDate>"
                    + "<enclosure url=\"{2}{0}\" length=\"{3}\" type=\"application/octet-stream\" /><md5>{4}</md5></item>",
                    p[0], p[1], Url, _files[p[0]].Length, p.Length > 3 ? p[3] : Data.Md5(p[2]));
            }
            lock (_files)
            {
                _files["rss.xml"] = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Updates</title>" + items + "</channel></rss>");
            }
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Serve, null);
            }
            catch (Exception)
            {
                return;
            }
            byte[] body;
            lock (_files)
            {
                _files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null)
            {
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
