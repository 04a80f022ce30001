using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace UpdateChecker
{
	/// <summary>
	/// Checks the update server for a newer version, with the proxy settings saved by ConfigureForm
	/// </summary>
	public static class Checker
	{
		public const string settings_key = @"Software\oblazo\UpdateChecker";

		/// <summary>
		/// Where the latest version's descriptions are served, from this program's .config
		/// </summary>
		public static string update_address
		{
			get
			{
				return ConfigurationManager.OpenExeConfiguration(typeof(Checker).Assembly.Location).AppSettings.Settings["update_address"].Value;
			}
		}

		public static ProxyDetails get_proxy()
		{
			using ( RegistryKey key = Registry.CurrentUser.OpenSubKey(settings_key) )
			{
				string address = key == null ? null : key.GetValue("proxy_address") as string;
				if ( string.IsNullOrEmpty(address) )
				{
					return new ProxyDetails(true);
				}
				return new ProxyDetails(address, (int)key.GetValue("proxy_port", 80));
			}
		}

		/// <summary>
		/// Whether the saved proxy needs a user name and password
		/// </summary>
		public static bool uses_credentials()
		{
			using ( RegistryKey key = Registry.CurrentUser.OpenSubKey(settings_key) )
			{
				return key != null && !string.IsNullOrEmpty(key.GetValue("proxy_address") as string) && (int)key.GetValue("proxy_credentials", 0) == 1;
			}
		}

		/// <summary>
		/// Saves the proxy settings; an empty address means no proxy
		/// </summary>
		public static void save_settings(string proxy_address, int proxy_port, bool proxy_credentials)
		{
			using ( RegistryKey key = Registry.CurrentUser.CreateSubKey(settings_key) )
			{
				key.SetValue("proxy_address", proxy_address);
				key.SetValue("proxy_port", proxy_port, RegistryValueKind.DWord);
				key.SetValue("proxy_credentials", proxy_credentials ? 1 : 0, RegistryValueKind.DWord);
			}
		}

		public static wwHttp build_http_connection(ProxyDetails proxy)
		{
			wwHttp http = new wwHttp();
			if ( proxy.Address != "NOPROXY" )
			{
				http.ProxyAddress = "http://" + proxy.Address + ":" + proxy.Port;
				if ( proxy.UseCredentials )
				{
					http.ProxyUsername = proxy.UserName;
					http.ProxyPassword = proxy.Password;
				}
			}
			return http;
		}

		/// <summary>
		/// Fetches the latest version's description for this bitness: its first line is the version, the second
		/// the download address (absolute, or relative to the update address); lines starting with # are comments
		/// </summary>
		public static CheckResult check_for_update(string version, ProxyDetails proxy, bool is_32_bit)
		{
			CheckResult result = new CheckResult();
			try
			{
				wwHttp http = build_http_connection(proxy);
				http.ThrowExceptions = true;
				string[] lines;
				using ( StreamReader reader = http.GetUrlStream(update_address + (is_32_bit ? "latest32.txt" : "latest64.txt")) )
				{
					lines = reader.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")).ToArray();
				}
				if ( lines.Length < 2 )
				{
					throw new InvalidDataException("The update server's answer is not a version description");
				}
				result.version = lines[0];
				result.url = new Uri(new Uri(update_address), lines[1]).ToString();
				result.update_available = new Version(lines[0]) > new Version(version);
			}
			catch ( Exception ex )
			{
				result.update_available = false;
				result.error = true;
				result.error_message = ex.Message;
			}
			return result;
		}

		/// <summary>
		/// Checks on a thread while the user waits, then returns the window that tells the outcome
		/// </summary>
		public static Form visible_check(string version, ProxyDetails proxy, bool is_32_bit)
		{
			ThreadWrapper wrapper = new ThreadWrapper(version, proxy, is_32_bit);
			Thread thread = new Thread(new ThreadStart(wrapper.check));
			using ( Form wait = new Form() )
			{
				wait.Text = "oblazo Update Checker";
				wait.ClientSize = new System.Drawing.Size(300, 60);
				wait.StartPosition = FormStartPosition.CenterScreen;
				wait.Controls.Add(new Label { Text = "Checking for updates, please wait...", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
				wait.Show();
				thread.Start();
				while ( thread.IsAlive )
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
			}
			CheckResult result = wrapper.result;
			if ( result == null )
			{
				result = new CheckResult { error = true, error_message = "The check failed" };
			}
			return new UpdateForm(result, proxy);
		}
	}
}
