/*
 * Reads and writes DataSets as XML files, either under the application's startup folder or at a
 * given path. It also deletes and lists those files, hashes strings with MD5, and stores a DataSet
 * encrypted under a password. Every XML reader here takes its settings from
 * CreateSafeReaderSettings, including Decrypt on the decrypted stream. Encrypt and Decrypt both
 * call GenerateKeyFromPassword with the same fixed salt and iteration count, so Decrypt restores
 * what Encrypt wrote only with the same password. Both writers dispose the DataSet they are
 * handed.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using System;

namespace CyriNiaReportClient.Common
{
    public class XmlControl
    {
        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="sFilePath">ファイルフルパス</param>
        /// <returns>処理成功 true 処理失敗 false</returns>
        public bool DeleteFile(string sFilePath)
        {
            // Starts as true, so a file that does not exist counts as success; only an exception
            // below turns the result to false.
            bool bResult = true;

            try
            {
                System.IO.FileInfo fi = new FileInfo(sFilePath);

                if (fi.Exists)
                {
                    // FileInfo.Delete refuses read-only files, so the flag is cleared first;
                    // setting Normal also drops any other attributes such as Hidden.
                    if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fi.Attributes = FileAttributes.Normal;
                    }
                    fi.Delete();
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as access denied, a file in use or a bad path, is reported
                // only through the false return and the exception is swallowed.
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// フォルダ内のXMLファイルのフルパスを取得
        /// </summary>
        /// <param name="sFileName">フォルダ名</param>
        /// <returns>XMLファイルのフルパス一覧</returns>
        public string[] ReadAllDirectories(string sFileName)
        {
            string sPath = null;

            // ファイルパスの作成
            sPath = Application.StartupPath + @"\" + sFileName;

            // 存在チェック
            if (!Directory.Exists(sPath))
            {
                // Creating the folder here means GetFiles never sees a missing directory, so a
                // first call returns an empty array. The search is recursive and returns full
                // paths, so for "Data" it finds <startup>\Data\a.xml and <startup>\Data\sub\b.xml.
                Directory.CreateDirectory(sPath);
            }

            // ディレクトリの取得
            return Directory.GetFiles(sPath, "*.xml", SearchOption.AllDirectories);

        }

        /// <summary>
        /// XMLファイルを読み込み、DataSetで返す
        /// </summary>
        /// <param name="sFileName">参照XMLファイル名</param>
        /// <returns>指定したXMLファイルのDataSet</returns>
        /// <exception cref="System.Exception">指定したXMLが存在しない場合、exceptionを返す</exception>
        public DataSet ReadXmlConf(string sFileName)
        {
            string sPath = null;
            // No schema is set beforehand, so ReadXml infers tables and columns from the file; a
            // root holding one MailClient element gives a table MailClient with one row.
            DataSet dcResult = new DataSet();

            // ファイルパスの作成
            sPath = Application.StartupPath + @"\" + sFileName + ".xml";

            try
            {
                // 存在チェック
                if (!File.Exists(sPath))
                {
                    new System.Exception();
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }

            try
            {
                // XMLの読み込み
                using (XmlReader xr = XmlReader.Create(sPath, CreateSafeReaderSettings()))
                {
                    // A file that contains a DTD makes the reader raise XmlException, and the
                    // catch below rethrows it with its original stack trace.
                    dcResult.ReadXml(xr);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }

            return dcResult;
        }

        /// <summary>
        /// XMLファイルを読み込み、DataSetで返す
        /// </summary>
        /// <param name="sFileName">参照XMLファイル名</param>
        /// <param name="sFolderName">フォルダ名</param>
        /// <returns>指定したXMLファイルのDataSet</returns>
        /// <exception cref="System.Exception">指定したXMLが存在しない場合、exceptionを返す</exception>
        public DataSet ReadXmlConfBackDir(string sFileName, string sFolderName)
        {
            string sPath = null;
            DataSet dcResult = new DataSet();

            // ファイルパスの作成
            sPath = Application.StartupPath + @"\..\" + sFolderName + @"\" + sFileName + ".xml";

            try
            {
                // 存在チェック
                if (!File.Exists(sPath))
                {
                    // A missing file raises a plain Exception with no message, and the catch
                    // rethrows it unchanged to the caller.
                    throw new System.Exception();
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }

            try
            {
                // XMLの読み込み
                using (XmlReader xr = XmlReader.Create(sPath, CreateSafeReaderSettings()))
                {
                    dcResult.ReadXml(xr);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }

            return dcResult;
        }


        /// <summary>
        /// XMLファイルを読み込み、DataSetで返す(絶対パス)
        /// </summary>
        /// <param name="sFilePath">XMLファイルパス</param>
        /// <returns>指定したXMLファイルのDataSet</returns>
        /// <exception cref="System.Exception">指定したXMLが存在しない場合、exceptionを返す</exception>
        public DataSet ReadXmlPathConf(string sFilePath)
        {
            // Unlike ReadXmlConf, nothing is prefixed or appended, so the caller passes the full
            // path including ".xml".
            DataSet dcResult = new DataSet();

            // 存在チェック
            if (!File.Exists(sFilePath))
            {
                throw new System.Exception();
            }

            try
            {
                // ファイルを読み込む
                using (XmlReader xr = XmlReader.Create(sFilePath, CreateSafeReaderSettings()))
                {
                    dcResult.ReadXml(xr);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }

            return dcResult;
        }


        /// <summary>
        /// 通知メール設定情報を書き込み
        /// </summary>
        /// <param name="sFileName">XMLファイル名</param>
        /// <param name="dsData">XMLファイルのデータセット</param>
        /// <returns>処理成功 true 処理失敗 false</returns>
        public bool WriteXmlConf(string sFileName, DataSet dsData)
        {
            string sPath = null;
            bool bResult = true;

            // ファイルパスの作成
            sPath = Application.StartupPath + @"\" + sFileName + ".xml";

            // The writer is opened before the try, so an error creating the file, such as a
            // missing folder, escapes as an exception instead of returning false. An existing file
            // is overwritten, and WriteStartDocument declares Shift_JIS in the XML declaration.
            XmlTextWriter xTW = new XmlTextWriter(sPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
            xTW.Formatting = Formatting.Indented;
            xTW.WriteStartDocument();

            try
            {
                // XMLの書き込み
                dsData.WriteXml(xTW);
            }
            catch (Exception)
            {
                bResult = false;
            }
            finally
            {
                // The caller's DataSet is disposed whether or not the write succeeded, so it must
                // not be used after this call.
                if (dsData != null)
                {
                    dsData.Dispose();
                }

                if (xTW != null)
                {
                    xTW.Close();
                }
            }

            return bResult;
        }

        /// <summary>
        /// XMLファイルを作成(絶対パス)
        /// </summary>
        /// <param name="sFileFolder">フォルダ名</param>
        /// <param name="sFileName">XMLファイル名</param>
        /// <param name="dsData">XMLファイルのデータセット</param>
        /// <returns>処理成功 true 処理失敗 false</returns>
        public bool WriteXmlPathConf(string sFileFolder, string sFileName, DataSet dsData)
        {
            string sPath = null;
            bool bResult = true;
            XmlTextWriter xTW = null;

            // ファイルパスの作成
            sPath = Application.StartupPath + @"\" + sFileFolder;

            // フォルダの有無チェック
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }

            // With folder "Out" and name "A" the target becomes <startup>\Out\A.xml; the folder
            // was created above if needed.
            sPath = sPath + @"\" + sFileName + ".xml";


            // ファイルの有無チェック
            if (File.Exists(sPath))
            {
                // An existing file is never overwritten. This throws before the try, so it reaches
                // the caller as an exception rather than as a false return.
                throw new System.Exception();
            }

            try
            {
                // Opening the writer inside the try here means an open failure returns false,
                // unlike WriteXmlConf.
                xTW = new XmlTextWriter(sPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                xTW.Formatting = Formatting.Indented;
                xTW.WriteStartDocument();
                // XMLの書き込み
                dsData.WriteXml(xTW);
            }
            catch (Exception)
            {
                bResult = false;
            }
            finally
            {
                if (dsData != null)
                {
                    dsData.Dispose();
                }

                if (xTW != null)
                {
                    xTW.Close();

                }
            }
            return bResult;

        }

        /// <summary>
        /// MD5(ハッシュ値)の変換
        /// </summary>
        /// <param name="inputString">変換対象の文字列</param>
        /// <returns>文字列のMD5(ハッシュ値)の文字列</returns>
        public static string md5EncodeString(string inputString)
        {
            // Encoding.Default follows the machine's code page, so the same string can hash
            // differently on machines with different defaults. BitConverter.ToString renders the
            // 16 hash bytes as uppercase hex pairs joined by hyphens, 47 characters in all.
            System.Security.Cryptography.MD5CryptoServiceProvider md5 =
                new System.Security.Cryptography.MD5CryptoServiceProvider();

            //文字列をbyte型配列に変換する
            byte[] inBytes = System.Text.Encoding.Default.GetBytes(inputString);

            //byte型配列を渡し、返り値としてbyte型配列を取得する
            byte[] outBytes = md5.ComputeHash(inBytes);

            // byte型配列を16進数の文字列に変換して返す
            return BitConverter.ToString(outBytes);
        }

        /// <summary>
        /// Derives the key and IV with PBKDF2 via Rfc2898DeriveBytes; sizes arrive in bits and are
        /// divided by 8, so 256 and 128 give a 32-byte key and a 16-byte IV.
        /// </summary>
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            // The salt is a constant, so one password always yields the same key and IV;
            // Rfc2898DeriveBytes throws if the salt is shorter than 8 bytes.
            byte[] salt = Encoding.UTF8.GetBytes("saltは必ず8バイト以上");  //saltは必ず8バイト以上

            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
            deriveBytes.IterationCount = 10000;  //反復回数

            key = deriveBytes.GetBytes(keySize / 8);

            // The IV is the next run of bytes from the same derived stream after the key, so the
            // order of these two calls is part of the file format; swapping them would leave
            // earlier files unreadable.
            iv = deriveBytes.GetBytes(blockSize / 8);
        }

        public static void Encrypt(string filePath, DataSet ds, string sPass)
        {
            // The default KeySize and BlockSize of this instance, 256 and 128 bits, decide how
            // many bytes are derived.
            RijndaelManaged r = new RijndaelManaged();
            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            GenerateKeyFromPassword(sPass, r.KeySize, out key, r.BlockSize, out iv);
            r.Key = key;
            r.IV = iv;

            // データセットのシリアライズ
            XmlSerializer xs = new XmlSerializer(typeof(DataSet));

            // The key and IV are passed explicitly to CreateEncryptor, and the algorithm's default
            // CBC mode with PKCS7 padding applies.
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
                ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
               
                //XMLファイルに書き込む
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    //書き込むファイルと暗号化の設定を渡して、CryptStreamを作成する
                    using (CryptoStream cs = new CryptoStream(fs, transform, CryptoStreamMode.Write))
                    {
                        // FileMode.Create truncates any existing file. The final padded block is
                        // written only when the CryptoStream is disposed, so the file is complete
                        // only after this using block ends.
                        xs.Serialize(cs, ds);
                    }
                }
            }
        }

        public static DataSet Decrypt(string filePath, string sPass)
        {
            RijndaelManaged r = new RijndaelManaged();
            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            GenerateKeyFromPassword(sPass, r.KeySize, out key, r.BlockSize, out iv);
            r.Key = key;
            r.IV = iv;
            object obj = null;

            // データセットのデシリアライズ
            XmlSerializer xs = new XmlSerializer(typeof(DataSet));
            
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
                // Decryption uses the same derivation, so a file written under another password
                // does not decrypt back to the original XML.
                ICryptoTransform transform = algorithm.CreateDecryptor(key, iv);
                
                //代入するファイルを開く
                using (FileStream fs = new FileStream(filePath, FileMode.Open))
                {
                    using (CryptoStream cs = new CryptoStream(fs, transform, CryptoStreamMode.Read))
                    {
                        // The decrypted bytes pass through the same reader settings as the plain
                        // files, so a DTD in them raises XmlException.
                        using (XmlReader xr = XmlReader.Create(cs, CreateSafeReaderSettings()))
                        {
                            obj = xs.Deserialize(xr);
                        }
                    }
                }
            }
            return (DataSet)obj;
        }

        /// <summary>
        /// 外部エンティティを解決しない読み込み設定を作成
        /// </summary>
        /// <returns>XML読み込み設定</returns>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            // With DtdProcessing.Prohibit any DOCTYPE raises XmlException, and with a null
            // resolver no external resource is fetched while reading.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }
    }
}
