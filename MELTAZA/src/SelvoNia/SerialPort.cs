namespace SelvoNia
{
	/// <summary>
	/// Serial port that can be contained inside the combo box control
	/// </summary>
	public class SerialPort
	{
		string		m_strName = "";
		int			m_nZbIndUnique = -1;
		bool		m_bIsEVRIMEX = false;
		int			m_nPortNumber = -1;


		public SerialPort()
		{
		}

		/// <summary>
		/// The second argument is kept as ItemData and returned unchanged.
		/// </summary>
		public SerialPort(string strName, int nZbIndUnique)
		{
			m_strName = strName;
			m_nZbIndUnique = nZbIndUnique;
		}

		#region Properties
		public string Name
		{
			get	{ return m_strName; }
			set	{ m_strName = value; }
		}

		public int ItemData
		{
			get	{ return m_nZbIndUnique; }
			set	{ m_nZbIndUnique = value; }
		}

		#endregion
		
		#region Overrides
		/// <summary>
		/// Returns the name of the com port
		/// </summary>
		public override string ToString()
		{
			return m_strName;
		}
		#endregion

		#region custom properties
		public bool IsEVRIMEX
		{
			get	{ return m_bIsEVRIMEX; }
			set	{ m_bIsEVRIMEX = value; }
		}

		public int PortNumber
		{
			get	{ return m_nPortNumber; }
			// Zero or negative port numbers are stored as -1, so -1 is the only value meaning no
			// port.
			set	{ m_nPortNumber = (value > 0 ? value : -1); }
		}

		#endregion
	}
}
