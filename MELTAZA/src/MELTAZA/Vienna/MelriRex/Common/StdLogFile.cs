/*
 * Provides one shared log file that appends to a fixed name on every run. GetStdLogFile and the
 * LogFile property create it on first use and cache it in a static field. When logging is enabled,
 * a Windows Forms timer flushes the writer every 5 seconds. Close stops the timer, closes the
 * writer, trims the file to its last 5 MB and clears the cache, so the next GetStdLogFile call
 * opens a fresh instance.
 */
namespace MELTAZA.Vienna.MelriRex.Common 
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for StdLogFile.
	/// </summary>
	public class StdLogFile: LogFile, IDisposable 
	{
		private const string STD_FILE_NAME			= @"MelriRexLog.log";
		/// <summary>
		/// In bytes: 5 * 1024 * 1024 = 5,242,880.
		/// </summary>
		private const int STD_LOG_FILE_SIZE		= 5 * 1024 * 1024; // do not change to reflect 5MB

		//............................................
		// necessary to periodically flush the log
		private Timer flushTimer = null;

		//.....................................................................................................................
		private StdLogFile(string fname) 
		{
			try 
			{
				if (IsLoggingActivated)
				{
					filename	= GetLogFilePath () + @"\" + STD_FILE_NAME;
					// Append creates the file if it is missing and positions writes at its end, so
					// earlier runs' entries are kept.
					stream		= new FileStream (filename, FileMode.Append);
					writer		= new StreamWriter (stream);

					// A Windows Forms timer raises Tick through the message loop of the thread
					// that created it, so flushes happen only while that loop runs.
					flushTimer = new Timer ();
					flushTimer.Interval = 5000;
					flushTimer.Tick += new EventHandler (flushTimer_Tick);
					flushTimer.Enabled = true;
				}
				else
				{
					stream = null;
					writer = null;
				}
			} 
			catch (UnauthorizedAccessException) 
			{
				stream = null;
				writer = null;
			} 
			catch (IOException) 
			{
				stream = null;
				writer = null;
			}
		}


		//.....................................................................................................................
		private void flushTimer_Tick (object sender, System.EventArgs e)
		{
			// The flush goes through the cached static instance, which is null after Close.
			if (stdLogFile != null)
			{
				// inside the class this is evoked every 5s
				stdLogFile.Flush ();
			}
		}


        //--------------------------------------------------------------------------------------
        public static StdLogFile LogFile
        {
            get
            {
                return GetStdLogFile ();
            }
        }


		#region object model 
		private static StdLogFile stdLogFile = null;

		//.........................................
		public static StdLogFile GetStdLogFile() 
		{
			if (stdLogFile != null) 
			{
				return stdLogFile;
			}

			stdLogFile = new StdLogFile(STD_FILE_NAME);

			return stdLogFile;
		}


		//.........................................
		public void Close() 
		{
			lock (this) 
			{
				if (flushTimer != null)
				{
					flushTimer.Dispose ();
				}
				base.Close();
				// Trimming runs after the writer is closed, so the file is no longer held open
				// when it is rewritten.
				LimitFileSize(filename);
				stdLogFile = null;
			}
		}


		//.........................................
		public void Delete() 
		{
			lock (this) 
			{
				if (filename == null) 
				{
					return;
				}

				// Close trims and uncaches the file before it is deleted.
				Close();

				FileInfo fi = new FileInfo(filename);

				if (fi != null) 
				{
					fi.Delete();
				}
			}
		}


		//.........................................
		#region IDisposable member
		public void Dispose() 
		{
			Close();
		}
		#endregion
		#endregion


		//.........................................
		protected void LimitFileSize(string fname) 
		{
			if (fname == null) 
			{
				return;
			}

			FileInfo fi = new FileInfo(filename);

			// check if file is beyond 5MB
			if (fi.Length > STD_LOG_FILE_SIZE)
			{ 
				Stream st = null;
				byte [] bfs;

				// here now comes the shrunk log file
				// is cut to 5MB
				st = new FileStream (filename, FileMode.Open);
				TextReader tr = new StreamReader (st);
				// Text is re-encoded as UTF-8, the encoding the writer uses.
				bfs = Encoding.UTF8.GetBytes (tr.ReadToEnd ());
				st.Close ();

				st = new FileStream (filename, FileMode.Create);

				// Math.Min covers re-encoded text that ends up no longer than the limit.
				int keepLength = Math.Min (bfs.Length, STD_LOG_FILE_SIZE);
				st.Write (bfs, bfs.Length - keepLength, keepLength);

				st.Close ();
			}
		}


		//.........................................
		protected void Flush() 
		{
			lock (this) 
			{
				if (writer != null) 
				{
					// The lock shared with Log keeps the timer's flush from running during a
					// write.
					writer.Flush();
				}
			}
		}
	} // class
} // namespace
