// Stand-in for the file system part of the SPHUtilities utility library, which no package
// registry serves: only the members that UNI_Config calls, working on System.IO.
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SPHUtilities
{
    public static class FileSystem
    {
        /// <summary>
        /// True when a file can be created in the folder.
        /// </summary>
        public static bool HasWritePermissionOnDir(string path)
        {
            string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                using (File.Create(probe, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Grants everyone full control of the folder, passed on to its files and subfolders.
        /// </summary>
        public static void SetDirectoryFullControllForAllUsers(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            DirectorySecurity security = dir.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(Everyone(), FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            dir.SetAccessControl(security);
        }

        /// <summary>
        /// Grants everyone full control of the file.
        /// </summary>
        public static void SetFileFullControllForAllUsers(string path)
        {
            FileInfo file = new FileInfo(path);
            FileSecurity security = file.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(Everyone(), FileSystemRights.FullControl, AccessControlType.Allow));
            file.SetAccessControl(security);
        }

        private static SecurityIdentifier Everyone()
        {
            return new SecurityIdentifier(WellKnownSidType.WorldSid, null);
        }
    }
}
