namespace SelvoNia
{
	/// <summary>
	/// WMsgs class (wampum messages)
	/// </summary>
	public class WMsgs
	{
		/// <summary>
		/// Has no state or behaviour of its own.
		/// </summary>
		public WMsgs()
		{
		}
	}
}
