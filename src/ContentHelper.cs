/*
 * Builds the keys and paths under which downloadable content is named and stored, and supplies the
 * file, hashing and serialization helpers used to save and check it. Each item lives in a folder
 * named from its type and id, either inside the app package through a jar: URL or under the
 * writable persistent-data path. ToReadPath and ToWritePath turn such paths into the forms needed
 * for reading or for File APIs. Saves read the written file back and compare its MD5 hex digest.
 * JSON goes through Newtonsoft.Json and binary content through protobuf-net, and decode failures
 * are logged and yield default(T).
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;


namespace GalriVo.Inverse
{
    using Newtonsoft.Json;

    public class ContentHelper
    {
        public ContentHelper()
        {
        }

        /// <summary>
        /// Joins id and type with "##": id 7 and type 26 give "7##26". GetDisplayName splits on the
        /// same separator.
        /// </summary>
        public static string GetContentKey(int id, int type)
        {
            return string.Format("{0}##{1}", id, type);
        }

        /// <summary>
        /// Id 7, type 26 and "icon.png" give "7##26##icon.png", which GetDisplayName turns back
        /// into "icon.png".
        /// </summary>
        public static string GetResourceKey(int id, int type, string resourceName)
        {
            return string.Format("{0}##{1}##{2}", id, type, resourceName);
        }

        /// <summary>
        /// Type comes first: id 7 and type 26 give "T26N7/". The trailing slash lets callers append
        /// a file name directly.
        /// </summary>
        public static string GetContentFolder(int id, int type)
        {
            return string.Format("T{0}N{1}/", type, id);
        }

        /// CommonFunc
        public static string GetSystemPath()
        {
            // Produces a jar:file URL into the packaged assets rather than a plain file path.
            // ToReadPath and IsFileExists pass jar: paths through unchanged.
            return "jar:file://" + Application.dataPath + "!/assets/ContentData/";
        }
        public static string GetSystemPath(string filename)
        {
            return GetSystemPath() + filename;
        }
        public static string GetSystemPath(int id, int type)
        {
            return GetSystemPath() + GetContentFolder(id, type);
        }
        public static string GetSystemPath(int id, int type, string filename)
        {
            return GetSystemPath(id, type) + filename;
        }

        public static string GetDocumentPath()
        {
            // This is the writable root. ClearPatchContent deletes exactly this folder and
            // CreatePatchFolder creates it.
            return Application.persistentDataPath + "/ContentData/";
        }
        public static string GetDocumentPath(string filename)
        {
            return GetDocumentPath() + filename;
        }
        public static string GetDocumentPath(int id, int type)
        {
            return GetDocumentPath() + GetContentFolder(id, type);
        }
        public static string GetDocumentPath(int id, int type, string filename)
        {
            return GetDocumentPath(id, type) + filename;
        }


        /// <summary>
        /// basePath is concatenated as is, so it must carry its own trailing slash.
        /// </summary>
        public static string GetPath(string basePath, string filename)
        {
            return basePath + filename;
        }
        public static string GetPath(string basePath, int id, int type)
        {
            return basePath + GetContentFolder(id, type);
        }
        public static string GetPath(string basePath, int id, int type, string filename)
        {
            return basePath + GetContentFolder(id, type) + filename;
        }

        /// <summary>
        /// Accepts only the symbol file df.pb and asset bundles whose name contains the GetPlatform
        /// tag, and rejects everything else. For example, "hero.android.assetbundle" passes, while
        /// "hero.ios.assetbundle" and "hero.png" fail.
        /// </summary>
        public static bool IsValidResource(string resourceName)
        {
            // df.bin is deprecated symbolf file for protobuf
            if ((resourceName == "df.bin") || (resourceName == "df.pb"))
            {
                if (resourceName != "df.pb")
                {
                    return false;
                }
            }
            else if (resourceName.IndexOf(".assetbundle") >= 0)
            {
                string platform = string.Format(".{0}", GetPlatform());
                if (resourceName.IndexOf(platform) < 0)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static string ToCleanPath(string path)
        {
            string prefixStr = "file://";
            if (path.IndexOf(prefixStr) == 0)
            {
                path = path.Substring(prefixStr.Length);
            }
            return path;
        }

        public static string ToReadPath(string path)
        {
            string prefixStr = "file://";
            // Cleaning first means an already prefixed path is not prefixed twice.
            path = ToCleanPath(path);
            // http path request to remote host
            if (path.IndexOf("http://") == 0)
            {
                return path;
            }
            // https path request to remote host
            if (path.IndexOf("https://") == 0)
            {
                return path;
            }
            // android path 
            if (path.IndexOf("jar:") == 0)
            {
                return path;
            }
            // file path on windows (4.6.x, 5.1.4)
            if (path.IndexOf(":/") == 1)
            {
                path = prefixStr + path;
                return path;
            }
            else
            {
                path = prefixStr + path;
                return path;
            }
        }

        public static string ToWritePath(string path)
        {
            return ToCleanPath(path);
        }

        public static void WriteText(string path, string text)
        {
        }

        public static void WriteBytes(string path, byte[] bytes)
        {
        }

        public static bool IsFileExists(string path)
        {
            path = ToCleanPath(path);

            // remote and android files can not be checked for existence, so return true
            if (path.IndexOf("http://") == 0) return true;
            if (path.IndexOf("https://") == 0) return true;
            if (path.IndexOf("jar:") == 0) return true;

            return File.Exists(path);
        }

        public static void CreateDirectory(string path)
        {
            // An existing folder is left untouched. Failures are only logged, so callers get no
            // signal that the folder is missing.
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    Debug.Log(string.Format("CreateDirectory Error: {0}", e.ToString()));
                }
            }
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                try
                {
                    // The recursive delete removes every saved item below the folder.
                    Directory.Delete(path, true);
                }
                catch (Exception e)
                {
                    Debug.Log(string.Format("CreateDirectory Error: {0}", e.ToString()));
                }
            }
        }

        public static void ClearPatchContent()
        {
            DeleteDirectory(ContentHelper.GetDocumentPath());
        }

        public static void CreatePatchFolder()
        {
            CreateDirectory(ContentHelper.GetDocumentPath());
        }

        public static bool SaveContentRes(int id, int type, string resourceName, byte[] bytes, string md5 = "")
        {
            // The per-item folder is created first because File.WriteAllBytes does not create
            // missing directories.
            string folder = GetDocumentPath(id, type);
            CreateDirectory(folder);

            string fn = GetDocumentPath(id, type, resourceName);
            // Unlike SaveFile, write exceptions are not caught here and reach the caller.
            File.WriteAllBytes(fn, bytes);
            if (!File.Exists(fn))
            {
                return false;
            }
            // An empty md5 skips the hash check, so success then means only that the file exists.
            if (!string.IsNullOrEmpty(md5))
            {
                if (GetMD5(fn) != md5)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool SaveFile(string filename, string text)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            return SaveFile(filename, bytes);
        }

        public static bool SaveFile(string filename, byte[] bytes)
        {
            // The hash is taken from the bytes in memory before writing and then compared with a
            // hash read back from disk, which confirms what actually landed in the file.
            string md5 = GetMD5(bytes);
            // filename is relative to the document root and no subfolder is created, so a name
            // with a folder part needs that folder to exist already.
            string filepath = GetDocumentPath(filename);

            try
            {
                File.WriteAllBytes(filepath, bytes);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("SaveFile Error: {0}", e.ToString()));
                return false;
            }
            if (!File.Exists(filepath))
            {
                return false;
            }
            if (GetMD5(filepath) != md5)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The size check runs before hashing, so a payload with the wrong length is rejected
        /// without computing its MD5. Null input also returns false.
        /// </summary>
        public static bool Verify(byte[] bytes, int size, string md5)
        {
            if (bytes == null)
            {
                return false;
            }
            if (bytes.Length != size)
            {
                return false;
            }
            if (md5 != GetMD5(bytes))
            {
                return false;
            }
            return true;
        }

        // MD5 API 
        public static string GetMD5(byte[] bytes)
        {
            MD5 md5 = MD5.Create();
            byte[] md5Bytes = md5.ComputeHash(bytes);
            return ToMD5String(md5Bytes);
        }

        public static string GetMD5(string path)
        {
            // A missing file yields an empty string, which never equals a 32-character hex digest,
            // so comparisons against it fail.
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            FileStream file = File.OpenRead(path);
            if (file == null)
            {
                return string.Empty;
            }
            MD5 md5 = MD5.Create();
            byte[] md5Bytes = md5.ComputeHash(file);
            file.Close();
            return ToMD5String(md5Bytes);
        }


        /// <summary>
        /// Writes each byte as two lowercase hex digits, so bytes 0x0A and 0xFF become "0aff".
        /// Expected digests must be lowercase to compare equal.
        /// </summary>
        public static string ToMD5String(byte[] md5)
        {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < md5.Length; i++)
            {
                s.Append(md5[i].ToString("x2"));
            }
            return s.ToString();
        }

        public static T DecodeContent<T>(string json)
        {
            T content = default(T);
            try
            {
                content = JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                // On a parse error, default(T) is returned, which is null for reference types.
                content = default(T);
                Debug.Log(string.Format("DecodeContent Error: {0}", e.ToString()));
            }
            return content;
        }

        public static string EncodeContentToJson(object content)
        {
            // An empty string marks a failed serialization.
            string s = string.Empty;
            try
            {
                s = JsonConvert.SerializeObject(content);
            }
            catch (Exception e)
            {
                s = string.Empty;
                Debug.Log(string.Format("EncodeContentToJson Error: {0}", e.ToString()));
            }
            return s;
        }

        public static T DecodeContent<T>(byte[] protobuf)
        {
            T content = default(T);
            try
            {
                // A null array makes the MemoryStream constructor throw. That exception is caught
                // here like any decode error.
                MemoryStream m = new MemoryStream(protobuf);
                content = ProtoBuf.Serializer.Deserialize<T>(m);
            }
            catch (Exception e)
            {
                content = default(T);
                Debug.Log(string.Format("DecodeContent Error: {0}", e.ToString()));
            }
            return content;
        }

        public static byte[] EncodeContentToBytes(object content)
        {
            // Unlike the decoders, serialization errors are not caught here.
            MemoryStream m = new MemoryStream();
            ProtoBuf.Serializer.Serialize(m, content);
            byte[] bytes = m.ToArray();
            return bytes;
        }

        public static string GetPlatform()
        {
            // Returns a fixed tag, which IsValidResource and ConvertPlatformResourceName use to
            // mark asset bundles.
            return "android";
        }

        public static string ConvertPlatformResourceName(string resourceName)
        {
            // Rewrites a bundle name so it carries the platform tag exactly once before the
            // extension. "hero.assetbundle" and "hero.android.assetbundle" both become
            // "hero.android.assetbundle". Any text after ".assetbundle" is dropped, and names
            // without that extension are returned unchanged.
            int extIndex = resourceName.IndexOf(".assetbundle");
            if (extIndex >= 0)
            {
                resourceName = resourceName.Substring(0, extIndex);
                string platform_str = string.Format(".{0}", GetPlatform());
                int platformIndex = resourceName.IndexOf(platform_str);
                if (platformIndex >= 0)
                {
                    resourceName = resourceName.Substring(0, platformIndex);
                }
                resourceName = string.Format("{0}{1}.assetbundle", resourceName, platform_str);
            }
            return resourceName;
        }

        public static string GetDisplayName(string name)
        {
            // Returns the part after the last "##", so "7##26##icon.png" gives "icon.png". A name
            // without the separator is returned whole.
            string[] tmpArray = Regex.Split(name, @"##");
            return tmpArray[tmpArray.Length - 1];
        }

        public static int GetLocaleID()
        {
            // Matching is exact and case-sensitive. Any locale string not in this table falls back
            // to ID 1.
            Dictionary<string, int> locale_maping = new Dictionary<string, int>
            { { "en-us", 1 },
              { "zh-tw", 2 },
              { "ja-jp", 3 }
            };

            int localeID = 1;

            string locale_string = SSLocalization.Instance.GetLocale();
            
            if (locale_maping.ContainsKey (locale_string))
            {
                localeID = locale_maping[locale_string];
            }

            return localeID;
        }
    }
}
