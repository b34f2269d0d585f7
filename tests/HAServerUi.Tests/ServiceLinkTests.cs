/*
 * These tests drive the shared running window to check how it talks to the service: an Enable or
 * Disable click, the request and reply lines the service reports, and the status text the window
 * ends on. Most tests write known settings and clear the service output first, so ServiceSaid only
 * sees lines caused by their own click. Every class in the "Program" collection shares one window,
 * so each test sets up the state it asserts on itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HAServerUi.Handler;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace HAServerUi.Tests
{
    /// <summary>
    /// Tests that share this collection name run one at a time against one ProgramFixture instance,
    /// never in parallel.
    /// </summary>
    [Collection("Program")]
    public class ServiceLinkTests
    {
        /// <summary>
        /// These controls must all be disabled while the service is enabled and enabled while it is
        /// disabled. Enabled() reads them in this order. buttonDisable follows the opposite rule,
        /// so it is checked on its own.
        /// </summary>
        private static readonly string[] Settings =
        {
            "comboBoxNetworkCard", "comboBoxServerAddress", "textBoxServerPort", "textBoxSMAddress",
            "textBoxSMPort", "textBoxPassword", "buttonChangePassword", "buttonEnable",
        };

        private readonly ProgramFixture fixture;

        public ServiceLinkTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// fixture.Ui runs the read on the window's UI thread rather than the test thread.
        /// </summary>
        private bool[] Enabled() => fixture.Ui(() => Settings.Select(name => fixture.Find(name).Enabled).ToArray());

        [Fact]
        public void Enable_WithGoodFields_SavesWritesShortcutAndLocksSettings()
        {
            fixture.WriteSettings(TestSettings.Valid);
            string shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "HA Web Viewer.url");
            // Deleting the shortcut first means the later read proves this click wrote it.
            // File.Delete does not throw when the file is absent.
            File.Delete(shortcut);
            fixture.ClearServiceOutput();

            fixture.Click("buttonEnable");

            // The request line is awaited first. Then the reply and the status text are awaited
            // together, because the status only changes after the service answers.
            fixture.WaitFor(() => fixture.ServiceSaid("request: ENABLE"));
            fixture.WaitFor(() => fixture.ServiceSaid("sent: STATE STARTED") && fixture.Status == "Enable");
            ServerConfigurationHandler saved = TestSettings.Saved();
            Assert.True(saved.IsHAServerEnable);
            // The file keeps the password encrypted, so the expected value goes through the same
            // Encrypt helper.
            Assert.Equal(TestSettings.Encrypt(TestSettings.Password), saved.Password);
            Assert.Contains("URL=http://127.0.0.1:8888/ha/loginPage", File.ReadAllText(shortcut));
            // Assert.False is applied to each element, so every listed setting must be locked.
            Assert.All(Enabled(), Assert.False);
            Assert.True(fixture.Ui(() => fixture.Find("buttonDisable").Enabled));
        }

        [Fact]
        public void Enable_WithEmptySMAddress_SavesNothing()
        {
            fixture.WriteSettings(TestSettings.Valid);
            // This byte snapshot lets the end of the test prove the click wrote nothing to the
            // file.
            byte[] before = File.ReadAllBytes(ServerConfigurationHandler.ConfigFilePath);
            fixture.Ui(() => fixture.Find("textBoxSMAddress").Text = "");
            fixture.ClearServiceOutput();

            fixture.Click("buttonEnable");

            // With the SM address empty, the click leads to a DISABLE request and the Disable
            // status. The next assert checks that ENABLE was never requested.
            fixture.WaitFor(() => fixture.ServiceSaid("request: DISABLE"));
            fixture.WaitFor(() => fixture.ServiceSaid("sent: STATE STOPPED") && fixture.Status == "Disable");
            Assert.False(fixture.ServiceSaid("request: ENABLE"));
            Assert.Equal(before, File.ReadAllBytes(ServerConfigurationHandler.ConfigFilePath));
        }

        [Fact]
        public void Disable_SendsItsRequestAndUnlocksSettings()
        {
            fixture.WriteSettings(TestSettings.Valid);
            // Puts the window into the started state so the Disable click has something to stop.
            fixture.ServiceConsole("STATE STARTED STOPPED STARTED SUCCESS");
            fixture.WaitFor(() => fixture.Status == "Enable");
            fixture.ClearServiceOutput();

            fixture.Click("buttonDisable");

            fixture.WaitFor(() => fixture.ServiceSaid("request: DISABLE"));
            fixture.WaitFor(() => fixture.ServiceSaid("sent: STATE STOPPED") && fixture.Status == "Disable");
            Assert.All(Enabled(), Assert.True);
        }

        [Theory]
        [InlineData("STATE PENDING STOPPED STARTED SUCCESS", "Waiting STOPPED -> STARTED...")]
        [InlineData("STATE STOPPED STARTED STOPPED CHANGEPWD_FAILED", "Disable : The password could not be saved.")]
        [InlineData("STATE STOPPED STARTED STOPPED 1001", "Disable : The settings file cannot be read.")]
        [InlineData("STATE STOPPED STARTED STOPPED LICENSE_INVALID_SSM_VERSION", "Disable : HA Server need SSM-Enterprise or SSM-SI License.")]
        [InlineData("STATE STOPPED STARTED STOPPED SUCCESS", "Disable")]
        public void ServiceState_ShowsInTheStatusLine(string line, string status)
        {
            // Resetting the status to "-" makes the wait depend on this line, even when the
            // expected text equals the previous status, as with "Disable".
            fixture.Ui(() => fixture.Window.DisplayMessage("-"));

            fixture.ServiceConsole(line);

            fixture.WaitFor(() => fixture.Status == status);
        }

        [Fact]
        public void LicenceChange_WhileStarted_ShowsEnableAgain()
        {
            fixture.ServiceConsole("STATE STARTED STOPPED STARTED SUCCESS");
            fixture.WaitFor(() => fixture.Status == "Enable");
            fixture.Ui(() => fixture.Window.DisplayMessage("-"));

            // After the reset to "-", the LICENSE line alone must bring back "Enable". The STATE
            // line that follows checks that state tracking still works afterwards.
            fixture.ServiceConsole("LICENSE");

            fixture.WaitFor(() => fixture.Status == "Enable");
            fixture.ServiceConsole("STATE STOPPED STARTED STOPPED SUCCESS");
            fixture.WaitFor(() => fixture.Status == "Disable");
        }

        [Fact]
        public void Request_WithoutService_IsLoggedNotThrown()
        {
            // MemoryAppender keeps log4net events in memory so the test can search their messages.
            MemoryAppender memory = new MemoryAppender();
            BasicConfigurator.Configure(memory);

            // A fresh PipeHandler with no connected service must log the failed send rather than
            // throw.
            new PipeHandler().RequestHAServerEnable();

            Assert.Contains(memory.GetEvents(), e => e.RenderedMessage.Contains("ENABLE not sent"));
        }
    }
}
