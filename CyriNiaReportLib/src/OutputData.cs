/*
 * Describes a batch of report images for one member and one received mail, and saves it to a
 * binary file that another executable found next to the entry assembly can read. The file holds
 * the member id, the mail id and an item count, then for each item its type and a year, month and
 * day. Reading an item also builds an Interrogating from that date. Image paths come from each
 * item's date, the extension from DisplaySetting and SharedData.SavePath, so the folder paths must
 * be set up first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;


namespace CyriNiaReportLib
{
    /// <summary>
    /// Holds one requested output: a daily or monthly type and the date it covers.
    /// </summary>
    public class OutputDataItem
    {
        private int m_type;
        private DateTime m_date;
        private Interrogating m_interrogating;

        public int Type { get { return m_type; } }
        public Interrogating Interrogating { get { return m_interrogating; } }


        /// <summary>
        /// Leaves the date at its default; this form is meant to be filled by Read.
        /// </summary>
        public OutputDataItem()
        {
            m_type = 0;
            m_interrogating = null;
        }

        public OutputDataItem(int type, DateTime date)
        {
            m_type = type;
            m_date = date;
            m_interrogating = null;
        }


        /// <summary>
        /// Types other than daily or monthly write only the type; Read's default case reads only
        /// the type too, which keeps the two in step.
        /// </summary>
        public void Write(BinaryWriter bw)
        {
            bw.Write(m_type);

            switch (m_type)
            {
                case Define.TYPE_DAILY:
                    // 日
                    bw.Write(m_date.Date.Year);
                    bw.Write(m_date.Date.Month);
                    bw.Write(m_date.Date.Day);

                    break;
                case Define.TYPE_MONTHLY:
                    // 月
                    bw.Write(m_date.Date.Year);
                    bw.Write(m_date.Date.Month);
                    // Monthly items always save day 1, so a read-back monthly date is the first of
                    // its month.
                    bw.Write(1);                // 1で固定

                    break;
            }
        }


        /// <summary>
        /// mem_id comes from the file header that OutputData.Read has already read.
        /// </summary>
        public void Read(BinaryReader br, int mem_id)
        {
            m_type = br.ReadInt32();

            switch (m_type)
            {
                case Define.TYPE_DAILY:
                    // 日
                    {
                        int year = br.ReadInt32();
                        int mon = br.ReadInt32();
                        int day = br.ReadInt32();
                        // An invalid year, month or day makes the DateTime constructor throw,
                        // which ends the whole read.
                        m_date = new DateTime(year, mon, day);

                        // Daily and monthly differ only in the second argument (0 here, 1 below);
                        // the same date is given as both range bounds.
                        m_interrogating = new Interrogating(1, 0,
                        mem_id, m_date, m_date, "");
                    }
                    break;

                case Define.TYPE_MONTHLY:
                    // 月
                    {
                        int year = br.ReadInt32();
                        int mon = br.ReadInt32();
                        int day = br.ReadInt32();
                        m_date = new DateTime(year, mon, day);

                        m_interrogating = new Interrogating(1, 1,
                            mem_id, m_date, m_date, "");
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Daily items are named with year, month and day digits, monthly with year and month only,
        /// plus the given extension, under SavePath; an unknown type returns an empty string.
        /// </summary>
        public string GetImageFilePath(string file_ext)
        {
            string filename = "";

            switch (m_type)
            {
                case Define.TYPE_DAILY:
                    // 日
                    filename = (m_date.ToString("yyyyMMdd") + file_ext);
                    break;
                case Define.TYPE_MONTHLY:
                    // 月
                    filename = (m_date.ToString("yyyyMM") + file_ext);
                    break;
            }

            if (filename == "")
            {
                return "";
            }


            return Path.Combine(SharedData.SavePath, filename);
        }
    }



    /// <summary>
    /// Ids start at -1 until set or read from a file; the image format and extension are loaded
    /// once, when the object is built.
    /// </summary>
    public class OutputData
    {
        private string m_image_ext;
        private ImageFormat m_image_format;
        public static readonly string c_output_exe_file_name = "CyriNiaReportOutputImage.exe";

        private List<OutputDataItem> m_items;
        private int m_mem_id;
        private int m_rcv_mail_id;

        private PostgresConf m_db_conf;

        public int MemberID { set { m_mem_id = value; } get { return m_mem_id; } }
        public int RcvMailID { set { m_rcv_mail_id = value; } get { return m_rcv_mail_id; } }
        public List<OutputDataItem> Items { get { return m_items; } }

        public ImageFormat ImageFormatValue
        {
            get { return m_image_format; }
        }

        public string ImageExt
        {
            get { return m_image_ext; }
        }


        public OutputData(PostgresConf db_conf)
        {
            m_mem_id = -1;
            m_rcv_mail_id = -1;
            m_items = new List<OutputDataItem>();

            m_db_conf = db_conf;
            SetDisplaySettingData();
        }

        public OutputData(PostgresConf db_conf, int mem_id, int rcv_mail_id)
        {
            m_mem_id = mem_id;
            m_rcv_mail_id = rcv_mail_id;
            m_items = new List<OutputDataItem>();

            m_db_conf = db_conf;
            SetDisplaySettingData();
        }


        /// <summary>
        /// If loading fails, the error is dropped and the format and extension still come from
        /// whatever the DisplaySetting object holds.
        /// </summary>
        private void SetDisplaySettingData()
        {
            DisplaySetting set = new DisplaySetting();

            try
            {
                set.GetData(m_db_conf);
            }
            catch (Exception)
            {
                // クリアしない
            }
            finally
            {
                m_image_format = set.ImageFormatValue;
                m_image_ext = set.ImageExt;
            }
        }

        /// <summary>
        /// One path per item, in list order; an unknown item type gives an empty string, not a
        /// skipped entry.
        /// </summary>
        public List<string> GetImageFileList()
        {
            List<string> imgs = new List<string>();

            foreach (OutputDataItem item in m_items)
            {
                imgs.Add(item.GetImageFilePath(m_image_ext));
            }

            return imgs;
        }

        /// <summary>
        /// Header order is member id, mail id, then item count; Read depends on exactly this order.
        /// </summary>
        public void Write(string data_path)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Open(data_path, FileMode.OpenOrCreate)))
            {
                bw.Write(m_mem_id);
                bw.Write(m_rcv_mail_id);
                bw.Write(m_items.Count);

                foreach (OutputDataItem item in m_items)
                {
                    item.Write(bw);
                }
            }
        }


        /// <summary>
        /// Items are added to the current list without clearing it, so reading twice duplicates
        /// them; a file shorter than its count throws at the end of the stream.
        /// </summary>
        public void Read(string data_path)
        {
            using (BinaryReader br = new BinaryReader(
                File.Open(data_path, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                m_mem_id = br.ReadInt32();
                m_rcv_mail_id = br.ReadInt32();
                int cnt = br.ReadInt32();

                for (int i = 0; i < cnt; i++)
                {
                    OutputDataItem item = new OutputDataItem();
                    item.Read(br, m_mem_id);
                    m_items.Add(item);
                }
            }
        }

        /// <summary>
        /// A fixed file name under SavePath, shared by the writer and the reading executable.
        /// </summary>
        public static string GetOutputDataPath()
        {
            return Path.Combine(SharedData.SavePath, "output_data");
        }

        /// <summary>
        /// The output executable is expected in the same folder as the running program's entry
        /// assembly.
        /// </summary>
        public static string GetOutputExePath()
        {
            string s = Assembly.GetEntryAssembly().Location;
            FileInfo fi = new FileInfo(s);
            return Path.Combine(fi.Directory.FullName, c_output_exe_file_name);
        }
    }

}
