/*
 * Tests that Common saves and reloads email and cloud login settings without the passwords
 * appearing as plain UTF-8 text in their files, and that FileHelper opens the program folder and a
 * file to every user. Both tests first give everyone access to the program folder. Each undoes its
 * changes in finally.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using ElreTec.Controller;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class StoredSecretsTests
    {
        /// <summary>
        /// Runs stat -c %a, which prints the octal permission bits such as 777. Output is read
        /// before WaitForExit so a full pipe cannot stall the child.
        /// </summary>
        static string Mode(string path)
        {
            var p = Process.Start(new ProcessStartInfo("stat", "-c %a \"" + path.Replace('\\', '/') + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string mode = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return mode;
        }

        [Fact]
        public void EmailAccountAndCloudLoginSurviveSaveAndLoadAndAreNotStoredInClear()
        {
            var files = new Common.Files();
            new FileHelper.RsDirPermissions().SetEveryoneAccess(files.FileDir());
            try
            {
                Common.SaveCustomEmailConfig(new Common.EmailConfig { Sender = "first@site.example", Password = "old", Host = "smtp.site.example", Port = 25 });
                // Loading between the two saves means the second save must overwrite a config
                // already stored and read back.
                Common.GetEmailConfig();
                Common.SaveCustomEmailConfig(new Common.EmailConfig { Sender = "alarms@site.example", Password = "s3cret-Pw", Host = "127.0.0.1", Port = 2525, UseSSL = false });
                var mail = Common.GetEmailConfig();
                Assert.Equal(("alarms@site.example", "s3cret-Pw", "127.0.0.1", 2525, false), (mail.Sender, mail.Password, mail.Host, mail.Port, mail.UseSSL));
                // The raw file bytes must not contain the password as text.
                Assert.DoesNotContain("s3cret-Pw", Encoding.UTF8.GetString(File.ReadAllBytes(files.GetEmailFile())));

                Common.SaveLoginDetails(new Common.LoginDetails { Username = "user@site.example", Password = "cl0ud-Pw", KeepSignedIn = true });
                // _creds is reset so the load does not reuse what the save left in memory.
                Common._creds = null;
                var login = Common.GetLoginDetails();
                Assert.Equal(("user@site.example", "cl0ud-Pw", true), (login.Username, login.Password, login.KeepSignedIn));
                Assert.DoesNotContain("cl0ud-Pw", Encoding.UTF8.GetString(File.ReadAllBytes(files.GetCloudFile())));
            }
            finally
            {
                // UseDefault restores the default email settings for later tests.
                Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
                File.Delete(files.GetCloudFile());
                Common._creds = null;
            }
        }

        [Fact]
        public void ProgramFolderAndFilesBecomeReadableAndWritableByEveryUser()
        {
            var files = new Common.Files();
            new FileHelper.RsDirPermissions().SetEveryoneAccess(files.FileDir());
            // Concatenation relies on FileDir() ending with a path separator.
            string probe = files.FileDir() + "probe.bin";
            File.WriteAllBytes(probe, new byte[] { 1 });
            try
            {
                new FileHelper().GrantAccess(probe);
                // 777 means read, write and enter for all users. For the file, 666 is read and
                // write without execute.
                Assert.Equal("777", Mode(files.FileDir()));
                Assert.Equal("666", Mode(probe));
            }
            finally
            {
                File.Delete(probe);
            }
        }
    }
}
