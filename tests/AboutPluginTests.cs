/*
 * xUnit tests of the about-box plug-in through IAboutPlugin: the splash title, the texts of the
 * details panel, its identity and its disposal. Host sets a translation only for a non-null
 * language. The translation has no text table, so every text falls back to its default, and only
 * the language choice differs. Ask pre-fills AnyObject with a marker, so a request the plug-in
 * does not answer returns the marker.
 */
using System;
using System.Windows.Forms;
using MELTAZA.CAFS.Data;
using MELTAZA.CAFS.Tools;
using MELTAZA.Vienna.ElbSftDetails;
using Xunit;

namespace MELTAZA.Tests
{
    using Plugin = MELTAZA.Vienna.ElbSftDetails.ElbSftDetails;

    public class AboutPluginTests
    {
        class Request : IAboutPluginContext
        {
            public string AnyText { get; set; }
            public object AnyObject { get; set; }
        }

        /// <summary>
        /// xUnit creates the class anew for each test, so each test gets a fresh plug-in.
        /// </summary>
        readonly Plugin plugin = new Plugin();

        IAboutPlugin Host(string language)
        {
            if (language != null)
            {
                plugin.ObTranslation = new OBTranslation(null, language, false);
            }
            return plugin;
        }

        static object Ask(IAboutPlugin plugin, string request)
        {
            var context = new Request { AnyText = request, AnyObject = "as it was" };
            plugin.PerformAction(context);
            return context.AnyObject;
        }

        [Fact]
        public void SplashTitleIsTheProductNameAndVersionInTheHostsLanguage()
        {
            Assert.Equal("ElbowSoft 2010 1.6", Ask(Host(null), "GetSplashScreenTitle"));
            Assert.Equal("ElbowSoft 2010 1.6", Ask(new Plugin { ObTranslation = new OBTranslation(null, "English", false) }, "GetSplashScreenTitle"));
            // The image request is expected to leave AnyObject untouched.
            Assert.Equal("as it was", Ask(plugin, "GetSplashScreenImage"));
        }

        [Fact]
        public void DetailsPanelShowsTheTextsAndNoLicenceWhenTheLookUpRefuses()
        {
            IAboutPlugin host = Host("English");
            Ask(host, "GetSplashScreenTitle");
            var panel = (DetailsControl)host.ProvidedUserControl;

            Assert.Equal("ElbowSoft 2010 1.6", panel.LabelProduct.Text);
            // GetLicenseInfo of AboutPluginBase always throws, and the panel is expected to show
            // an empty licence rather than fail.
            Assert.Equal("", panel.LabelLicense.Text);
            Assert.Equal("646C42=V1.6", panel.LabelPkz.Text);
            Assert.Equal("Version: 1.6.280", panel.LabelVersion.Text);
            Assert.Equal("(01)04064411245388(8012)V1.6.280", panel.LabelUDI.Text);
            Assert.Equal("Manufacturer: ", panel.LabelAdressHead.Text);
            Assert.Equal("Austria", panel.LabelCountry.Text);

            // With no translation set, the texts are expected in German; with "English" they are
            // in English.
            IAboutPlugin german = new Plugin();
            Ask(german, "GetSplashScreenTitle");
            Assert.Equal("Hersteller: ", ((DetailsControl)german.ProvidedUserControl).LabelAdressHead.Text);
        }

        [Fact]
        public void IdentifiesItselfAndDisposesItsPanelOnce()
        {
            IAboutPlugin host = Host(null);
            Ask(host, "GetSplashScreenTitle");
            UserControl panel = host.ProvidedUserControl;

            Assert.Equal("AD958FFA-EA7F-4C84-85CB-EBCDD6BC19A1", host.Identifier);
            Assert.Equal("ElbowSoft", host.Name);
            Assert.Equal("ElbowSoft 2010 1.6", host.ToString());
            plugin.Dispose();
            Assert.True(panel.IsDisposed);
            // A second Dispose must not throw.
            plugin.Dispose();
        }
    }
}
