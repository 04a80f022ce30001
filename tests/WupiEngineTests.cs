/*
 * Checks that License formats itself, derives a minimum driver version and clones into a separate
 * object, and that WupiException copies another exception's arrays and takes its Message from the
 * first message.
 */
using System;
using WupiEngine;
using Xunit;

public class WupiEngineTests
{
    [Fact]
    public void LicenseDescribesItself()
    {
        var lic = new License(LicenseType.WibuKey, 10, 20, 26, 0x05140003);
        Assert.Equal("\nWibuKey 10:20 FeatureCode 26 (0x1a)", lic.ToString());
        // The expected version splits 0x05140003 into 0x05, 0x14 and 0x0003, giving 5, 20 and 3.
        Assert.Equal(new Version(5, 20, 3), lic.MinDriverVersion);
        var copy = lic.Clone();
        Assert.NotSame(lic, copy);
        Assert.Equal(lic.ToString(), copy.ToString());
        Assert.Equal("\nCodeMeter 1:2", new License { FirmCode = 1, ProductCode = 2 }.ToString());
        Assert.Equal("unknown", new License(LicenseType.None, 0, 0, 0, 0).CpsName);
    }

    [Fact]
    public void ExceptionTakesItsFirstMessageAndSharesArrays()
    {
        var messages = new[] { "first", "second" };
        var e = new WupiException(new[] { new License() }, new[] { Errors.LicenseNotFound }, messages);
        var copy = new WupiException(e);
        Assert.Equal("first", copy.Message);
        Assert.Same(messages, copy.Messages);
        // An empty messages array makes the constructor throw, because there is no first message
        // to read.
        Assert.Throws<IndexOutOfRangeException>(() => new WupiException(null, null, new string[0]));
    }
}
