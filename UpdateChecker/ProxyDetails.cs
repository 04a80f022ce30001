using System.Net;

namespace UpdateChecker
{
	/// <summary>
	/// This is a class which describes the proxy to use.
	/// </summary>
	public class ProxyDetails
	{
		// member variables
		private bool _blnUseCredentials;
		private string _strAddress = "";
		private int _iPort = 80;
		private string _strUserName = "";
		private string _strPassword = "";

		/// <summary>
		/// Creates the default proxy setting (no details stored)
		/// </summary>
		/// <param name="blnForceBlank">This parameter is not used</param>
		public ProxyDetails(bool blnForceBlank)
		{
            _strAddress = "NOPROXY";
		}

		/// <summary>
		/// Creates a proxy which does not require authentication
		/// </summary>
		/// <param name="strAddress">The address of the proxy to use</param>
		public ProxyDetails(string strAddress, int iPort)
		{
			// store
			_strAddress = strAddress;
			_iPort = iPort;
		}

		/// <summary>
		/// Resets the credentials for this proxy
		/// </summary>
		public void ClearCredentials()
		{
			// reset
			_blnUseCredentials = false;
			CredentialCache cacheCredentials = new CredentialCache();
			cacheCredentials.Remove(_strAddress, _iPort, "basic");
		}

		/// <summary>
		/// Sets the credentials which should be used if required by this proxy
		/// </summary>
		/// <param name="strUserName">The username to use</param>
		/// <param name="strPassword">The password to use</param>
		public void SetCredentials(string strUserName, string strPassword)
		{
			// just store
			_blnUseCredentials = true;
			_strUserName = strUserName;
			_strPassword = strPassword;
		}

		/// <summary>
		/// Returns whether to use credentials provided
		/// </summary>
		public bool UseCredentials	
		{
			get
			{
				return _blnUseCredentials;
			}
		}

		/// <summary>
		/// The address of this proxy server
		/// </summary>
		public string Address
		{
			get
			{
				return _strAddress;
			}
		}

		/// <summary>
		/// The port this proxy uses
		/// </summary>
		public int Port
		{
			get
			{
				return _iPort;
			}
		}

		/// <summary>
		/// The username to use
		/// </summary>
		public string UserName	
		{
			get
			{
				return _strUserName;
			}
		}

		/// <summary>
		/// The password to use
		/// </summary>
		public string Password
		{
			get
			{
				return _strPassword;
			}
		}
	}
}
