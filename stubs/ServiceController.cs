// Stand-in for Windows' service control (System.ServiceProcess.ServiceController), which Mono
// cannot query on Linux. It controls only the stand-in HA Server Service (stubs/HAServerService):
// Status reads the process id that the stand-in writes to its pid file, and Start launches
// HAServerService.exe from the folder this program runs from.
using System;
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        Running = 4,
    }

    public class ServiceController : IDisposable
    {
        public static readonly string PidFile = Path.Combine(Path.GetTempPath(), "HAServerService.pid");

        public ServiceController(string serviceName)
        {
        }

        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    using (Process service = Process.GetProcessById(int.Parse(File.ReadAllText(PidFile).Trim())))
                    {
                        return service.HasExited ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;
                    }
                }
                catch (Exception)
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }

        public void Start()
        {
            string service = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HAServerService.exe");
            bool onMono = Type.GetType("Mono.Runtime") != null;
            Process.Start(new ProcessStartInfo(onMono ? "mono" : service, onMono ? "\"" + service + "\"" : "")
            {
                UseShellExecute = false,
            });
        }

        public void Dispose()
        {
        }
    }
}
