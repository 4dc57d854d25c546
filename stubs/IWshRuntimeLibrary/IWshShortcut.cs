// Stand-in for Windows Script Host's shortcut object (IWshRuntimeLibrary.IWshShortcut). A shortcut is saved as a
// small text file at its path ("[Shortcut]" then Key=Value lines) instead of the binary shell-link format,
// and read back when the same path is opened again.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        private const string SECTION = "[Shortcut]";
        private readonly string m_fullName;

        public WshShortcut(string pathLink)
        {
            m_fullName = Path.GetFullPath(pathLink);
            TargetPath = string.Empty;
            Arguments = string.Empty;
            IconLocation = ",0";

            if (File.Exists(m_fullName))
            {
                foreach (string line in File.ReadAllLines(m_fullName))
                {
                    int separator = line.IndexOf('=');
                    if (separator <= 0)
                    {
                        continue;
                    }
                    string value = line.Substring(separator + 1);
                    switch (line.Substring(0, separator))
                    {
                        case "TargetPath": TargetPath = value; break;
                        case "Arguments": Arguments = value; break;
                        case "IconLocation": IconLocation = value; break;
                    }
                }
            }
        }

        public string FullName
        {
            get { return m_fullName; }
        }

        public string TargetPath { get; set; }

        public string Arguments { get; set; }

        public string IconLocation { get; set; }

        /// <summary>
        /// Writes the shortcut to its path; the folder must exist, as with WSH.
        /// </summary>
        public void Save()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(SECTION);
            text.AppendLine("TargetPath=" + TargetPath);
            text.AppendLine("Arguments=" + Arguments);
            text.AppendLine("IconLocation=" + IconLocation);
            File.WriteAllText(m_fullName, text.ToString());
        }
    }
}
