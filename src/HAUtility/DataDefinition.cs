namespace HAUtility.DataDefinition
{
    /// <summary>
    /// Result codes. DisplayDisable shows a code through the language table by its numeric value,
    /// so the codes start above every caption id. The password-rule codes must stay between
    /// CHANGEPWD_PWD_TOO_SHORT and CHANGEPWD_PWD_INVALID_PATTERN, as HAServer.ChangePassword
    /// checks that range.
    /// </summary>
    public enum ERROR_CODE
    {
        SUCCESS = 0,
        CONFIG_LOAD_FAILED = 1001,
        CONFIG_UPDATE_FAILED = 1002,
        LICENSE_INVALID_SSM_VERSION = 1101,
        CHANGEPWD_INPUT_INVALID = 1201,
        CHANGEPWD_INVALID = 1202,
        CHANGEPWD_NEWPWD_NOT_MATCH = 1203,
        CHANGEPWD_SAME_NEW_PWD = 1204,
        CHANGEPWD_USER_SELECT_NO = 1205,
        CHANGEPWD_FAILED = 1206,
        CHANGEPWD_ENCRYPT_FAILED = 1207,
        CHANGEPWD_PWD_TOO_SHORT = 1251,
        CHANGEPWD_PWD_INVALID_PATTERN = 1252,
    }

    public enum HAServerState
    {
        STOPPED,
        STARTED,
        PENDING,
    }

    public class ErrorInfo
    {
        public ERROR_CODE errorType;

        public ErrorInfo(ERROR_CODE errorType)
        {
            this.errorType = errorType;
        }
    }

    /// <summary>
    /// The service's last reported state, shared by the window and the pipe handler.
    /// </summary>
    public class HAServerStatus
    {
        private static readonly HAServerStatus instance = new HAServerStatus();

        public HAServerState State { get; set; } = HAServerState.STOPPED;
        public HAServerState OldState { get; set; } = HAServerState.STOPPED;
        public HAServerState WaitingState { get; set; } = HAServerState.STOPPED;
        public ErrorInfo ErrInfo { get; set; }

        private HAServerStatus()
        {
        }

        public static HAServerStatus GetInstance()
        {
            return instance;
        }
    }
}
