/*
 * An about-box plugin that supplies a splash-screen title and a details panel for the product.
 * PerformAction loads the package file and, on its first call, builds a translation table from a
 * data file beside the module, in the base class's current language or "Deutsch" if none is set.
 * Every label text is resolved through that table, so until PerformAction has run, a null table is
 * passed to GetTranslation. Dispose releases the control that ProvidedUserControl last built.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using MELTAZA.CAFS.Tools;
using MELTAZA.CAFS.Data;

namespace MELTAZA.Vienna.ElbSftDetails
{
    public class ElbSftDetails : AboutPluginBase, IAboutPlugin, IDisposable
    {
        private const string myName = "ElbowSoft";
        private bool disposed = false;
        private DetailsControl detailsControl;
        /// <summary>
        /// Built only once, in the first PerformAction call, and reused afterwards, so a later
        /// language change does not reload it.
        /// </summary>
        private OBTranslation _oTransApp = null;

        public ElbSftDetails()
        {
        }

        public override string ToString()
        {
            return AppNameAndVersion();
        }

        #region IAboutPlugin Member

        public string Identifier
        {
            get
            {
                return "AD958FFA-EA7F-4C84-85CB-EBCDD6BC19A1";
            }
        }
        
        public string Name
        {
            get
            {
                return myName;
            }
        }
        
        public void PerformAction(IAboutPluginContext context)
        {
            base.PerformAction(context);

            base.LoadPkdFile("ElbowSoft");

            if (_oTransApp == null)
            {
                string sLanguage = "Deutsch";
                if (base.ObTranslation != null)
                {
                    sLanguage = base.ObTranslation.CurrentLanguage;
                }
                // For a module at C:\App\Plugin.dll named Plugin.dll, IndexOf gives 7,
                // Substring(0, 6) gives C:\App, and the path becomes C:\App\ElbowSoftText.dat.
                Type thisExe = this.GetType();
                // get FullyQualifiedName
                System.String allPathOfExe = thisExe.Module.FullyQualifiedName;
                // identify  location of position after (without) own exeFileName
                int posOfExe = allPathOfExe.IndexOf(thisExe.Module.Name);
                // get directory where executable file is stored
                allPathOfExe = allPathOfExe.Substring(0, posOfExe - 1) + @"\ElbowSoftText.dat";
                this._oTransApp = new OBTranslation(allPathOfExe, sLanguage, true);
            }

            // The image request ends here with nothing set; any text other than these two also
            // leaves the context unchanged.
            if (context.AnyText == "GetSplashScreenImage")
            {
                return;
            }
            if (context.AnyText == "GetSplashScreenTitle")
            {
                context.AnyObject = AppNameAndVersion();
            }
        }

        private string AppNameAndVersion()
        {
            string ElbowSoftName = GetTranslationEx(_oTransApp, 50000, "ElbowSoft 2010"); // 50000= ElbowSoft 2010
            return ElbowSoftName + " " + MELTAZA.Vienna.ElbSftCommon.Tools.ElbSft_Version;
        }

        private string MajorMinorBuildVersion()
        {
            return MELTAZA.Vienna.ElbSftCommon.Tools.ElbSft_Version + ".280";
        }

        public UserControl ProvidedUserControl
        {
            get
            {
                int mdType = 8;
                string sLic = "";
                string sAppVer = base.GetAppVersion;
                // If the license lookup throws, the error is swallowed and the license label stays
                // empty.
                try
                {
                    string all_licentells = base.GetLicenseInfo(sAppVer, mdType); //8=ElbSftNo 9=ProtoSftNo
                    // Strips \par markers from the returned text before it is shown in a label.
                    sLic = all_licentells.Replace(@"\par", "");
                }
                catch (Exception)
                {
                }

                // Each get builds a new control and overwrites the field, so Dispose only reaches
                // the most recent one.
                this.detailsControl = new DetailsControl();
                this.detailsControl.LabelProduct.Text = AppNameAndVersion();
                this.detailsControl.LabelLicense.Text = sLic;
                this.detailsControl.LabelPkz.Text = "646C42=V1.6";

                // If ElbSft_Version is "3.1", the label reads the translated prefix followed by
                // "3.1.280".
                this.detailsControl.LabelVersion.Text = GetTranslationEx(_oTransApp, 50001, "[Version:]") + " " + MajorMinorBuildVersion();
                this.detailsControl.LabelUDI.Text = "(01)04064411245388(8012)V" + MajorMinorBuildVersion();
                this.detailsControl.LabelAdressHead.Text = GetTranslationEx(_oTransApp, 55232, "[Manufacturer]") + ": ";
                this.detailsControl.LabelCompanyName.Text = "Example Medical Products GmbH";
                this.detailsControl.LabelStreet.Text = "Samplestreet 1";
                this.detailsControl.LabelPLZCity.Text = "1000 Exampletown";
                this.detailsControl.LabelCountry.Text = "Austria";
                this.detailsControl.LabelProdDate.Text = "2023";

                return this.detailsControl;
            }
        }

        /// <summary>
        /// Forwards to the base GetTranslation, and strDefault is the text to use for the given
        /// code, as in the fallbacks above.
        /// </summary>
        public string GetTranslationEx(OBTranslation oTransApp, int nCode, string strDefault)
        {
            return GetTranslation(oTransApp, nCode, strDefault);
        }

        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the control is released only when
        /// disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.detailsControl != null)
                    {
                        this.detailsControl.Dispose();
                        this.detailsControl = null;
                    }
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
