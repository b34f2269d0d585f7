/*
 * Shows a form whose OK button passes the current, new and confirmation texts to
 * ChangePasswordEvent and acts on the ERROR_CODE it returns. The subscriber does all checking,
 * confirming and saving. The form only picks the message text from LangManager and decides whether
 * to close. Captions are read from the language table in the constructor, so a later language
 * change reaches only dialogs opened after it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HAUtility.DataDefinition;
using HAUtility.LangLib;

namespace HAServerUi
{
    /// <summary>
    /// The Change P/W dialog. OK hands the three boxes to ChangePasswordEvent, which checks and
    /// saves the change, and shows what it answers. A saved change (SUCCESS, or a password-rule
    /// code with that rule's warning) closes the dialog; any other answer leaves it open.
    /// </summary>
    public class ChangePasswordUi : Form
    {
        private Label labelNowPassword;
        private Label labelNewPassword;
        private Label labelNewPasswordConfirm;
        private TextBox textBoxNowPassword;
        private TextBox textBoxNewPassword;
        private TextBox textBoxNewPasswordConfirm;
        private Button buttonOk;
        private Button buttonCancel;

        public event Func<string, string, string, ERROR_CODE> ChangePasswordEvent;

        /// <summary>
        /// The stored password is cipher text, and the window's handler checks the current password
        /// against it, so the dialog itself keeps no copy.
        /// </summary>
        public ChangePasswordUi(string password)
        {
            InitializeComponent();
            Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_003);
            labelNowPassword.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_001)} :";
            labelNewPassword.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_002)} :";
            labelNewPasswordConfirm.Text = $"{LangManager.TransLanguage(ID_LABEL.LABEL_004)} :";
            buttonOk.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_005);
            buttonCancel.Text = LangManager.TransLanguage(ID_BUTTON.BUTTON_006);
        }

        /// <summary>
        /// Tab order runs current, new, confirmation, OK, then Cancel. Each box sits 3 px above its
        /// label's top, and the rows are 30 px apart.
        /// </summary>
        private void InitializeComponent()
        {
            labelNowPassword = NewLabel("labelNowPassword", 20);
            labelNewPassword = NewLabel("labelNewPassword", 50);
            labelNewPasswordConfirm = NewLabel("labelNewPasswordConfirm", 80);
            textBoxNowPassword = NewPasswordBox("textBoxNowPassword", 17, 0);
            textBoxNewPassword = NewPasswordBox("textBoxNewPassword", 47, 1);
            textBoxNewPasswordConfirm = NewPasswordBox("textBoxNewPasswordConfirm", 77, 2);
            buttonOk = new Button { Name = "buttonOk", Location = new Point(150, 115), Size = new Size(75, 27), TabIndex = 3, UseVisualStyleBackColor = true };
            buttonOk.Click += new EventHandler(buttonOk_Click);
            buttonCancel = new Button { Name = "buttonCancel", Location = new Point(235, 115), Size = new Size(75, 27), TabIndex = 4, UseVisualStyleBackColor = true };
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            BackColor = Color.White;
            ClientSize = new Size(330, 155);
            Controls.AddRange(new Control[] { labelNowPassword, labelNewPassword, labelNewPasswordConfirm,
                textBoxNowPassword, textBoxNewPassword, textBoxNewPasswordConfirm, buttonOk, buttonCancel });
            Font = new Font("Tahoma", 9F);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = HAServerUi.Properties.Resources.HAServer;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ChangePasswordUi";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private static Label NewLabel(string name, int top)
        {
            return new Label { Name = name, AutoSize = true, Location = new Point(15, top) };
        }

        private static TextBox NewPasswordBox(string name, int top, int tabIndex)
        {
            return new TextBox { Name = name, Location = new Point(150, top), Size = new Size(160, 22), PasswordChar = '*', TabIndex = tabIndex };
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            ERROR_CODE ret = ChangePasswordEvent(textBoxNowPassword.Text, textBoxNewPassword.Text, textBoxNewPasswordConfirm.Text);
            // The subscriber returns this when its own confirmation was answered No. Nothing is
            // shown and the dialog stays open for another try.
            if (ret == ERROR_CODE.CHANGEPWD_USER_SELECT_NO)
            {
                return;
            }
            // This test relies on the enum order: every code from CHANGEPWD_PWD_TOO_SHORT to
            // CHANGEPWD_PWD_INVALID_PATTERN counts as saved. For example, abcdefghij is stored but
            // answered with the INVALID_PATTERN text.
            bool saved = ret == ERROR_CODE.SUCCESS || (ret >= ERROR_CODE.CHANGEPWD_PWD_TOO_SHORT && ret <= ERROR_CODE.CHANGEPWD_PWD_INVALID_PATTERN);
            // An error code's own value is used as the table id, so each code needs a text under
            // that id; one that has none shows as its number.
            MessageBox.Show(this, ret == ERROR_CODE.SUCCESS ? LangManager.TransLanguage(ID_LABEL.LABEL_008) : LangManager.TransLanguage((int)ret), Text);
            if (saved)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
