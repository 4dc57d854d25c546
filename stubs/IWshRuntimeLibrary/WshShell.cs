// Stand-in for Windows Script Host's WshShell COM object (IWshRuntimeLibrary interop): the special folders by
// their WSH names and shortcuts, which are written as plain files (see IWshShortcut.cs).
using System;
using System.Collections.Generic;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The shell object: SpecialFolders and CreateShortcut.
    /// </summary>
    public class WshShell
    {
        private readonly IWshCollection m_specialFolders = new IWshCollection();

        public IWshCollection SpecialFolders
        {
            get { return m_specialFolders; }
        }

        /// <summary>
        /// Returns the shortcut at the path (ending .lnk or .url), read back if the file exists; WSH's CreateShortcut.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            string extension = System.IO.Path.GetExtension(PathLink ?? string.Empty).ToLowerInvariant();
            if (extension != ".lnk" && extension != ".url")
            {
                throw new ArgumentException("The shortcut pathname must end with .lnk or .url.", "PathLink");
            }
            return new WshShortcut(PathLink);
        }
    }

    /// <summary>
    /// The creatable class of the shell object, as the interop assembly names it.
    /// </summary>
    public class WshShellClass : WshShell
    {
    }

    /// <summary>
    /// WshShell.SpecialFolders: a folder path by its WSH name, empty for a name WSH does not know.
    /// </summary>
    public class IWshCollection
    {
        private static readonly Dictionary<string, Environment.SpecialFolder> s_folders =
            new Dictionary<string, Environment.SpecialFolder>(StringComparer.OrdinalIgnoreCase)
            {
                { "AllUsersDesktop", Environment.SpecialFolder.CommonDesktopDirectory },
                { "AllUsersStartMenu", Environment.SpecialFolder.CommonStartMenu },
                { "AllUsersPrograms", Environment.SpecialFolder.CommonPrograms },
                { "AllUsersStartup", Environment.SpecialFolder.CommonStartup },
                { "Desktop", Environment.SpecialFolder.DesktopDirectory },
                { "StartMenu", Environment.SpecialFolder.StartMenu },
                { "Programs", Environment.SpecialFolder.Programs },
                { "Startup", Environment.SpecialFolder.Startup },
                { "AppData", Environment.SpecialFolder.ApplicationData },
                { "MyDocuments", Environment.SpecialFolder.Personal },
            };

        public object Item(ref object Index)
        {
            Environment.SpecialFolder folder;
            if (Index != null && s_folders.TryGetValue(Index.ToString(), out folder))
            {
                return Environment.GetFolderPath(folder);
            }
            return string.Empty;
        }
    }
}
