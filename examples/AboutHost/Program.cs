using System;
using System.Windows.Forms;
using MELTAZA.CAFS.Data;
using MELTAZA.CAFS.Tools;

namespace AboutHost
{
    /// <summary>
    /// The host's part: creates the about-box plug-in, hands it the language given as the first
    /// argument, asks for the splash title and image, and shows the details panel in a window.
    /// </summary>
    static class Program
    {
        class Request : IAboutPluginContext
        {
            public string AnyText { get; set; }
            public object AnyObject { get; set; }
        }

        [STAThread]
        static void Main(string[] args)
        {
            IAboutPlugin plugin = new MELTAZA.Vienna.ElbSftDetails.ElbSftDetails();
            if (args.Length > 0)
            {
                ((AboutPluginBase)plugin).ObTranslation = new OBTranslation(null, args[0], false);
            }

            var title = new Request { AnyText = "GetSplashScreenTitle" };
            plugin.PerformAction(title);
            plugin.PerformAction(new Request { AnyText = "GetSplashScreenImage" });

            using (var form = new Form { Text = (string)title.AnyObject })
            {
                UserControl details = plugin.ProvidedUserControl;
                form.ClientSize = details.Size;
                form.Controls.Add(details);
                form.FormClosed += (sender, e) => ((IDisposable)plugin).Dispose();
                Application.Run(form);
            }
        }
    }
}
