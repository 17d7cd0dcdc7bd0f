// Stand-in for the host program's framework type (the host is not available): only the members
// that the about-box plug-in and the example host use.
using System.Windows.Forms;

namespace MELTAZA.CAFS.Tools
{
    /// <summary>
    /// An about-box plug-in as the host loads it
    /// </summary>
    public interface IAboutPlugin
    {
        string Identifier { get; }

        string Name { get; }

        void PerformAction(IAboutPluginContext context);

        UserControl ProvidedUserControl { get; }
    }

    /// <summary>
    /// A request of the host to the plug-in: the request in AnyText, the answer in AnyObject
    /// </summary>
    public interface IAboutPluginContext
    {
        string AnyText { get; set; }

        object AnyObject { get; set; }
    }
}
