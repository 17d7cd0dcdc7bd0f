/*
 * Loads the panel's symbol images from PNG resources embedded in the assembly, named after each
 * property. Every property read loads and returns a new Bitmap.
 */
using System.Drawing;

namespace ElbSftDetails
{
    /// <summary>
    /// The symbol images of the details panel, embedded in the plug-in (blank placeholders)
    /// </summary>
    internal static class AboutResources
    {
        internal static Bitmap UDI { get { return Load("UDI"); } }
        internal static Bitmap REF { get { return Load("REF"); } }
        internal static Bitmap factory { get { return Load("factory"); } }
        internal static Bitmap factory_white { get { return Load("factory_white"); } }
        internal static Bitmap CE_Symbol { get { return Load("CE_Symbol"); } }
        internal static Bitmap book { get { return Load("book"); } }
        internal static Bitmap EU_2017__745_MDR__Medical_Device_Zeichenfläche_1 { get { return Load("EU_2017__745_MDR__Medical_Device_Zeichenfläche_1"); } }

        private static Bitmap Load(string name)
        {
            using (var stream = typeof(AboutResources).Assembly.GetManifestResourceStream(name + ".png"))
            using (var image = new Bitmap(stream))
            {
                // GDI+ needs a Bitmap's source stream to stay open for the Bitmap's whole life, so
                // this copy is returned instead. The using blocks can then dispose the stream and
                // the first image.
                return new Bitmap(image);
            }
        }
    }
}
