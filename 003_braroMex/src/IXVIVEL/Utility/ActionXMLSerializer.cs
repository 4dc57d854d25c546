/*
 * Writes objects of type T to XML files and reads them back with XmlSerializer. It uses a plain
 * file path when no isolated storage store is given, and that store otherwise. Save lets errors
 * reach the caller, while Load and the two reader and writer factories return null on failure.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace braroMex.IXVIVEL.Utility
{
    public static class ActionXMLSerializer<T> where T : class
    {
        public static void Save(T objectToSerialize, string path, IsolatedStorageFile isolatedStorageFolder)
        {
            try
            {
                // FileMode.Create truncates an existing file, so each save replaces the previous
                // content.
                using (Stream stream = isolatedStorageFolder == null ? (Stream)new FileStream(path, FileMode.Create) : new IsolatedStorageFileStream(path, FileMode.Create, isolatedStorageFolder))
                {
                    // The serializer is built from the runtime type rather than T, so a subclass
                    // instance is written with its own root element; a null object throws here and
                    // the exception propagates.
                    XmlSerializer xSer = new XmlSerializer(objectToSerialize.GetType());
                    xSer.Serialize(stream, objectToSerialize);
                }
            }
            catch (Exception )
            {
                throw;
            }
        }

        public static TextWriter CreateTextWriter(string path, IsolatedStorageFile isolatedStorageFolder)
        {
            TextWriter textWri = null;

            try
            {
                if (isolatedStorageFolder == null)
                    textWri = new StreamWriter(path);
                else
                    textWri = new StreamWriter(new IsolatedStorageFileStream(path, FileMode.OpenOrCreate, isolatedStorageFolder));
            }
            catch (Exception )
            {
            }
            // The result is null when the writer could not be opened; the caller owns and disposes
            // the returned writer.
            return textWri;
        }

        public static T Load(string path, IsolatedStorageFile isolatedStorageFolder)
        {
            T objToLoad = null;

            try
            {
                using (TextReader textRead = CreateTextReader(path, isolatedStorageFolder))
                {

                    XmlSerializer deSerializer = new XmlSerializer(typeof(T));
                    // A null reader, malformed XML or a root of another type all end in null,
                    // because the exception is caught and the as-cast yields null.
                    objToLoad = deSerializer.Deserialize(textRead) as T;

                }
            }
            catch (Exception )
            {
            }

            return objToLoad;

        }
        public static TextReader CreateTextReader(string path, IsolatedStorageFile isolatedStorageFolder)
        {
            TextReader textReader = null;

            try
            {
                if (isolatedStorageFolder == null)
                    textReader = new StreamReader(path);
                else
                    textReader = new StreamReader(new IsolatedStorageFileStream(path, FileMode.OpenOrCreate, isolatedStorageFolder));
            }
            catch (Exception )
            {
            }
            return textReader;
        }

    }
}
