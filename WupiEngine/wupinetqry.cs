using System;
using System.Collections.Generic;

namespace WupiEngine
{
    /// <summary>
    /// Attribute describing how protected code uses its license.
    /// </summary>
    public class WupiLicenseAttribute : Attribute
    {
        /// baseline:  EncScheme2
        /// if you want to use Robust EncScheme, you must permit it otherwise false
        public bool Encryption = true;

        /// baseline:  Standard decryption mechanism
        /// otherwise if you want to use delayed decrption -> false
        public bool AutomaticDecryption = true;

        /// baseline: An absolute address is used
        /// otherwise you want to use the license list index also
        public int LicenseListIndex = -1;
        public WupiLicenseAttribute()
        {
        }

        public WupiLicenseAttribute(bool Encryption)
        {
            this.Encryption = Encryption;
        }

        public WupiLicenseAttribute(bool Encryption, bool AutomaticDecryption)
        {
            this.Encryption = Encryption;
            this.AutomaticDecryption = AutomaticDecryption;
        }

        /// you use a License List Index instead of a License Location
        public WupiLicenseAttribute(int LicenseListIndex)
        {
            // Encryption and AutomaticDecryption keep their field initializer values of true.
            this.LicenseListIndex = LicenseListIndex;
        }
    }

    /// <summary>
    /// Resulting struct for the query of certain license parameters.
    /// </summary>
    public class License
    {
        public uint FirmCode;
        public uint ProductCode;
        public uint FeatureCode;
        public uint MinimumDriverVersion;
        public System.Version MinDriverVersion
        {
            get
            {
                // Unpacks the packed value: the top 8 bits give the major part, the next 8 bits
                // the minor part and the low 16 bits the build. For example, 0x05140003 gives
                // 5.20.3. No part can be negative, so the Version constructor cannot reject it.
                return new System.Version((int)(MinimumDriverVersion >> 24),
                                    (int)(MinimumDriverVersion >> 16) & 0xFF,
                                    (int)(MinimumDriverVersion & 0xFFFF));
            }
        }

        public string CpsName
        {
            get
            {
                // LicenseType.None and any value outside the enum both give "unknown".
                switch( UsedCopyProtectionSystem )
                {
                    case LicenseType.CodeMeter:
                        return "CodeMeter";
                    case LicenseType.CodeMeterAct:
                        return "CodeMeterAct";
                    case LicenseType.WibuKey:
                        return "WibuKey";
                    default:
                        return "unknown";
                }
            }
        }
        /// <summary>
        /// A License made by the parameterless constructor therefore reports CodeMeter, not None.
        /// </summary>
        public LicenseType UsedCopyProtectionSystem = LicenseType.CodeMeter;

        public License()
        {
        }

        public License(LicenseType LicType,
                        uint FirmCode,
                        uint ProductCode,
                        uint FeatureCode,
                        uint MinimumDriverVersion)
        {
            UsedCopyProtectionSystem = LicType;
            this.FirmCode = FirmCode;
            this.ProductCode = ProductCode;
            this.FeatureCode = FeatureCode;
            this.MinimumDriverVersion = MinimumDriverVersion;
        }

        public License(License Lic)
        {
            UsedCopyProtectionSystem = Lic.UsedCopyProtectionSystem;
            FirmCode = Lic.FirmCode;
            ProductCode = Lic.ProductCode;
            FeatureCode = Lic.FeatureCode;
            MinimumDriverVersion = Lic.MinimumDriverVersion;
        }

        public License Clone()
        {
            return( new License(this) );
        }

        public override string ToString()
        {
            // The leading newline puts each license on its own line when several are joined. A
            // zero FeatureCode is left out. Otherwise it is shown in decimal and hex, so 26 gives
            // " FeatureCode 26 (0x1a)".
            string sRetVal = string.Format("\n{0} {1}:{2}",
                                            CpsName,
                                            FirmCode,
                                            ProductCode);
            if (FeatureCode != 0)
            {
                sRetVal += " FeatureCode " + FeatureCode.ToString() + " (0x" + FeatureCode.ToString("x") + ")";
            }
            return sRetVal;
        }
    }

    public enum LicenseType : int
    {
        /// <summary>
        /// No License System available.
        /// </summary>
        None = 0,

        /// <summary>
        /// WibuKey license system is allocated.
        /// </summary>
        WibuKey = 0x0100,

        /// <summary>
        /// CodeMeter license system is allocated.
        /// </summary>
        CodeMeter = 0x0200,

        /// <summary>
        /// CodeMeterACT license system is allocated.
        /// </summary>
        CodeMeterAct = 0x0400,
    }

    public enum QueryInfoOption : int
    {
        UnitCounter = 0x00,
        ExpirationTime = 0x01,
        ActivationTime = 0x02,
        FeatureMap = 0x03,
        BoxMask = 0x04,
        BoxSerial = 0x05,
        FirmCode = 0x06,
        ProductCode = 0x07,
        UsagePeriod = 0x08,
        CopyProtectionSystem = 0x09,

        /// <summary>
        /// Each member has an explicit value, so adding or moving members does not change the
        /// numbers of the others. No member uses 0x0A.
        /// </summary>
        MaintenancePeriodStart = 0x0B,
        MaintenancePeriodEnd = 0x0C,
        FeatureCode = 0x0D,
        ReleaseDate = 0x0E,
    }
}
