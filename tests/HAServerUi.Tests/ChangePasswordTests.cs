/*
 * Drives the program's change-password dialog end to end through ProgramFixture, checking the
 * message boxes, the saved file and what the service prints. Every case starts from the settings
 * that Submit writes, so cases do not depend on each other.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HAServerUi.Handler;
using Xunit;

namespace HAServerUi.Tests
{
    [Collection("Program")]
    public class ChangePasswordTests
    {
        private readonly ProgramFixture fixture;

        public ChangePasswordTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
        }

        private ChangePasswordUi Submit(string nowPassword, string newPassword, string newPasswordConfirm)
        {
            // Resets the stored password to TestSettings.Password. Clearing the service output
            // makes later ServiceSaid checks see only this case.
            fixture.WriteSettings(TestSettings.Valid);
            fixture.ClearServiceOutput();
            fixture.Click("buttonChangePassword");
            ChangePasswordUi dialog = fixture.WaitForForm<ChangePasswordUi>();
            fixture.Ui(() =>
            {
                fixture.Find("textBoxNowPassword", dialog).Text = nowPassword;
                fixture.Find("textBoxNewPassword", dialog).Text = newPassword;
                fixture.Find("textBoxNewPasswordConfirm", dialog).Text = newPasswordConfirm;
            });
            // The click is posted, so Submit returns while the handler runs, and the caller
            // answers its message boxes.
            fixture.Click("buttonOk", dialog);
            return dialog;
        }

        [Theory]
        [InlineData("secret99", "The password has been changed.")]
        [InlineData("abcdefghij", "The password has been changed, but it should hold both letters and digits.")]
        public void Change_SavesEncryptedAndTellsTheService(string newPassword, string message)
        {
            ChangePasswordUi dialog = Submit(TestSettings.Password, newPassword, newPassword);

            // The handler asks for confirmation first; after Yes, the second box shows the result.
            // In the rule-warning row the password is still saved.
            Assert.Equal("Do you want to change?", fixture.AnswerMessageBox("Yes"));
            Assert.Equal(message, fixture.AnswerMessageBox("OK"));

            fixture.WaitFor(() => fixture.Ui(() => dialog.IsDisposed));
            Assert.Equal(TestSettings.Encrypt(newPassword), TestSettings.Saved().Password);
            Assert.Equal(newPassword, fixture.Text("textBoxPassword"));
            // Passes only if the service printed "settings updated" after the clear in Submit.
            fixture.WaitFor(() => fixture.ServiceSaid("settings updated"));
        }

        [Theory]
        [InlineData("wrong", "", "", "Fill in all three passwords.")]
        [InlineData("wrong", "secret99", "other99", "The current password is wrong.")]
        [InlineData(TestSettings.Password, TestSettings.Password, "other99", "The new password and its confirmation differ.")]
        [InlineData(TestSettings.Password, TestSettings.Password, TestSettings.Password, "The new password is the same as the current one.")]
        public void Change_ChecksInOrder_AndSavesNothing(string nowPassword, string newPassword, string newPasswordConfirm, string message)
        {
            ChangePasswordUi dialog = Submit(nowPassword, newPassword, newPasswordConfirm);
            byte[] before = File.ReadAllBytes(ServerConfigurationHandler.ConfigFilePath);

            // Each row passes the earlier checks and fails a later one. For example, the second
            // row also has a mismatched confirmation but gets the current-password message, which
            // pins the order of the checks.
            Assert.Equal(message, fixture.AnswerMessageBox("OK"));

            Assert.True(fixture.Ui(() => dialog.Visible));
            fixture.Click("buttonCancel", dialog);
            fixture.WaitFor(() => fixture.Ui(() => dialog.IsDisposed));
            // Byte equality shows the file was not rewritten at all.
            Assert.Equal(before, File.ReadAllBytes(ServerConfigurationHandler.ConfigFilePath));
        }
    }
}
