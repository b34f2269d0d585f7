/*
 * Runs one shared instance of the program and the service for every test in the Program
 * collection, and gives tests ways to reach its UI thread. The constructor sets up HA_HOME, starts
 * the service and waits for its listening line. It then starts Program.Main and waits until the
 * window is connected and shows Disable. Ui and Post marshal work onto the window's thread, while
 * Click and the wait helpers are called from the test thread. WriteSettings uses the service's
 * console to make the window reload the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HAServerUi.Handler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HAServerUi.Tests
{
    /// <summary>
    /// Starts the stand-in HA Server Service with its console held by the test, then the program
    /// through Program.Main on a UI thread of its own, with HA_HOME in a folder of the test's.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        /// <summary>
        /// A fresh folder per run, so settings from earlier runs cannot leak in.
        /// </summary>
        public readonly string Home = Path.Combine(Path.GetTempPath(), "HAServerUiTests-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> serviceOutput = new List<string>();
        private readonly Process service;
        private readonly Thread uiThread;

        public ProgramFixture()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HA_HOME", Home);
            // Seeds HA_HOME with the config file deployed beside the tests before either process
            // reads it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerConfigurationHandler.CONFIG_FILE_NAME), ServerConfigurationHandler.ConfigFilePath);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

            service = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HAServerService.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Output arrives on another thread, so the list is guarded by its own lock. The end of
            // the stream comes as a null line.
            service.OutputDataReceived += (sender, e) =>
            {
                lock (serviceOutput)
                {
                    serviceOutput.Add(e.Data);
                }
            };
            service.BeginOutputReadLine();
            // Waiting for "listening" before the program starts keeps its first connection
            // attempts from failing.
            WaitFor(() => ServiceSaid("listening"));

            // Main runs on an STA thread, as Windows Forms requires, which leaves the test thread
            // free to poll.
            uiThread = new Thread(Program.Main);
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            WaitFor(() => (Window = Application.OpenForms.OfType<HAServer>().FirstOrDefault()) != null && Window.IsHandleCreated);
            WaitFor(() => ServiceSaid("window connected") && Status == "Disable");
            StartPassword = Text("textBoxPassword");
            // These start values are read once, for tests that compare against the initial state.
            StartCards = Ui(() => ((ComboBox)Find("comboBoxNetworkCard")).Items.Cast<string>().ToList());
        }

        public HAServer Window { get; private set; }
        public string StartPassword { get; }
        public List<string> StartCards { get; }
        public string Status => Text("labelStatus");

        /// <summary>
        /// Invoke blocks until the UI thread has run the call, so results and exceptions come back
        /// to the test thread.
        /// </summary>
        public T Ui<T>(Func<T> func) => (T)Window.Invoke(func);

        public void Ui(Action action) => Window.Invoke(action);

        /// <summary>Runs on the UI thread without waiting, for a step that opens a modal dialog.</summary>
        public void Post(Action action) => Window.BeginInvoke(action);

        /// <summary>
        /// Searches child controls recursively; an unknown name throws IndexOutOfRangeException.
        /// </summary>
        public Control Find(string name, Form form = null) => (form ?? Window).Controls.Find(name, true)[0];

        public string Text(string name, Form form = null) => Ui(() => Find(name, form).Text);

        /// <summary>
        /// The click is posted rather than invoked, because a click that opens a modal dialog would
        /// keep Invoke from returning until the dialog closed.
        /// </summary>
        public void Click(string name, Form form = null) => Post(() => ((Button)Find(name, form)).PerformClick());

        /// <summary>
        /// Calls the protected OnMouseDown through reflection with a left press at 5,5.
        /// </summary>
        public void MouseDown(string name) => Ui(() => typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Find(name), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) }));

        public T WaitForForm<T>(Func<Form, bool> match = null) where T : Form
        {
            Form form = null;
            WaitFor(() => (form = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is T && (match == null || match(f))))) != null);
            return (T)form;
        }

        /// <summary>Presses a button of the open message box and returns the message it showed.</summary>
        public string AnswerMessageBox(string button)
        {
            // Matches the message box by type name and reads its text from a private field; both
            // are internal to the Windows Forms implementation in use.
            Form box = WaitForForm<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
            string message = Ui(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Ui(() => box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick());
            // Waits until the box hides, so the next AnswerMessageBox cannot find the same one.
            WaitFor(() => !Ui(() => box.Visible));
            return message;
        }

        /// <summary>Types a line on the stand-in service's console, which sends it to the window.</summary>
        public void ServiceConsole(string line) => service.StandardInput.WriteLine(line);

        public bool ServiceSaid(string text)
        {
            lock (serviceOutput)
            {
                return serviceOutput.Any(line => line != null && line.Contains(text));
            }
        }

        public void ClearServiceOutput()
        {
            lock (serviceOutput)
            {
                serviceOutput.Clear();
            }
        }

        public void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails the test after 15 s; the condition is polled every 50 ms.
                Assert.True(watch.ElapsedMilliseconds < 15000, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        /// <summary>Writes the settings file and has the service announce the change.</summary>
        public void WriteSettings(Action<ServerConfigurationHandler> change)
        {
            ServerConfigurationHandler settings = new ServerConfigurationHandler();
            Assert.Equal(HAUtility.DataDefinition.ERROR_CODE.SUCCESS, settings.LoadConfiguration());
            change(settings);
            Assert.Equal(HAUtility.DataDefinition.ERROR_CODE.SUCCESS, settings.UpdateConfiguration());
            // Emptying the port box first lets the wait below detect the reload, which ends once
            // the box shows the saved port again.
            Ui(() => Find("textBoxServerPort").Text = "");
            ServiceConsole("CONFIG");
            WaitFor(() => Text("textBoxServerPort") == settings.ServerPort.ToString());
        }

        public void Dispose()
        {
            // Kills the service first, then ends the UI thread's message loop, waits up to 5 s for
            // Main to return, and deletes the folder.
            service.Kill();
            Ui(() => Application.ExitThread());
            uiThread.Join(5000);
            Directory.Delete(Home, true);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
