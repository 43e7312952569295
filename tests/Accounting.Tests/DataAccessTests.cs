/*
 * Checks that IniFile reads settings back case-insensitively by section and key, keeps untouched
 * seeded values, and returns the caller's default for a missing key, a non-numeric value or a
 * missing file, and that EncDec round-trips a password, including an empty one.
 */
using System.IO;
using AccountingProject.DataAccess;
using Xunit;

namespace Accounting.Tests
{
    /// <summary>
    /// settings.ini as the pages read and write it, and the stored mail password.
    /// </summary>
    public class DataAccessTests
    {
        [Fact]
        public void SettingsIniKeepsWhatThePagesWriteAndGivesDefaultsForTheRest()
        {
            var path = Path.GetTempFileName();
            // The seed gives USER and FORM sections with known values, so the test can check both
            // overwritten and untouched entries.
            File.WriteAllText(path, "[USER]\nlogin=admin\n[FORM]\nEditRow=3\n");
            try
            {
                var ini = new IniFile(path);
                // This write uses other casing than the seeded "login=admin", and the read below
                // expects "ayse", so it replaces that entry instead of adding one.
                ini.WriteString("user", "Login", "ayse");
                ini.WriteInteger("USER", "IsLocal", 1);
                ini.WriteString("MAIL", "Header", "Fatura");

                var read = new IniFile(path);
                Assert.Equal("ayse", read.GetString("USER", "login", " "));
                Assert.Equal(1, read.GetInteger("USER", "IsLocal", 0));
                Assert.Equal(3, read.GetInteger("FORM", "EditRow", 0));
                Assert.Equal("Fatura", read.GetString("MAIL", "Header", ""));
                // "login" exists only under USER, so a lookup under FORM falls back to the
                // default.
                Assert.Equal(" ", read.GetString("FORM", "login", " "));
                // Header holds "Fatura", which is not a number, so the default 7 comes back.
                Assert.Equal(7, read.GetInteger("MAIL", "Header", 7));
                Assert.Equal("-", new IniFile(path + ".missing").GetString("USER", "login", "-"));
            }
            finally
            {
                // Runs even when an assertion fails, so the temp file is always removed.
                File.Delete(path);
            }
        }

        [Fact]
        public void MailPasswordIsStoredEncryptedAndReadBackAsTyped()
        {
            var encrypted = EncDec.EncryptString("şifre 123!");

            // The digits of the typed password must not appear in the stored text.
            Assert.DoesNotContain("123", encrypted);
            Assert.Equal("şifre 123!", EncDec.DecryptString(encrypted));
            Assert.Equal("", EncDec.DecryptString(EncDec.EncryptString("")));
            // a mail account's password before one is saved
            Assert.Equal("", EncDec.DecryptString(""));
        }
    }
}
