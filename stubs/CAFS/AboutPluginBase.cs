// Stand-in for the host program's framework type (the host is not available): only the members
// that the about-box plug-in and the example host use.
using System;
using System.Reflection;
using MELTAZA.CAFS.Data;

namespace MELTAZA.CAFS.Tools
{
    /// <summary>
    /// The base of the about-box plug-ins: what the host hands them
    /// </summary>
    public class AboutPluginBase
    {
        /// <summary>
        /// The host's translation object, through which its language reaches the plug-in; null when
        /// the host gives none
        /// </summary>
        public OBTranslation ObTranslation { get; set; }

        /// <summary>
        /// The host's own handling of a request; the stand-in has none.
        /// </summary>
        public void PerformAction(IAboutPluginContext context)
        {
        }

        /// <summary>
        /// The host loads the plug-in's package here; the stand-in has no packages to load.
        /// </summary>
        public void LoadPkdFile(string name)
        {
        }

        /// <summary>
        /// The version of the host program
        /// </summary>
        public string GetAppVersion
        {
            get
            {
                Assembly host = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return host.GetName().Version.ToString();
            }
        }

        public string GetTranslation(OBTranslation oTrans, int nCode, string strDefault)
        {
            return oTrans == null ? strDefault : oTrans.Translate(nCode, strDefault);
        }

        /// <summary>
        /// The host's licence look-up. Its licence service is not available, so the stand-in
        /// always refuses.
        /// </summary>
        public string GetLicenseInfo(string appVersion, int mdType)
        {
            throw new UnauthorizedAccessException("The licence service refused the look-up for type " + mdType + ".");
        }
    }
}
