namespace SoftwareUpdateTool.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images in Resources.resx. The product pictures (e.g. alririo_t500) are looked up by name
    /// in AlririoForm.DynamicLoadBackgroundImage and have no property here.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SoftwareUpdateTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap Alririo_background
        {
            get { return (Bitmap)ResourceManager.GetObject("Alririo_background"); }
        }

        internal static Bitmap Alririo_Error
        {
            get { return (Bitmap)ResourceManager.GetObject("Alririo_Error"); }
        }

        internal static Bitmap Alririo_Warning
        {
            get { return (Bitmap)ResourceManager.GetObject("Alririo_Warning"); }
        }

        internal static Bitmap BackMain
        {
            get { return (Bitmap)ResourceManager.GetObject("BackMain"); }
        }

        internal static Bitmap BackMain_Zalvimex
        {
            get { return (Bitmap)ResourceManager.GetObject("BackMain_Zalvimex"); }
        }

        internal static Bitmap BackWarning
        {
            get { return (Bitmap)ResourceManager.GetObject("BackWarning"); }
        }

        internal static Bitmap Button
        {
            get { return (Bitmap)ResourceManager.GetObject("Button"); }
        }
    }
}
