// Stand-in for Internet Explorer's COM object (SHDocVw.InternetExplorer). It prints the address
// it is asked to open and the window size, and opens no connection.
using System;

namespace SHDocVw
{
    public class InternetExplorer
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            Console.WriteLine("[InternetExplorer stand-in] Navigate {0} ({1}x{2}, visible {3})", URL, Width, Height, Visible);
        }
    }
}
