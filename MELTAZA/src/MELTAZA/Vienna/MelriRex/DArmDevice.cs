using System.Timers;

namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// Wrapped DataStructureDevice of Arm (without Status Strings).
    /// </summary>
    public class DArmDevice
    {
        public string strName = "";
        public string strAddress = "";
        /// <summary>
        /// -1 means no UI index is assigned; the constructor leaves it at -1.
        /// </summary>
        public int nIndUI = -1;


        public DArmDevice()
        {
            strName = "";
            strAddress = "";
        }
    }
}
