/*
 * Tests currency rounding of decimals and the static licence state of LicenseManager. The licence
 * tests set the licensed modules and the end date directly, then check what IsLicensed and
 * GetLicensedModules report. Dispose calls CheckLicense after each test, so the next test starts
 * from the state that call yields.
 */
using System;
using System.Globalization;
using System.Threading;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.Shared;
using Xunit;

// The licence state is static: tests that set it must not run beside others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrovik.Tests
{
    public class DecimalExtensionsTests
    {
        /// <summary>
        /// The thread gets a culture that uses a comma as decimal separator, while the test strings
        /// are parsed with the invariant culture, so "2.345" is still read with a point.
        /// </summary>
        public DecimalExtensionsTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        /// <summary>
        /// 2.345 lies midway between 2.34 and 2.35: rounding away from zero gives 2.35, and -2.345
        /// gives -2.35, where rounding to even would give 2.34 and -2.34.
        /// </summary>
        [Theory]
        [InlineData("2.345", "2.35")]
        [InlineData("-2.345", "-2.35")]
        public void AsRoundedCurrency_RoundsToCurrencyDigitsWithMidpointAwayFromZero(string value, string expected)
        {
            var rounded = decimal.Parse(value, CultureInfo.InvariantCulture).AsRoundedCurrency();

            Assert.Equal(decimal.Parse(expected, CultureInfo.InvariantCulture), rounded);
        }
    }

    // License state is static; this class restores it after each test.
    public class LicenseManagerTests : IDisposable
    {
        [Fact]
        public void WithoutLicenseFile_NothingIsLicensed_AndGuardThrows()
        {
            // Reads the licence anew; with no licence file present the test expects
            // LicenseModule.None.
            LicenseManager.CheckLicense();

            Assert.Equal(LicenseModule.None, LicenseManager.GetLicensedModules());
            Assert.False(LicenseManager.IsLicensed(LicenseModule.Rechnung));
            // A manager whose class requires an unlicensed module refuses every use.
            Assert.Throws<LicenseException>(() => Telrovik.BusinessLogicLayer.Controlling.Umlagen.UmlagenManager.Instance);
        }

        [Fact]
        public void LimitedModule_IsLicensedThroughItsLastDay_AndNotAfter()
        {
            // Rechnung is licensed without limit, while Controlling is licensed only up to the
            // date set by ManipulateLicensedUntil.
            LicenseManager.ManipulateLicensedModules(LicenseModule.Rechnung);
            LicenseManager.ManipulateLimitedLicensedModules(LicenseModule.Controlling);

            // With today as the last day Controlling still counts. One day earlier it drops out
            // while Rechnung stays, so GetLicensedModules returns Rechnung alone.
            LicenseManager.ManipulateLicensedUntil(DateTime.Today);
            Assert.True(LicenseManager.IsLicensed(LicenseModule.Controlling));

            LicenseManager.ManipulateLicensedUntil(DateTime.Today.AddDays(-1));
            Assert.False(LicenseManager.IsLicensed(LicenseModule.Controlling));
            Assert.True(LicenseManager.IsLicensed(LicenseModule.Rechnung));
            Assert.Equal(LicenseModule.Rechnung, LicenseManager.GetLicensedModules());
        }

        public void Dispose()
        {
            LicenseManager.CheckLicense();
        }
    }
}
