/*
 * Holds the server settings as plain properties, with the three times and the language starting
 * from DefaultServerConfig.
 */
using System;

namespace HAUtility.Configuration
{
    /// <summary>
    /// The server's settings. The three times are in milliseconds and Password holds cipher text.
    /// </summary>
    public class ServerConfigurations : ICloneable
    {
        public string NetworkCard { get; set; }
        public string ServerAddress { get; set; }
        public int ServerPort { get; set; }
        public string SMAddress { get; set; }
        public int SMPort { get; set; }
        public int FailureDetectionTime { get; set; } = DefaultServerConfig.FAILURE_DETECTION_TIME;
        public int FailoverSuccessTime { get; set; } = DefaultServerConfig.FAILOVER_SUCCESS_TIME;
        public int FailbackSuccessTime { get; set; } = DefaultServerConfig.FAILBACK_SUCCESS_TIME;
        public string Password { get; set; }
        public bool IsHAServerEnable { get; set; }
        public string Language { get; set; } = DefaultServerConfig.LANGUAGE;

        public object Clone()
        {
            // A shallow copy is enough here, because every property is a value type or an
            // immutable string, so the copy shares nothing that can change.
            return MemberwiseClone();
        }
    }

    public static class DefaultServerConfig
    {
        public const string LANGUAGE = "English";
        /// <summary>
        /// 5000 ms is 5 s, and the two success times below are 60000 ms, one minute each.
        /// </summary>
        public const int FAILURE_DETECTION_TIME = 5000;
        public const int FAILOVER_SUCCESS_TIME = 60000;
        public const int FAILBACK_SUCCESS_TIME = 60000;
    }
}
