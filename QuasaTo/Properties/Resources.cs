/*
 * Gives typed access to two bitmaps held in the assembly's embedded resources.
 */
using System.Drawing;
using System.Resources;

namespace QuasaTo.Properties
{
    /// <summary>The images of Properties/Resources.resx.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's name. Each property reads its entry by
        /// name on every access and casts it to Bitmap.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("QuasaTo.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap TRFFC10A => (Bitmap)resourceManager.GetObject("TRFFC10A");

        internal static Bitmap TRFFC10C => (Bitmap)resourceManager.GetObject("TRFFC10C");
    }
}
