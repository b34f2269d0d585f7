// Stand-in for the HA Server Service, the Windows service that runs the failover of other
// machines. It runs none: it listens on the window's named pipe, keeps a state (STOPPED at start),
// answers ENABLE and DISABLE with a PENDING state and then the new one, and prints every request.
// Each line typed on its console goes to the window as it is, so a person or a test can push any
// state, error code, licence change ("LICENSE") or settings change ("CONFIG"). It checks no
// licence. Its process id goes to the file that the ServiceController stand-in reads.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace HAServerService
{
    public static class Program
    {
        private const string PIPE_NAME = "HAServerPipe";
        private const int PENDING_MILLISECONDS = 1000;
        private static readonly object sync = new object();
        private static StreamWriter writer;
        private static string state = "STOPPED";

        public static void Main()
        {
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "HAServerService.pid"), Process.GetCurrentProcess().Id.ToString());
            new Thread(ForwardConsole) { IsBackground = true }.Start();
            Console.WriteLine("HA Server Service stand-in: listening on pipe " + PIPE_NAME);
            while (true)
            {
                using (NamedPipeServerStream pipe = new NamedPipeServerStream(PIPE_NAME, PipeDirection.InOut, 1))
                {
                    pipe.WaitForConnection();
                    Console.WriteLine("window connected");
                    StreamReader reader = new StreamReader(pipe);
                    lock (sync)
                    {
                        writer = new StreamWriter(pipe) { AutoFlush = true };
                    }
                    Send("STATE " + state + " " + state + " " + state + " SUCCESS");
                    try
                    {
                        string request;
                        while ((request = reader.ReadLine()) != null)
                        {
                            Console.WriteLine("request: " + request);
                            Handle(request);
                        }
                    }
                    catch (IOException ex)
                    {
                        Console.WriteLine("pipe error: " + ex.Message);
                    }
                    lock (sync)
                    {
                        writer = null;
                    }
                    Console.WriteLine("window disconnected");
                }
            }
        }

        private static void Handle(string request)
        {
            switch (request)
            {
                case "ENABLE":
                    Change("STARTED");
                    break;
                case "DISABLE":
                    Change("STOPPED");
                    break;
                case "CONFIG_UPDATED":
                    Console.WriteLine("settings updated");
                    break;
            }
        }

        private static void Change(string newState)
        {
            string oldState = state;
            if (oldState == newState)
            {
                Send("STATE " + state + " " + state + " " + state + " SUCCESS");
                return;
            }
            Send("STATE PENDING " + oldState + " " + newState + " SUCCESS");
            Thread.Sleep(PENDING_MILLISECONDS);
            state = newState;
            Send("STATE " + newState + " " + oldState + " " + newState + " SUCCESS");
        }

        private static void ForwardConsole()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Send(line);
            }
        }

        private static void Send(string line)
        {
            lock (sync)
            {
                if (writer == null)
                {
                    Console.WriteLine("no window connected: " + line + " not sent");
                    return;
                }
                try
                {
                    writer.WriteLine(line);
                    Console.WriteLine("sent: " + line);
                }
                catch (IOException ex)
                {
                    Console.WriteLine("pipe error: " + ex.Message);
                }
            }
        }
    }
}
