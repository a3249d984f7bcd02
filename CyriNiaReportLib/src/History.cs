/*
 * Keeps a most-recent-first list of strings of one kind, capped at a maximum count. Repeated
 * entries are collapsed into one, optionally ignoring case. The list is loaded from and saved to a
 * fixed-name text file in SharedData.LocalPath, one entry per line, and can be copied into a
 * ComboBox's items. Read replaces the in-memory list wholesale, so entries appended before Read
 * are lost.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Windows.Forms;

namespace CyriNiaReportLib
{
    /// <summary>
    /// 検索履歴
    /// </summary>
    public class History
    {
        /// <summary>
        /// ヒストリの種類
        /// </summary>
        public enum HistoryTypes
        {
            LookUpSubject = 0,          // 件名抽出条件
        }

        /// <summary>
        /// ヒストリのファイル名を返す
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataFileName(HistoryTypes type)
        {
            // An unknown type gives null, which Read and Write report as an error.
            switch(type)
            {
            case HistoryTypes.LookUpSubject:
                return "mr_history_lookup_subject";
            default:
                return null;
            }
        }

        private HistoryTypes m_type;
        private bool m_is_ignore_case;
        private int m_max_history_count;
	    private List<string> m_history_list;

        public History(HistoryTypes type, bool is_ignore_case, int max_history_count)
	    {
		    m_type = type;
		    m_is_ignore_case = is_ignore_case;
		    m_max_history_count = max_history_count;
		    m_history_list = new List<string>();
	    }
	    //--------------------------------
        public History(HistoryTypes type, bool is_ignore_case)
        {
            m_type = type;
            // This overload caps the list at 20 entries.
            m_max_history_count = 20; // デフォルトは20件
            m_is_ignore_case = is_ignore_case;
            m_history_list = new List<string>();
        }
	    //--------------------------------
        public HistoryTypes Type
        {
            get { return this.m_type; }
        }
	    //--------------------------------
        public int Max
        {
            get { return this.m_max_history_count; }
        }
	    //--------------------------------
        public List<string> HistoryList
        {
            // Returns the live list, so changes made by callers also change what Write saves.
            get { return this.m_history_list; }
        }

	    /// <summary>
	    /// ヒストリ追加
	    /// </summary>
	    /// <param name="str"></param>
	    public void AppendToHistory(string str)
	    {
		    // 重複エントリの削除
		    int idx = 0;
		    // Looks for the first entry equal to str, ignoring case when m_is_ignore_case is set.
		    // If that entry is already at the top, nothing changes. Otherwise it is removed so the
		    // insert below moves it to the top, and the loop stops straight after the removal so
		    // the changed list is not enumerated further.
		    foreach(string data in m_history_list)
		    {
			    if(String.Compare(str, data, m_is_ignore_case) == 0)
			    {
				    if(idx == 0) return;
                    m_history_list.RemoveAt(idx); 
				    break;
			    }
			    idx++;
		    }
        
		    // 先頭に挿入
		    if(m_history_list.Count > 0)
		    {
			    // Example with a maximum of 3: [a, b, c] plus b becomes [b, a, c]. [a, b, c] plus
			    // d becomes [d, a, b, c] and is then trimmed to [d, a, b].
			    m_history_list.Insert(0, str);
		    }else
		    {
			    m_history_list.Add(str);
		    }

		    // 最大件数を超えた古いものを削除
		    if(m_history_list.Count > m_max_history_count)
		    {
			    // Everything past the cap, which means the oldest entries, is dropped.
			    m_history_list.RemoveRange(m_max_history_count, m_history_list.Count - m_max_history_count);
		    }
	    }

	    /// <summary>
	    /// ヒストリをコンボボックスに適用
	    /// </summary>
	    /// <param name="combo"></param>
	    public void SetToCombo(ref ComboBox combo)
        {
            // A null combo is ignored.
            if (combo == null)
            {
                return;
            }

		    // コンボボックスのワークを保存
		    string current_text = combo.Text;
            // The typed text is saved, trimmed, and put back after the item list is rebuilt, so
            // the rebuild keeps the user's input apart from surrounding spaces.
            current_text = current_text.Trim(); // 空白の削除
        
		    // コンボクリア
		    combo.Items.Clear();

		    if(m_history_list.Count > 0)
		    {
			    foreach(string hist in m_history_list)
                {
				    combo.Items.Add(hist);
                }
		    } else
		    {
			    // An empty history still gets one single-space item, so the item list is never
			    // empty.
			    combo.Items.Add(" ");
		    }
        
		    combo.Text = current_text;
	    }

        /// <summary>
        /// ヒストリファイル読み込み
        /// </summary>
        /// <param name="dir_path"></param>
        /// <returns></returns>
        private Boolean Read(string dir_path)
        {
            if(dir_path == null || dir_path == "")
                return false;
            
            string fileName = GetDataFileName(m_type);
            if(fileName == null)
            {
                MessageBox.Show("ヒストリの種類の値が異常です。",
                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string filePath = System.IO.Path.Combine(dir_path, fileName);
            // A missing file means there is no history yet: the list is emptied and the call
            // counts as a success.
            if(File.Exists(filePath) == false)
            {
                m_history_list.Clear();
                return true;
            }

            try
            {
                using(StreamReader sr = new StreamReader(filePath, Encoding.Default))
                {
                    List<string> list = new List<string>();
                    while(sr.EndOfStream == false)
                    {
                        string str = sr.ReadLine();
                        // Blank lines are skipped.
                        if(str != null && str != "")
                        {
                            list.Add(str);
                        }
                    }
                    // The list is replaced only after the whole file has been read, so a read
                    // error keeps the previous entries.
                    m_history_list = list;
                }

            }catch(Exception e)
            {
                MessageBox.Show(e.ToString(), Define.MboxCaption,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
	
        /// <summary>
        /// ヒストリファイル読み込み
        /// </summary>
        /// <returns>正常動作で "true"</returns>
        public Boolean Read()
        {
            return (Read(SharedData.LocalPath));
        }

        /// <summary>
        /// ヒストリファイル書き込み
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        private Boolean Write(string dirPath)
        {
            if(dirPath == null || dirPath == "")
                return false;

            string fileName = GetDataFileName(m_type);
            if(fileName == null)
            {
                MessageBox.Show("ヒストリの種類の値が異常です。",
                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Writing to a temporary file first means an error while writing leaves the existing
            // history file untouched. That file is replaced only afterwards, by a delete followed
            // by a move.
            string filePath = System.IO.Path.Combine(dirPath, fileName);
            // テンポラリファイル
            string tmpFilePath = filePath + ".tmp";
            // A leftover temporary file is removed first. This step is outside the try, so a
            // failure here reaches the caller as an exception instead of returning false.
            if(File.Exists(tmpFilePath))
            {
                File.Delete(tmpFilePath);
            }
            try
            {
                // テンポラリファイル書き込み
                using(StreamWriter sw = new StreamWriter(tmpFilePath, false, Encoding.Default))
                {
                    foreach(string str in m_history_list)
                    {
                        sw.WriteLine(str);
                    }
                }

                // 既存のファイルがあったら削除
                if(File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // ファイルのリネーム
                if(File.Exists(tmpFilePath))
                {
                    File.Move(tmpFilePath, filePath);
                }

            }catch(Exception e)
            {
                MessageBox.Show(e.ToString(), Define.MboxCaption,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ヒストリファイル書き込み
        /// </summary>
        /// <returns>正常動作で "true"</returns>
        public Boolean Write()
        {
            return (Write(SharedData.LocalPath));
        }
    }
}
