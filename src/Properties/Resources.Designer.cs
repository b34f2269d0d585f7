using System.Drawing;
using System.Resources;

namespace HAServerUi.Properties
{
    /// <summary>
    /// The program's resources, from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("HAServerUi.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static Icon HAServer
        {
            get { return (Icon)ResourceManager.GetObject("HAServer"); }
        }
    }
}
