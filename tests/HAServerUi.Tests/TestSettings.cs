/*
 * Shared settings values for the tests: a known password, the name of the loopback adapter, the
 * settings file's encryption, a Valid filler for WriteSettings, and Saved, which rereads the file
 * from disk.
 */
using System.Linq;
using System.Net.NetworkInformation;
using HAServerUi.Handler;
using HAUtility;
using HAUtility.Encryption;

namespace HAServerUi.Tests
{
    public static class TestSettings
    {
        public const string Password = "admin1234";

        /// <summary>The adapter that holds 127.0.0.1.</summary>
        public static string Loopback => NetworkInterface.GetAllNetworkInterfaces()
            .First(nic => nic.GetIPProperties().UnicastAddresses.Any(address => address.Address.ToString() == "127.0.0.1")).Name;

        /// <summary>
        /// This uses the same key constant as the application, so encrypted values compare equal to
        /// what the window saves.
        /// </summary>
        public static string Encrypt(string text) => AES256Cipher.Encrypt(text, HAEnvironment.AES256_CIPHER_KEY);

        /// <summary>Fields that Apply accepts, with the service disabled.</summary>
        public static void Valid(ServerConfigurationHandler settings)
        {
            settings.NetworkCard = Loopback;
            settings.ServerAddress = "127.0.0.1";
            settings.ServerPort = 9500;
            settings.SMAddress = "127.0.0.1";
            settings.SMPort = 9600;
            // The file keeps the encrypted form, so the plain Password is encrypted before it is
            // stored.
            settings.Password = Encrypt(Password);
            // The service starts disabled, so the Enable tests begin from a stopped state.
            settings.IsHAServerEnable = false;
        }

        public static ServerConfigurationHandler Saved()
        {
            ServerConfigurationHandler saved = new ServerConfigurationHandler();
            // A new handler that loads from disk shows what was actually written, not the window's
            // in-memory copy.
            saved.LoadConfiguration();
            return saved;
        }
    }
}
