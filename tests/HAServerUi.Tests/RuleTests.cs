/*
 * Checks the settings rules, the cipher and the settings file directly, without starting the
 * program. This class sits outside the Program collection. The assembly-wide switch that turns off
 * parallel tests keeps its HA_HOME change from racing the fixture.
 */
using System;
using System.IO;
using HAServerUi.Handler;
using HAUtility;
using HAUtility.DataDefinition;
using HAUtility.Encryption;
using Xunit;

namespace HAServerUi.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// 127.1 parses as an address but has only two parts. Ports 0 and 65536 sit just outside
        /// the allowed range.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", 9500, "127.0.0.2", 9600, true)]
        [InlineData("::1", 9500, "127.0.0.2", 9600, false)]
        [InlineData("127.0.0.1", 9500, "127.1", 9600, false)]
        [InlineData("127.0.0.1", 0, "127.0.0.2", 9600, false)]
        [InlineData("127.0.0.1", 9500, "127.0.0.2", 65536, false)]
        public void Validate_AcceptsIPv4AddressesAndPorts1To65535(string serverAddress, int serverPort, string smAddress, int smPort, bool valid)
        {
            ServerConfigurationHandler settings = new ServerConfigurationHandler
            {
                ServerAddress = serverAddress, ServerPort = serverPort, SMAddress = smAddress, SMPort = smPort,
            };

            Assert.Equal(valid, settings.Validate());
        }

        /// <summary>
        /// abc1234 is seven characters. The other rows are eight and differ only in which kinds of
        /// character they hold.
        /// </summary>
        [Theory]
        [InlineData("abc1234", ERROR_CODE.CHANGEPWD_PWD_TOO_SHORT)]
        [InlineData("abcdefgh", ERROR_CODE.CHANGEPWD_PWD_INVALID_PATTERN)]
        [InlineData("12345678", ERROR_CODE.CHANGEPWD_PWD_INVALID_PATTERN)]
        [InlineData("abcd1234", ERROR_CODE.SUCCESS)]
        public void CheckPasswordCondition_WantsEightCharactersWithLettersAndDigits(string password, ERROR_CODE expected)
        {
            Assert.Equal(expected, new ServerConfigurationHandler().CheckPasswordCondition(password));
        }

        [Fact]
        public void Cipher_IsDeterministicAndRoundTrips()
        {
            string cipher = AES256Cipher.Encrypt("admin1234", HAEnvironment.AES256_CIPHER_KEY);

            // Encrypt returns null on failure, so NotEqual alone would pass for null; the round
            // trip below rules that out.
            Assert.NotEqual("admin1234", cipher);
            Assert.Equal(cipher, AES256Cipher.Encrypt("admin1234", HAEnvironment.AES256_CIPHER_KEY));
            Assert.Equal("admin1234", AES256Cipher.Decrypt(cipher, HAEnvironment.AES256_CIPHER_KEY));
            // Non-Base64 input must give null, not an exception.
            Assert.Null(AES256Cipher.Decrypt("not cipher text", HAEnvironment.AES256_CIPHER_KEY));
        }

        [Fact]
        public void Settings_RoundTripThroughTheFile()
        {
            string home = Environment.GetEnvironmentVariable("HA_HOME");
            string folder = Path.Combine(Path.GetTempPath(), "HAServerUiTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Points HA_HOME at a new empty folder; finally restores the old value even if an
            // assertion fails.
            Environment.SetEnvironmentVariable("HA_HOME", folder);
            try
            {
                // With no file yet, loading must report failure instead of throwing.
                Assert.Equal(ERROR_CODE.CONFIG_LOAD_FAILED, new ServerConfigurationHandler().LoadConfiguration());
                // Every value differs from its default, so a field that failed to load would show
                // up as a mismatch.
                ServerConfigurationHandler written = new ServerConfigurationHandler
                {
                    NetworkCard = "eth0", ServerAddress = "127.0.0.1", ServerPort = 9500, SMAddress = "127.0.0.2", SMPort = 9600,
                    FailureDetectionTime = 7000, FailoverSuccessTime = 90000, FailbackSuccessTime = 120000,
                    Password = "cipher", IsHAServerEnable = true, Language = "Korean",
                };
                Assert.Equal(ERROR_CODE.SUCCESS, written.UpdateConfiguration());

                ServerConfigurationHandler read = new ServerConfigurationHandler();
                Assert.Equal(ERROR_CODE.SUCCESS, read.LoadConfiguration());
                // Compares all eleven properties at once, in the order UpdateConfiguration writes
                // them.
                Assert.Equal(
                    new object[] { "eth0", "127.0.0.1", 9500, "127.0.0.2", 9600, 7000, 90000, 120000, "cipher", true, "Korean" },
                    new object[] { read.NetworkCard, read.ServerAddress, read.ServerPort, read.SMAddress, read.SMPort, read.FailureDetectionTime,
                        read.FailoverSuccessTime, read.FailbackSuccessTime, read.Password, read.IsHAServerEnable, read.Language });
            }
            finally
            {
                Environment.SetEnvironmentVariable("HA_HOME", home);
                Directory.Delete(folder, true);
            }
        }
    }
}
