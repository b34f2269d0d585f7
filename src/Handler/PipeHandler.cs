/*
 * Keeps one client pipe connection to the service on a background thread: it connects, reads lines
 * until the service closes the pipe, then retries. Requests from the UI thread go through Send,
 * which shares the current writer with the reader thread under writeLock. The writer is null
 * whenever no connection is up. HandleLine parses each incoming line and either updates the status
 * object or calls into the window, on the pipe thread.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using HAUtility.DataDefinition;
using log4net;

namespace HAServerUi.Handler
{
    /// <summary>
    /// The link to the HA Server Service over a named pipe, one text line a message. Requests are
    /// ENABLE, DISABLE and CONFIG_UPDATED. The service answers with
    /// "STATE state oldState waitingState errorCode" (the code by name or number, SUCCESS for none),
    /// "LICENSE" when its licence changed and "CONFIG" when the settings file changed.
    /// </summary>
    public class PipeHandler
    {
        public const string PIPE_NAME = "HAServerPipe";
        /// <summary>
        /// This is both the connect timeout and the pause between tries, so with no service
        /// listening a new attempt starts about every 2 s.
        /// </summary>
        private const int RETRY_MILLISECONDS = 1000;

        private readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly HAServerStatus serverStatus = HAServerStatus.GetInstance();
        private readonly object writeLock = new object();
        private StreamWriter writer;
        private HAServer window;

        /// <summary>
        /// Connects in the background, again whenever the link drops, and hands what the service
        /// says to the window.
        /// </summary>
        public void Start(HAServer window)
        {
            this.window = window;
            new Thread(Run) { IsBackground = true, Name = "PipeHandler" }.Start();
        }

        public void RequestHAServerEnable()
        {
            Send("ENABLE");
        }

        public void RequestHAServerDisable()
        {
            Send("DISABLE");
        }

        public void NotifyConfigUpdated()
        {
            Send("CONFIG_UPDATED");
        }

        private void Run()
        {
            while (true)
            {
                try
                {
                    using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", PIPE_NAME, PipeDirection.InOut))
                    {
                        pipe.Connect(RETRY_MILLISECONDS);
                        StreamReader reader = new StreamReader(pipe);
                        lock (writeLock)
                        {
                            // The writer is published under the lock, so Send sees either null or
                            // a complete writer. AutoFlush sends each request at once.
                            writer = new StreamWriter(pipe) { AutoFlush = true };
                        }
                        log.Info("[PipeHandler] Connected to the HA Server Service");
                        string line;
                        // ReadLine returns null when the service closes its end, which ends this
                        // connection and leads to a reconnect.
                        while ((line = reader.ReadLine()) != null)
                        {
                            HandleLine(line);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A connect timeout also lands here, so failures are logged at Debug rather
                    // than Error.
                    log.Debug(string.Format("[PipeHandler] Not connected : {0}", ex.Message));
                }
                lock (writeLock)
                {
                    writer = null;
                }
                Thread.Sleep(RETRY_MILLISECONDS);
            }
        }

        private void Send(string request)
        {
            lock (writeLock)
            {
                // Requests made while disconnected are dropped after logging; they are not queued.
                if (writer == null)
                {
                    log.Error(string.Format("[PipeHandler] {0} not sent : the HA Server Service is not connected", request));
                    return;
                }
                try
                {
                    writer.WriteLine(request);
                }
                catch (IOException ex)
                {
                    log.Error(string.Format("[PipeHandler] {0} not sent : {1}", request, ex.Message));
                }
            }
        }

        private void HandleLine(string line)
        {
            // Runs of spaces are tolerated, and Enum.TryParse takes a name or a number. For
            // example, "STATE 2 1 0 SUCCESS" sets the three states from their numeric values and
            // clears ErrInfo.
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            HAServerState state, oldState, waitingState;
            ERROR_CODE errorCode;
            if (parts.Length == 5 && parts[0] == "STATE"
                && Enum.TryParse(parts[1], out state) && Enum.TryParse(parts[2], out oldState)
                && Enum.TryParse(parts[3], out waitingState) && Enum.TryParse(parts[4], out errorCode))
            {
                // All four fields are set before UpdateUIFromServerStatus is called.
                serverStatus.State = state;
                serverStatus.OldState = oldState;
                serverStatus.WaitingState = waitingState;
                serverStatus.ErrInfo = errorCode == ERROR_CODE.SUCCESS ? null : new ErrorInfo(errorCode);
                window.UpdateUIFromServerStatus();
            }
            else if (line.Trim() == "LICENSE")
            {
                window.ChangeLicense();
            }
            else if (line.Trim() == "CONFIG")
            {
                window.UpdateUIFromConfigFile();
            }
            else
            {
                // A STATE line with the wrong word count or an unparsable value also ends here and
                // changes nothing.
                log.Warn(string.Format("[PipeHandler] Unknown line from the service : {0}", line));
            }
        }
    }
}
