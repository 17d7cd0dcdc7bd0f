namespace MELTAZA.Vienna.MelriRex.Common 
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// PowerLib Prototype C# Class: Misc (Dateien, Sonstiges)
	/// </summary>
	public class Misc 
	{
		/// <summary>
		/// Warten
		/// </summary>
		/// <param name="waitTime">Interval in Milliseconds</param>
		/// <param name="blocking">
		/// <b>true</b> wartet entweder durchgehend, bis das Zeitintervall verstrichen ist                        
		/// <br><b>false</b> bearbeitet bei langen Zeitintervallen Nachrichten. Die Methode kehrt allerdings 
		/// erst zurück, nachdem Waittime verstrichen ist
		/// </param>
		public static void Wait(int waitTime, bool blocking) 
		{
			// The deadline is taken once up front, so time spent in message handling counts toward
			// waitTime.
			DateTime currentTime = DateTime.Now;
			DateTime startTime = currentTime.AddMilliseconds(waitTime);
		
			// The loop spins the CPU for the whole interval; a zero or negative waitTime returns
			// at once.
			while (DateTime.Now < startTime) 
			{
				if (!blocking) 
				{
					// Lets the UI thread process messages while waiting, so event handlers can run
					// re-entrantly before Wait returns.
					Application.DoEvents();
				}
			}
		}

		//--------------------------------------------------------------------------------------
		public static void WaitNonBlocking(int waitTime) 
		{
			Wait(waitTime, false);
		}


		//--------------------------------------------------------------------------------------
		public static void WaitBlocking(int waitTime) 
		{
			Wait(waitTime, true);
		}

	}  // class
}  // namespace
