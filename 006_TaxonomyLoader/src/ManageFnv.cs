/*
 * Caches deserialized objects on disk, keyed by a source file's name and content hash, so a later
 * load can return the stored object when the file is unchanged. GetFileFromFnvCache hashes the
 * file at actualPath and asks CheckFnvEntry for a stored byte file whose entry matches the name,
 * that hash and the running assembly's hash. AddFileToFnvCache serializes an object with
 * BinaryFormatter and records it through AddFnvEntry. Entries live in a static list shared by all
 * instances; it is loaded once from Entries.txt in the Fnv folder and saved only when
 * WriteFNVEntiresToFile is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TaxonomyLoader
{
    public class ManageFnv
    {
        private string _EntriesPath = string.Empty;
        private string _FnvGuidFolder = string.Empty;
        /// <summary>
        /// Hash of the executing assembly's own file, computed once per process; entries written
        /// under a different assembly file carry another value and never match in CheckFnvEntry.
        /// </summary>
        private static long _CurrentDLLFnvHashCode = FNVConstants.GetHash(System.IO.File.ReadAllBytes(System.Reflection.Assembly.GetExecutingAssembly().Location));
        /// <summary>
        /// A null downloadPath leaves both paths empty; otherwise the Fnv subfolder is created if
        /// it is absent.
        /// </summary>
        public ManageFnv(string downloadPath)
        {
            if (downloadPath != null)
            {
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(downloadPath, "Fnv")))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(downloadPath, "Fnv"));
                }
                _EntriesPath = System.IO.Path.Combine(downloadPath, "Fnv", "Entries.txt");
                _FnvGuidFolder = System.IO.Path.Combine(downloadPath, "Fnv");
            }
        }
        /// <summary>
        /// Shared by every instance and filled only on the first ReadFnvEntries call. Entries added
        /// later stay in memory until WriteFNVEntiresToFile saves them.
        /// </summary>
        private static List<FnvEntry> _FnvEntries = null;
        public List<FnvEntry> ReadFnvEntries()
        {
            // Later calls return the same list without rereading the file. A missing Entries.txt
            // yields an empty list, and each line of the file becomes one entry through
            // FnvEntry.ReadEntry.
            if (_FnvEntries == null)
            {
                _FnvEntries = new List<FnvEntry>();
                if (System.IO.File.Exists(_EntriesPath))
                {
                    string[] entries = System.IO.File.ReadAllLines(_EntriesPath);
                    foreach (string entry in entries)
                    {
                        _FnvEntries.Add(FnvEntry.ReadEntry(entry));
                    }
                }
            }
            return _FnvEntries;
        }
        public byte[] CheckFnvEntry(string path, long fnvHashCode)
        {
            List<FnvEntry> fnvEntry = this.ReadFnvEntries();
            // A hit needs all three keys to match: the requested path, the content hash and the
            // current assembly hash. The method returns null when no entry matches or when the
            // entry's byte file no longer exists.
            FnvEntry fnvEntryRequested = fnvEntry.Find(delegate (FnvEntry p) { return p.FilePath == path && p.FnvHashCode == fnvHashCode && p.DLLFnvHashCode == _CurrentDLLFnvHashCode; });
            if (fnvEntryRequested != null)
            {
                if (System.IO.File.Exists(System.IO.Path.Combine(_FnvGuidFolder, fnvEntryRequested.BinaryFileGuid)))
                {
                    byte[] resultantbyteArr = System.IO.File.ReadAllBytes(System.IO.Path.Combine(_FnvGuidFolder, fnvEntryRequested.BinaryFileGuid));
                    return resultantbyteArr;
                }
            }
            return null;
        }
        private static object lockObj = new object();
        public bool DeleteFnvEntry(string filePath)
        {
            // Returns false only when entries were never loaded; a path with no entry still
            // returns true.
            if (_FnvEntries == null) { return false; }
            lock (lockObj)
            {
                FnvEntry fnvEntry = _FnvEntries.Find(delegate (FnvEntry p) { return p.FilePath == filePath; });
                if (fnvEntry != null)
                {
                    if (System.IO.File.Exists(System.IO.Path.Combine(_FnvGuidFolder, fnvEntry.BinaryFileGuid)))
                    {
                        try
                        {
                            int trycount = 0;
                            while (trycount < 3)
                            {
                                System.IO.File.Delete(System.IO.Path.Combine(_FnvGuidFolder, fnvEntry.BinaryFileGuid));
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                    // The entry leaves the in-memory list whether or not its byte file existed or
                    // the delete threw.
                    _FnvEntries.Remove(fnvEntry);
                }
                return true;
            }
        }
        public bool AddFnvEntry(string filePath, long HashCode, byte[] NewFile)
        {
            if (NewFile == null || filePath == null) { return false; }
            lock (lockObj)
            {
                // Loads the list first, so the static list is non-null for DeleteFnvEntry and for
                // the Add below.
                this.ReadFnvEntries();
                // Drops any existing entry for this path, together with its byte file, before the
                // new entry is added.
                this.DeleteFnvEntry(filePath);
                FnvEntry fnvEntry = new FnvEntry();
                fnvEntry.FilePath = filePath;
                fnvEntry.FnvHashCode = HashCode;
                fnvEntry.BinaryFileGuid = Guid.NewGuid().ToString();
                fnvEntry.DLLFnvHashCode = _CurrentDLLFnvHashCode;
                // The bytes are stored in the Fnv folder under a fresh GUID name before the entry
                // is listed.
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(_FnvGuidFolder, fnvEntry.BinaryFileGuid), NewFile);
                _FnvEntries.Add(fnvEntry);
                return true;
            }
        }
        public bool WriteFNVEntiresToFile()
        {
            // Rewrites Entries.txt in full from the in-memory list, one FnvEntry.WriteEntry line
            // per entry. Returns false if the entries were never loaded.
            if (_EntriesPath == null || _FnvEntries == null) { return false; }
            if (!System.IO.File.Exists(_EntriesPath))
                System.IO.File.Create(_EntriesPath).Close();
            StringBuilder fnvEntriesString = new StringBuilder();
            foreach (FnvEntry fn1 in _FnvEntries)
            {
                fnvEntriesString.AppendLine(FnvEntry.WriteEntry(fn1));
            }
            using (StreamWriter sw = new StreamWriter(_EntriesPath, false))
            {
                sw.Write(fnvEntriesString.ToString());
                sw.Close();
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the object graph from BinaryFormatter bytes, the inverse of ObjectToByteArr;
        /// null in gives null out.
        /// </summary>
        public static object ByteArrToObject(byte[] byts)
        {
            if (byts == null) { return null; }
            object result = null;
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream(byts))
            {
                result = bf.Deserialize(ms);
                ms.Close();
                ms.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Uses BinaryFormatter, so Serialize throws unless the object's types are serializable;
        /// null in gives null out.
        /// </summary>
        public static byte[] ObjectToByteArr(object obj)
        {
            if (obj == null) { return null; }
            byte[] result = null;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bs = new BinaryFormatter();
                bs.Serialize(ms, obj);
                result = ms.ToArray();
                ms.Close();
                ms.Dispose();
            }
            return result;
        }

        /// <summary>
        /// fnvHashCode is set to the file's hash whenever caching is on and the file exists, even
        /// on a miss, so the caller can hand it to AddFileToFnvCache. fileName, not actualPath, is
        /// the cache key.
        /// </summary>
        public static object GetFileFromFnvCache(string actualPath, string fileName, ref long fnvHashCode)
        {
            if (TaxonomyLoading.ToUseFNV)
            {
                if (System.IO.File.Exists(actualPath))
                {
                    fnvHashCode = FNVConstants.GetHash(System.IO.File.ReadAllBytes(actualPath));
                    ManageFnv manageFnv = new ManageFnv(TaxonomyLoading._DownloadFolderPath);
                    byte[] binaryData = manageFnv.CheckFnvEntry(fileName, fnvHashCode);
                    if (binaryData != null)
                    {
                        return ManageFnv.ByteArrToObject(binaryData);
                    }
                }
            }
            return null;
        }

        public static void AddFileToFnvCache(string fileName, long fnvHashCode, object data)
        {
            if (TaxonomyLoading.ToUseFNV)
            {
                ManageFnv manageFnv = new ManageFnv(TaxonomyLoading._DownloadFolderPath);
                // On a fresh process this call runs before any entries are loaded, so it returns
                // false; the delete inside AddFnvEntry then removes the old entry.
                manageFnv.DeleteFnvEntry(fileName);
                manageFnv.AddFnvEntry(fileName, fnvHashCode, ManageFnv.ObjectToByteArr(data));
            }
        }
    }
}
