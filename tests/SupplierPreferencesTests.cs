/*
 * Checks that AlliedPreferences reads and writes typed properties, reads them from INI text, and
 * that Helper encryption round-trips. Each test gets a new preferences object, because xUnit
 * creates one class instance per test.
 */
using System;
using Melnotro.DXP;
using SDKSupplier.Allied;
using SupplierPreferences;
using Xunit;

namespace Tests
{
    public class SupplierPreferencesTests
    {
        private readonly AlliedPreferences preferences = new AlliedPreferences(new Client());

        [Fact]
        public void PropertiesAreStoredUnderTheSupplierSectionOrAGivenOne()
        {
            // The two-argument form writes into the supplier's own section; the three-argument
            // form below names the section explicitly.
            preferences.SetProperty("Flag", true);
            preferences.SetProperty("Name", "ann");
            preferences.SetProperty("Count", 3);
            preferences.SetProperty("Ratio", 2.5);
            preferences.SetProperty("Other", "Name", "bob");

            Assert.True(preferences.GetProperty("Flag", false));
            Assert.Equal(3, preferences.GetProperty("Count", 0));
            Assert.Equal(2.5, preferences.GetProperty("Ratio", 0.0));
            // The four-argument read shows where that own section lives: under IntegratedLibrary,
            // then Allied.
            Assert.Equal("ann", preferences.GetProperty("IntegratedLibrary", "Allied", "Name", "-"));
            Assert.Equal("bob", preferences.GetProperty("Other", "Name", "-"));
            Assert.Equal("-", preferences.GetProperty("Missing", "-"));
        }

        [Fact]
        public void UnsupportedTypeFailsOnWriteAndGivesTheDefaultOnRead()
        {
            var day = new DateTime(2020, 1, 2);
            // A DateTime is not a storable type; Assert.Throws requires exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => preferences.SetProperty("Day", day));

            // The failed write stored nothing, so the read falls back to its default.
            Assert.Equal("-", preferences.GetProperty("Day", "-"));
            preferences.SetProperty("Name", "ann");
            // A stored string read as a DateTime cannot be converted, so the given default comes
            // back.
            Assert.Equal(day, preferences.GetProperty("Name", day));
        }

        [Fact]
        public void IniTextIsReadFromTheSupplierSection()
        {
            const string ini = "[Other]\nUserName=bob\n[Allied]\nUserName=ann\nCount=4\nRatio=1.5\nFlag=true\n";

            // A null section means the supplier's section, [Allied], not the first section in the
            // text.
            Assert.Equal("ann", preferences.GetPropertyFromIni(ini, null, "UserName", "-"));
            Assert.Equal("bob", preferences.GetPropertyFromIni(ini, "Other", "UserName", "-"));
            Assert.Equal(4, preferences.GetPropertyFromIni(ini, null, "Count", 0));
            Assert.Equal(1.5, preferences.GetPropertyFromIni(ini, null, "Ratio", 0.0));
            Assert.True(preferences.GetPropertyFromIni(ini, null, "Flag", false));
            // An absent key or an absent section both give the default.
            Assert.Equal("-", preferences.GetPropertyFromIni(ini, null, "Password", "-"));
            Assert.Equal("-", preferences.GetPropertyFromIni(ini, "None", "UserName", "-"));
            // false and 0 are real parsed values and win over defaults of true and 5.
            Assert.False(preferences.GetPropertyFromIni("[Allied]\nFlag=false\n", null, "Flag", true));
            Assert.Equal(0, preferences.GetPropertyFromIni("[Allied]\nCount=0\n", null, "Count", 5));
        }

        [Fact]
        public void EncryptedTextDecryptsBackAndEmptyDecryptsToNull()
        {
            var secret = Helper.Encrypt("pässword");

            Assert.NotEqual("pässword", secret);
            Assert.Equal("pässword", Helper.Decrypt(secret));
            // Empty input decrypts to null, not to an empty string.
            Assert.Null(Helper.Decrypt(string.Empty));
        }
    }
}
