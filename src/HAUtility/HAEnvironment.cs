using System;

namespace HAUtility
{
    public static class HAEnvironment
    {
        /// <summary>
        /// The folder that holds the settings file: the one named by the environment variable
        /// HA_HOME when set, else the program's own folder.
        /// </summary>
        public static string HA_HOME_PATH
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("HA_HOME");
                return String.IsNullOrEmpty(home) ? AppDomain.CurrentDomain.BaseDirectory : home;
            }
        }

        /// <summary>
        /// 32 characters, the 256-bit key of AES256Cipher.
        /// </summary>
        public const string AES256_CIPHER_KEY = "HAServerConfigurationCipherKey01";
    }
}
