/*
 * These tests check what the window shows: values captured at start-up, fields refilled when the
 * settings file changes, the adapter and address lists, the version page, Korean captions, and
 * hiding to the tray. The Korean test builds its own window and restores English afterwards,
 * because the language choice outlives the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using HAServerUi.Handler;
using HAUtility.LangLib;
using Xunit;

namespace HAServerUi.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture fixture;

        public StartTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Start_ShowsTheSettingsFileAndTheAdapters()
        {
            // StartPassword and StartCards are what the fixture recorded at start-up: the password
            // in plain text and the adapter names in NetworkInterface order.
            Assert.Equal(TestSettings.Password, fixture.StartPassword);
            Assert.Equal(NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.Name), fixture.StartCards);
            Assert.Equal("HA Server Configuration", fixture.Ui(() => fixture.Window.Text));
        }

        [Fact]
        public void SettingsChange_ShowsInTheWindow()
        {
            fixture.WriteSettings(TestSettings.Valid);

            Assert.Equal(TestSettings.Loopback, fixture.Text("comboBoxNetworkCard"));
            Assert.Equal("127.0.0.1", fixture.Text("comboBoxServerAddress"));
            Assert.Equal("9600", fixture.Text("textBoxSMPort"));
            Assert.Equal("127.0.0.1", fixture.Text("textBoxSMAddress"));
        }

        [Fact]
        public void CardList_ShowsAdapters_AndAddressListTheChosenCardsAddresses()
        {
            // The settings line arrives on the pipe's thread: with no card set, the card list is
            // refilled there too.
            fixture.Ui(() => ((ComboBox)fixture.Find("comboBoxNetworkCard")).Items.Clear());
            // The empty NetworkCard is what makes the window refill the list that was just
            // cleared.
            fixture.WriteSettings(settings => settings.NetworkCard = "");
            string[] cards = NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.Name).ToArray();
            Assert.Equal(cards, fixture.Ui(() => ((ComboBox)fixture.Find("comboBoxNetworkCard")).Items.Cast<string>().ToArray()));

            fixture.Ui(() => ((ComboBox)fixture.Find("comboBoxNetworkCard")).SelectedIndex = Array.IndexOf(cards, TestSettings.Loopback));
            // Pressing the mouse on the address list fills it from the chosen card, so with the
            // loopback adapter the list must be exactly 127.0.0.1.
            fixture.MouseDown("comboBoxServerAddress");

            Assert.Equal(new[] { "127.0.0.1" }, fixture.Ui(() => ((ComboBox)fixture.Find("comboBoxServerAddress")).Items.Cast<string>().ToArray()));
        }

        [Fact]
        public void VersionPage_ShowsVersionAndBuildDate()
        {
            // The expected suffix is the last write time of the assembly file in yyMMdd form,
            // added after an underscore to the version.
            string buildDate = File.GetLastWriteTime(typeof(HAServer).Assembly.Location).ToString("yyMMdd");

            Assert.Equal("v1.60.0_" + buildDate, fixture.Text("Label_Version_VersionValue"));
            Assert.Equal("Version", fixture.Text("VersionPage"));
        }

        [Fact]
        public void KoreanSettings_ShowKoreanCaptions()
        {
            fixture.WriteSettings(settings => settings.Language = "Korean");
            try
            {
                string[] captions = fixture.Ui(() =>
                {
                    // This window is built and disposed inside the UI call, so it never replaces
                    // the fixture's window.
                    using (HAServer window = new HAServer(new ServerConfigurationHandler(), new PipeHandler()))
                    {
                        return new[] { window.Text, window.Controls.Find("labelNetworkCard", true)[0].Text };
                    }
                });
                Assert.Equal(new[] { "HA 서버 설정", "네트워크 카드 :" }, captions);
            }
            finally
            {
                // Both the settings file and LangManager are reset, because LangManager's language
                // stays set for later tests.
                fixture.WriteSettings(settings => settings.Language = "English");
                LangManager.SetLanguage("English");
            }
        }

        [Fact]
        public void Close_HidesTheWindow_AndTheTrayShowsItAgain()
        {
            fixture.Click("buttonCancel");
            // Cancel only hides the window. It stays alive with Visible false, so the tray can
            // show it again.
            fixture.WaitFor(() => !fixture.Ui(() => fixture.Window.Visible));

            NotifyIcon trayIcon = fixture.Ui(() => Program.CreateTrayIcon(fixture.Window));
            // OnDoubleClick is non-public in NotifyIcon, so reflection calls it to act as a
            // double-click on the tray icon.
            fixture.Ui(() => typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(trayIcon, new object[] { EventArgs.Empty }));

            Assert.True(fixture.Ui(() => fixture.Window.Visible));
            // Disposing the icon removes it from the tray once the check is done.
            fixture.Ui(() => trayIcon.Dispose());
        }
    }
}
