/*
 * Works out two per-application folders, one in common application data and one in local
 * application data, and creates them if needed. Both paths are null until InitDirectoryPath runs,
 * so it must run before SavePath or LocalPath is used. A creation failure shows a message box and
 * returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CyriNiaReportLib
{
    public class SharedData
    {
        private static readonly string c_spec_folder_name = @"ZalreTec\CyriNiaReport";
        private static string m_common_apl_folder;
        private static string m_local_path;

        public static string SavePath
        {
            get { return m_common_apl_folder; }
        }

        public static string LocalPath
        {
            get { return m_local_path; }
        }

        /// <summary>
        /// Stops at the first failure, so if the common folder fails, the local path is set but
        /// never created.
        /// </summary>
        public static bool InitDirectoryPath()
        {
            // C:\ProgramData\\ZalreTec\CyriNiaReport
            m_common_apl_folder =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), c_spec_folder_name);

            m_local_path = 
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), c_spec_folder_name);

            if (!CreateFolder(m_common_apl_folder))
            {
                return false;
            }
            if (!CreateFolder(m_local_path))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// A folder that already exists counts as success; an exception shows its text in an error
        /// box and returns false.
        /// </summary>
        private static bool CreateFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

    }
}
