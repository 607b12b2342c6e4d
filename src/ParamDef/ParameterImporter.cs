/*
 * Turns an encrypted parameter table into a list of objects. GetParam first calls DecryptString to
 * Base64-decode and AES-decrypt the text, using a key and IV from GenerateKeyFromPassword. It then
 * splits the text into lines and comma-separated cells and writes each cell into the public field
 * of T named by the matching header cell. ReadFile separately loads a text file from the app's
 * persistent data folder, returning an empty string when the file is absent. The class holds no
 * state; all work is done in static methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


namespace ParamDef
{
    public class ParameterImporter
    {
        /// <summary>
        /// Index of the row that holds field names; row 0 is never read and data rows start at
        /// index 2.
        /// </summary>
        const int FIELDLINE = 1;

        public ParameterImporter()
        {
        }

        ~ParameterImporter()
        {
        }
        
        /// <summary>
        /// パラメータ取得
        /// </summary>
        /// <typeparam name="T">格納先の型</typeparam>
        /// <param name="strValue">暗号化されたパラメータ文字列</param>
        /// <returns>読み込んだパラメータ一覧</returns>
        public static List<T> GetParam<T>(string strValue) where T : class, new()
        {
            string baseString;

            // Decryption errors such as malformed Base64 or bad padding are not caught here and
            // propagate to the caller.
            baseString = DecryptString(strValue, "");

            var lines = baseString.Split('\n');
            string[] items = null;
            string[] types = null;//非DataBase型用

            System.Type type = typeof(T);
            var list = new List<T>();

            // A line count of 0 or 1 returns null rather than an empty list, while a header with
            // no data rows returns an empty list.
            if (lines.Length <= 1) //ヘッダー行をもとに繰り返す為、最低でも２行無いとデータ取り出しできない。弾く。
            {
                return null;
            }

            types = lines[FIELDLINE].Split(',');

            // The last element of lines is never read: for text "a\nid,name\n1,x\n" the split
            // gives four elements and only index 2, "1,x", becomes an object.
            for (int i = 2; i < (lines.Length - 1); i++)
            {
                if (string.IsNullOrEmpty(lines[i])) { continue; }
                items = lines[i].Split(',');
                T instance = new T();

                FieldInfo fieldInfo;
                for (int c = 0; c < items.Length; c++)
                {
                    // Columns map to fields by position: cell c goes to the public instance field
                    // named by header cell c.
                    fieldInfo = type.GetField(types[c]);
                    if (fieldInfo == null)
                    {
                        DebugLog.LogError("[" + type + "][" + instance + "]フィールドが無効[" + types[c] + "]");
                        continue;
                    }

                    if (fieldInfo.FieldType == typeof(int))
                    {
                        // 何故とれない場合があるかデバッグ用
                        int num;
                        // A cell that does not parse as an integer is logged and skipped, leaving
                        // the field at its default value.
                        if (Int32.TryParse(items[c],out num) == false)
                        {
                            DebugLog.LogError("何かダメそう:index" + c + " Value:" + items[c]);
                            continue;
                        }
                        fieldInfo.SetValue(instance, int.Parse(items[c]));
                        continue;
                    }

                    if (fieldInfo.FieldType == typeof(bool))
                    {
                        // Convert.ToBoolean accepts only "true" or "false" in any letter case, and
                        // any other text throws FormatException.
                        fieldInfo.SetValue(instance, Convert.ToBoolean(items[c]));
                        continue;
                    }

                    if (fieldInfo.FieldType == typeof(double))
                    {
                        // Invariant culture makes "1.5" parse the same whatever the device locale;
                        // a parse failure throws.
                        fieldInfo.SetValue(instance, double.Parse(items[c], System.Globalization.CultureInfo.InvariantCulture));
                        continue;
                    }

                    if (fieldInfo.FieldType == typeof(string))
                    {
                        fieldInfo.SetValue(instance, items[c]);
                        continue;
                    }

                    // After this last check, fields of any other type are skipped without a log
                    // and keep their defaults.
                    if (fieldInfo.FieldType == typeof(float))
                    {
                        fieldInfo.SetValue(instance, float.Parse(items[c], System.Globalization.CultureInfo.InvariantCulture));
                        continue;
                    }
                }

                if (list != null)
                {
                    list.Add(instance);
                }
            }

            return list;
        }

        /// <summary>
        /// 暗号化されたパラメータ
        /// </summary>
        /// <returns>ファイルの内容(無ければ空文字)</returns>
        static public string ReadFile(string path, string encode = "UTF-8")
        {
            // ".assets" is appended to the name, so path "param" reads
            // persistentDataPath/param.assets.
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + path + ".assets") == false)
            {
                return string.Empty;
            }

            System.Text.Encoding enc;
            if (encode == "UTF-8")
            {
                // UTF-8 is built without a byte-order mark; any other name goes through
                // Encoding.GetEncoding, which throws for unknown names.
                enc = new System.Text.UTF8Encoding(false);
            }
            else
            {
                enc = System.Text.Encoding.GetEncoding(encode);
            }

            return System.IO.File.ReadAllText(Application.persistentDataPath + "/" + path + ".assets", enc);
        }

        /// <summary>
        /// ダウンロードしたパラメーター内データを復号する
        /// </summary>
        /// <param name="sourceString">Base64形式の暗号化文字列</param>
        /// <param name="password">パスワード</param>
        /// <returns>復号した文字列</returns>
        static public string DecryptString(string sourceString, string password)
        {
            // RijndaelManaged defaults to a 256-bit key, 128-bit block, CBC mode and PKCS7
            // padding, which makes this AES-256-CBC decryption.
            RijndaelManaged rm = new RijndaelManaged();
            byte[] key, iv;
            GenerateKeyFromPassword(password, rm.KeySize, out key,
                rm.BlockSize, out iv);
            rm.Key = key;
            rm.IV = iv;
            byte[] src = System.Convert.FromBase64String(sourceString);
            ICryptoTransform decrypto = rm.CreateDecryptor();
            byte[] dest = decrypto.TransformFinalBlock(src, 0, src.Length);
            decrypto.Dispose();

            // The decrypted bytes are read as UTF-8 text.
            return Encoding.UTF8.GetString(dest);
        }

        /// <summary>
        /// パスワードから鍵と初期化ベクタを生成する
        /// </summary>
        /// <param name="password">パスワード</param>
        /// <param name="keySize">鍵のビット数</param>
        /// <param name="key">生成した鍵</param>
        /// <param name="blockSize">ブロックのビット数</param>
        /// <param name="iv">生成した初期化ベクタ</param>
        static void GenerateKeyFromPassword(string password, int keySize,
            out byte[] key, int blockSize, out byte[] iv)
        {
            // The salt is fixed, so the same password always yields the same key and IV.
            byte[] salt = System.Text.Encoding.UTF8.GetBytes("ZalteRo.jp");

            Rfc2898DeriveBytes rfc2898 =
                new Rfc2898DeriveBytes(password, salt);
            rfc2898.IterationCount = 1000;

            //キーを作成する
            key = rfc2898.GetBytes(keySize / 8);
            //初期化ベクタを作成する
            iv = rfc2898.GetBytes(blockSize / 8);
        }
    }
}
