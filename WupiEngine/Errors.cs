using System;
using System.Collections.Generic;

namespace WupiEngine
{
    /// <summary>
    /// error codes that WuPi Engine functions can return.
    /// </summary>
    public class Errors
    {
        /// No Error
        public const int NoError = 0;

        /// There is no default license defined
        public const int NoDefaultLicense = -1;

        /// Invalid License List, cpsID without cpsLicData
        public const int InvalidLicenseList = -2;

        /// License List parameter must not be NULL to use Wibu Toolbox
        public const int LicenseNotAllocated = -3;

        /// License could not be found
        public const int LicenseNotFound = -4;

        /// A parameter was invalid.
        public const int InvalidParameter = -5;

        /// Insufficient number of work points available
        public const int NotEnoughUnits = -6;

        /// Information requested is not available
        public const int InfoNotAvailable = -7;

        /// This function is not implemented.
        public const int NotImplementedYet = -8;

        /// Data ResultBuffer smaller than available data; Successful !
        public const int ReadDataMoreDataAvailable = 0x40000000;

        /// Currently no secure data available on FirmItem, Firm, Product resp. Feature
        /// or due to an internal error Data could not be read from WibuKey.
        public const int ReadDataError = unchecked((int)0x80000000);

        private Errors() { }
    }

    /// <summary>
    /// Object describing errors caused by WupiEngine
    /// </summary>
    public class WupiException : Exception
    {
        protected License[] _Lics;
        protected int[] _ErrorCodes;
        protected string[] _Messages;

        public License[] Lics { get{return _Lics;}  }
        public int[] ErrorCodes{ get{return _ErrorCodes;} }
        public string[] Messages{ get{return _Messages;} }

        /// <summary>
        /// Messages must hold at least one entry because its first element becomes the base
        /// Message, so a null or empty array throws here and no exception is created. All three
        /// arrays are kept by reference, not copied.
        /// </summary>
        public WupiException(License[] Lics,
                             int[] ErrorCodes,
                             string[] Messages)
            : base(Messages[0])
        {
            this._Lics = Lics;
            this._ErrorCodes = ErrorCodes;
            this._Messages = Messages;
        }

        /// <summary>
        /// Shares the arrays of wxcpt rather than copying them, so a change to an element shows in
        /// both exceptions. wxcpt must not be null.
        /// </summary>
        public WupiException(WupiException wxcpt)
            : this(wxcpt.Lics, wxcpt.ErrorCodes, wxcpt.Messages)
        {
        }
    }
}
