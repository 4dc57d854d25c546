/*
 * Holds one pipe-separated record of a file path, its hash, a GUID string and an optional second
 * hash, and converts between that text form and an object.
 */
using System;

namespace TaxonomyLoader
{
    public class FnvEntry
    {
        private string _FilePath;
        private long _FnvHashCode;
        private long _DLLFnvHashCode;
        private string _BinaryFileGuid;

        public string FilePath { get { return _FilePath; } set { _FilePath = value; } }
        public long FnvHashCode { get { return _FnvHashCode; } set { _FnvHashCode = value; } }
        public long DLLFnvHashCode { get { return _DLLFnvHashCode; } set { _DLLFnvHashCode = value; } }
        public string BinaryFileGuid { get { return _BinaryFileGuid; } set { _BinaryFileGuid = value; } }
        public static FnvEntry ReadEntry(string entry)
        {
            FnvEntry fnvEntry = new FnvEntry();
            // Indexing throws unless the line has at least three fields, and a path containing '|'
            // shifts every later field.
            string[] splitWords = entry.Split('|');
            fnvEntry.FilePath = splitWords[0];
            fnvEntry.FnvHashCode = Convert.ToInt64(splitWords[1], System.Globalization.CultureInfo.InvariantCulture);
            fnvEntry.BinaryFileGuid = splitWords[2];
            // Lines with only three fields leave DLLFnvHashCode at 0.
            if (splitWords.Length > 3)
            {
                fnvEntry.DLLFnvHashCode = Convert.ToInt64(splitWords[3], System.Globalization.CultureInfo.InvariantCulture);
            }
            return fnvEntry;
        }
        public static string WriteEntry(FnvEntry fn1)
        {
            // Always writes four fields, so an unset DLL hash round-trips as 0, e.g.
            // "a.txt|123|g|0".
            return fn1.FilePath + "|" + fn1.FnvHashCode + "|" + fn1.BinaryFileGuid + "|" + fn1.DLLFnvHashCode;
        }
    }
}
