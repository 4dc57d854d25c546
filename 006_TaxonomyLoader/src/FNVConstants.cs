/*
 * Hashes a byte array FNV-1a style in 64-bit arithmetic and reads a whole text file into a string;
 * the two helpers share no state.
 */
using System.IO;

namespace TaxonomyLoader
{
    public static class FNVConstants
    {
        public static readonly int OffsetBasis = unchecked((int)0x811C9DC5);
        public static readonly int Prime = 0x01000193;

        public static long GetHash(byte[] k)
        {
            long hashVal = FNVConstants.OffsetBasis;
            for (int i = 0; i < k.Length; i++)
            {
                // Each byte is XORed in before the multiply, and the product is kept as a long
                // rather than reduced to 32 bits.
                hashVal = hashVal ^ k[i];
                hashVal = hashVal * FNVConstants.Prime;
            }

            return hashVal;
        }

        public static string GetFileContent(string filePath)
        {
            string fileContent = string.Empty;
            // A missing file yields an empty string instead of an exception.
            if (System.IO.File.Exists(filePath))
            {
                using (System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(fileStream))
                    {
                        fileContent = sr.ReadToEnd();
                        fileStream.Close();
                    }
                }
            }
            return fileContent;
        }
    }
}
