/*
 * Grants the built-in Everyone group (the world SID) full control of an existing file. It adds an
 * allow rule to the file's current ACL and writes that ACL back. The result comes back as a
 * Boolean instead of as an exception.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;

using System.IO;

namespace CyriNiaReportLib
{
    /// <summary>
    /// 汎用メソッド保持クラス
    /// </summary>
    public static class Commons
    {
        /// <summary>
        /// ファイルに「すべての権限」を付与させるためのメソッド
        /// </summary>
        /// <param name="fullpath">対象フルパス</param>
        /// <returns>成功したらtrue</returns>
        public static Boolean SetFileFullControl(string fullpath)
        {
            // true => 成功
            // false => 失敗
            Boolean b = true;

            // A path that does not exist is not treated as an error: nothing is changed and true
            // is returned.
            if (System.IO.File.Exists(@fullpath))
            {
                IdentityReference everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                FileSystemAccessRule everyoneFileSystemAccessRule = new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow);
                try
                {
                    // The rule is added to the ACL read from the file, so the entries already
                    // there stay in place.
                    FileSecurity fs = System.IO.File.GetAccessControl(@fullpath);
                    fs.AddAccessRule(everyoneFileSystemAccessRule);
                    System.IO.File.SetAccessControl(@fullpath, fs);
                }
                catch (PlatformNotSupportedException)
                {
                    // ACL の無いプラットフォーム (Mono) では付与するものが無いので成功とする
                }
                catch (Exception)
                {
                    b = false;
                }
            }

            return b;
        }
    }
}
