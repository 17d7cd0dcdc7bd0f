using System;
using System.Windows.Forms;

namespace SelvoNia
{
	/// <summary>
	/// Summary description for EVRIMEXTools.
	/// </summary>
	public class EVRIMEXTools
	{
		/// <summary>
		/// Wandelt einen string in einen int um
		/// </summary>
		/// <param name="strValue">string, der umgewandelt werden soll</param>
		/// <param name="nValue">int, in dem das Ergebnis gespeichert wird</param>
		/// <returns>true, wenn erfolgreich</returns>
		public static bool ConvStr2Int(string strValue, ref int nValue)
		{
			try
			{
				// Parse throws on null, non-numeric or out-of-range text; all such input returns
				// false.
				nValue = Int32.Parse(strValue);
				return true;
			}
			catch
			{
			}
			// On failure nValue keeps the value it had before the call.
			return false;
		}
	}
}
