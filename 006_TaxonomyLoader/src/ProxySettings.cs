/*
 * Holds the connection details for a proxy: server name, port, user name, domain and a password
 * kept as a SecureString. Two static helpers convert a plain string into a read-only SecureString
 * and read one back into a plain string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TaxonomyLoader
{
    [Serializable]
    public class ProxySettings
    {
        private string serverName;
        private int portNumber;
        private string username;
        private SecureString password;
        private string domain;

        public string server { get { return serverName; } set { serverName = value; } }

        public int port { get { return portNumber; } set { portNumber = value; } }

        public string Username { get { return username; } set { username = value; } }

        public SecureString Password { get { return password; } set { password = value; } }

        public string Domain { get { return domain; } set { domain = value; } }

        public static SecureString ConvertToSecureString(string password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            var securePassword = new SecureString();
            foreach (char c in password)
                securePassword.AppendChar(c);

            // Sealing the value makes any later AppendChar or other change throw, so the stored
            // password cannot be altered in place.
            securePassword.MakeReadOnly();
            return securePassword;
        }

        public static string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = Marshal.SecureStringToBSTR(value);
            try
            {
                return Marshal.PtrToStringBSTR(valuePtr);
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                // The unmanaged BSTR copy of the secret is freed whether or not reading it
                // succeeded; a failed read returns an empty string.
                Marshal.FreeBSTR(valuePtr);
            }
        }
    }
}
