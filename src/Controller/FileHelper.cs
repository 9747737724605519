using ElreTec.DebugTools;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ElreTec.Controller
{
    /// <summary>
    /// Lets every user of the machine read and write the program's common data folder and files.
    /// Where the platform has no access control lists (Mono), the file mode bits do the same.
    /// </summary>
    public class FileHelper
    {
        private static readonly SecurityIdentifier _everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

        /// <summary>
        /// Gives everyone full control of one file. A file that does not exist yet is skipped.
        /// </summary>
        public void GrantAccess(string fullPath)
        {
            if (!File.Exists(fullPath))
                return;

            try
            {
                FileSecurity security = File.GetAccessControl(fullPath);
                security.AddAccessRule(new FileSystemAccessRule(_everyone, FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(fullPath, security);
            }
            catch (PlatformNotSupportedException)
            {
                SetMode(fullPath, 438); // 0666: read and write for owner, group and others
            }
            catch (Exception ex)
            {
                DebugLog.Log("GrantAccess " + fullPath + ": " + ex.Message);
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, uint mode);

        private static void SetMode(string path, uint mode)
        {
            if (chmod(path.Replace('\\', Path.DirectorySeparatorChar), mode) != 0)
                DebugLog.Log("chmod " + path + " failed: " + Marshal.GetLastWin32Error());
        }

        public class RsDirPermissions
        {
            /// <summary>
            /// Creates the folder if it is missing and gives everyone full control of it, inherited
            /// by the files and folders in it.
            /// </summary>
            public void SetEveryoneAccess(string dirName)
            {
                try
                {
                    Directory.CreateDirectory(dirName);
                    DirectorySecurity security = Directory.GetAccessControl(dirName);
                    security.AddAccessRule(new FileSystemAccessRule(_everyone, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(dirName, security);
                }
                catch (PlatformNotSupportedException)
                {
                    SetMode(dirName, 511); // 0777: read, write and enter for owner, group and others
                }
                catch (Exception ex)
                {
                    DebugLog.Log("SetEveryoneAccess " + dirName + ": " + ex.Message);
                }
            }
        }
    }
}
