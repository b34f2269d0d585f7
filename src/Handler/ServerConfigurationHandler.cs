/*
 * Maps the ServerConfigurations properties one to one onto child elements of a ServerConfiguration
 * XML file, and checks the values the user enters. LoadConfiguration and UpdateConfiguration log
 * problems and report them as ERROR_CODE values instead of throwing. The rule checks return codes
 * or a bool. ChangePassword only sets the property, so UpdateConfiguration must follow for the new
 * cipher text to reach the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Linq;
using HAUtility;
using HAUtility.Configuration;
using HAUtility.DataDefinition;
using log4net;

namespace HAServerUi.Handler
{
    /// <summary>
    /// The configuration, read from and written to HAServerConfig.xml in HA_HOME_PATH.
    /// </summary>
    public class ServerConfigurationHandler : ServerConfigurations
    {
        public const string CONFIG_FILE_NAME = "HAServerConfig.xml";
        public const int MIN_PASSWORD_LENGTH = 8;

        private readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string ConfigFilePath
        {
            // The path is built on every access, not cached.
            get { return Path.Combine(HAEnvironment.HA_HOME_PATH, CONFIG_FILE_NAME); }
        }

        public ERROR_CODE LoadConfiguration()
        {
            try
            {
                XElement root = XElement.Load(ConfigFilePath);
                // A missing text element reads as null. A missing or unparsable number or bool
                // throws and gives CONFIG_LOAD_FAILED, and properties set before that point keep
                // their new values.
                NetworkCard = (string)root.Element("NetworkCard");
                ServerAddress = (string)root.Element("ServerAddress");
                ServerPort = (int)root.Element("ServerPort");
                SMAddress = (string)root.Element("SMAddress");
                SMPort = (int)root.Element("SMPort");
                FailureDetectionTime = (int)root.Element("FailureDetectionTime");
                FailoverSuccessTime = (int)root.Element("FailoverSuccessTime");
                FailbackSuccessTime = (int)root.Element("FailbackSuccessTime");
                Password = (string)root.Element("Password");
                IsHAServerEnable = (bool)root.Element("IsHAServerEnable");
                Language = (string)root.Element("Language");
                return ERROR_CODE.SUCCESS;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("[ServerConfigurationHandler] LoadConfiguration : {0}", ex.Message));
                return ERROR_CODE.CONFIG_LOAD_FAILED;
            }
        }

        public ERROR_CODE UpdateConfiguration()
        {
            try
            {
                // Writes every property and replaces the whole file. Null strings become empty
                // elements, so they load back as empty strings rather than null.
                new XElement("ServerConfiguration",
                    new XElement("NetworkCard", NetworkCard ?? ""),
                    new XElement("ServerAddress", ServerAddress ?? ""),
                    new XElement("ServerPort", ServerPort),
                    new XElement("SMAddress", SMAddress ?? ""),
                    new XElement("SMPort", SMPort),
                    new XElement("FailureDetectionTime", FailureDetectionTime),
                    new XElement("FailoverSuccessTime", FailoverSuccessTime),
                    new XElement("FailbackSuccessTime", FailbackSuccessTime),
                    new XElement("Password", Password ?? ""),
                    new XElement("IsHAServerEnable", IsHAServerEnable),
                    new XElement("Language", Language ?? "")).Save(ConfigFilePath);
                return ERROR_CODE.SUCCESS;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("[ServerConfigurationHandler] UpdateConfiguration : {0}", ex.Message));
                return ERROR_CODE.CONFIG_UPDATE_FAILED;
            }
        }

        /// <summary>
        /// The server and SM addresses must be IPv4 addresses and both ports within 1 to 65535.
        /// </summary>
        public bool Validate()
        {
            return IsIPv4Address(ServerAddress) && IsIPv4Address(SMAddress) && IsPort(ServerPort) && IsPort(SMPort);
        }

        /// <summary>
        /// A password needs at least MIN_PASSWORD_LENGTH characters, with letters and digits.
        /// </summary>
        public ERROR_CODE CheckPasswordCondition(string newPassword)
        {
            // Length is checked first, so abc1234 (seven characters) is TOO_SHORT even though it
            // has both kinds of character.
            if (newPassword.Length < MIN_PASSWORD_LENGTH)
            {
                return ERROR_CODE.CHANGEPWD_PWD_TOO_SHORT;
            }
            // char.IsLetter and char.IsDigit accept any Unicode letter or decimal digit, not just
            // ASCII.
            if (!newPassword.Any(char.IsLetter) || !newPassword.Any(char.IsDigit))
            {
                return ERROR_CODE.CHANGEPWD_PWD_INVALID_PATTERN;
            }
            return ERROR_CODE.SUCCESS;
        }

        public ERROR_CODE ChangePassword(string cipherPassword)
        {
            // Takes the text as given, with no check or encryption here, and always reports
            // SUCCESS.
            Password = cipherPassword;
            return ERROR_CODE.SUCCESS;
        }

        private static bool IsIPv4Address(string address)
        {
            IPAddress ip;
            // The four-part count matters because IPAddress.TryParse also accepts short forms such
            // as 127.1. The family check then rejects IPv6 text such as ::1.
            return address != null && address.Split('.').Length == 4
                && IPAddress.TryParse(address, out ip) && ip.AddressFamily == AddressFamily.InterNetwork;
        }

        private static bool IsPort(int port)
        {
            // Both 0 and 65536 fail.
            return port >= 1 && port <= 65535;
        }
    }
}
