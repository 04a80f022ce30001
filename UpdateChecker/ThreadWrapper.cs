/*
 * Runs Checker.check_for_update with the arguments given to the constructor and records the
 * result, whether it failed, and whether it is still running, so another thread can poll these
 * properties.
 */
using System;

namespace UpdateChecker
{
	/// <summary>
	/// Simple wrapper class to allow thread access to check state
	/// </summary>
	class ThreadWrapper
	{
		private ProxyDetails _proxy;
		/// <summary>
		/// Declared volatile so that a polling thread sees the change without taking the lock.
		/// </summary>
		private volatile bool _running = false;
        private bool _error = false;
		private string _version = "";
        private bool _is_32_bit = false;
		private CheckResult _result;
	
		public ThreadWrapper(string version, ProxyDetails proxy, bool is_32_bit)
		{
			_proxy = proxy;
			_version = version;
            _is_32_bit = is_32_bit;
		}

		public void check()
		{
			lock ( this )
			{
				_running = true;
                _error = false;
			}
            try
            {
			    CheckResult result = Checker.check_for_update(_version, _proxy, _is_32_bit);
			    lock ( this )
			    {
				    _result = result;
                    if (_result.error)
                    {
                        _error = true;
                    }
			    }
            }
            catch (Exception)
            {
                // An exception counts as an error and leaves any _result from an earlier run
                // unchanged.
                lock ( this )
                {
                    _error = true;
                }
            }
			// Cleared last, so a caller that sees false can already read the result and the error
			// flag.
			_running = false;
		}

		public bool still_running
		{
			get
			{
				return _running;
			}
		}

		public bool had_error
		{
			get
			{
				return _error;
			}
		}

		public CheckResult result
		{
			get
			{
				return _result;
			}
		}
	}
}
