/*
 * Converts objects of a reference type T to and from XML with XmlSerializer, either through a file
 * (on disk or in an isolated storage store) or through an in-memory string. None of the four
 * methods lets an exception escape: each logs it through ApplicationLog.WriteLog, passes its text
 * to CommonData.CheckAndCopyDll, and then returns nothing, string.Empty or null. Saving serializes
 * by the object's runtime type, while loading always deserializes as typeof(T).
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public static class ActionXMLSerializer<T> where T : class
    {
        public static void Save(T objectToSerialize, string path, System.IO.IsolatedStorage.IsolatedStorageFile isolatedStorageFolder)
        {
            try
            {
                // With no isolated store the path is an ordinary file path, so its directory is
                // created first; FileMode.Create then replaces any existing file instead of
                // appending to it.
                string dirName = Path.GetDirectoryName(path);
                if (isolatedStorageFolder == null && !Directory.Exists(dirName)) Directory.CreateDirectory(dirName);
                using (Stream fs = isolatedStorageFolder == null ? (Stream)new FileStream(path, FileMode.Create) : new IsolatedStorageFileStream(path, FileMode.Create, isolatedStorageFolder))
                {
                        // Because GetType() is called on the object, a null object goes straight
                        // to the catch block and nothing is written.
                        XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                        serializer.Serialize(fs, objectToSerialize);
                }
            }
            catch(Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                CommonData.CheckAndCopyDll(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the XML text, or string.Empty when the object is null or serialization fails, so
        /// the two cases look the same to a caller.
        /// </summary>
        public static string Save(T objectToSerialize)
        {
            try
            {
                if (null != objectToSerialize)
                {
                    XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                    using (var sw = new StringWriter())
                    {
                        serializer.Serialize(sw, objectToSerialize);
                        if (sw != null) return sw.ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                CommonData.CheckAndCopyDll(ex.ToString());
            }
            return string.Empty;
        }

        public static T Load(string path, System.IO.IsolatedStorage.IsolatedStorageFile isolatedStorageFolder)
        {
            T temp = default(T);

            TextReader reader = null;
            try
            {
                // A missing file is not treated as an error: temp stays default(T), which is null
                // because T is a class.
                if (File.Exists(path))
                {

                        if (isolatedStorageFolder == null)
                        {
                            reader = new StreamReader(path);
                        }
                        else
                        {
                            reader = new StreamReader(new IsolatedStorageFileStream(path, FileMode.OpenOrCreate, isolatedStorageFolder));
                        }
                        XmlSerializer deSerializer = new XmlSerializer(typeof(T));
                        // The as cast gives null instead of throwing if the result is not a T.
                        temp = deSerializer.Deserialize(reader) as T;
                }
            }
            catch(Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                CommonData.CheckAndCopyDll(ex.ToString());
            }
            finally
            {
                // The reader is closed in finally instead of a using block so that it is released
                // on every path, including a failed Deserialize.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }
            return temp;
        }

        public static T Load(string xmlStr)
        {
            T temp = default(T);

            try
            {
                // Null or empty input skips parsing and returns null.
                if (!string.IsNullOrEmpty(xmlStr))
                {
                    using (StringReader reader = new StringReader(xmlStr))
                    {
                        XmlSerializer deSerializer = new XmlSerializer(typeof(T));
                        temp = deSerializer.Deserialize(reader) as T;
                    }
                }
            }
            catch(Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                CommonData.CheckAndCopyDll(ex.ToString());
            }
            return temp;
        }

    }
}
