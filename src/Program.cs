using System;
using System.Windows.Forms;
using HAServerUi.Handler;
using HAServerUi.Properties;
using log4net.Config;

namespace HAServerUi
{
    public static class Program
    {
        /// <summary>
        /// Builds the window and its handlers and runs until Exit in the tray menu. Closing the
        /// window only hides it; a double-click on the tray icon shows it again.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            BasicConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ServerConfigurationHandler configurationHandler = new ServerConfigurationHandler();
            PipeHandler pipeHandler = new PipeHandler();
            HAServer window = new HAServer(configurationHandler, pipeHandler);
            using (NotifyIcon trayIcon = CreateTrayIcon(window))
            {
                window.Show();
                pipeHandler.Start(window);
                Application.Run();
            }
        }

        public static NotifyIcon CreateTrayIcon(HAServer window)
        {
            NotifyIcon trayIcon = new NotifyIcon { Icon = Resources.HAServer, Text = window.Text, Visible = true };
            trayIcon.DoubleClick += (sender, e) =>
            {
                window.Show();
                window.Activate();
            };
            trayIcon.ContextMenu = new ContextMenu(new[]
            {
                new MenuItem("Exit", (sender, e) =>
                {
                    // Application.Exit would be cancelled by the window's FormClosing, which only
                    // hides it.
                    trayIcon.Visible = false;
                    Environment.Exit(0);
                }),
            });
            return trayIcon;
        }
    }
}
