/*
 * Resolves path templates whose segments may be wrapped in percent markers into one or more real
 * folder paths. GetFullPath splits the template and hands the first marker segment to
 * GetSpecificFolderPath. That method picks a case by an FNV-1a hash of the lowercased segment and
 * asks SafeGetEnvironmentFolderPath or a drive scan for folders; GetFullPath then rebuilds one
 * path per folder found. SafeGetEnvironmentFolderPath reads special folders through the
 * overridable GetFolderPath and, when that fails or is blank, builds a fixed layout under the
 * system drive root. In paths under the user's profile, the user-name segment can be put back as a
 * %username% marker.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.MyComputer.Core.PathParser
{
    public class EnvironmentVariablesParser : IEnvironmentVariablesParser
    {
        /// <summary>
        /// A segment counts as a variable only if it both starts and ends with this marker, so a
        /// lone "%" also qualifies.
        /// </summary>
        private const string VariableMarker = "%";

        public EnvironmentVariablesParser()
        {
        }

        /// <summary>
        /// Recomputed on each read, so every fallback path in the switch below queries the system
        /// again; it yields a root that keeps its separator, such as C:\, which Path.Combine joins
        /// without adding another.
        /// </summary>
        public string GetRootSystemDisc
        {
            get
            {
                // The system folder's root is taken as the system disc, so every fallback below is
                // built on the drive Windows runs from; when the system cannot report it, the drive
                // this program runs from stands in for it.
                var systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                return Directory.GetDirectoryRoot(string.IsNullOrWhiteSpace(systemFolder) ? AppDomain.CurrentDomain.BaseDirectory : systemFolder);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply its own folder paths; SafeGetEnvironmentFolderPath
        /// reads the requested folder through this method, so an override also decides when the
        /// fallback table is used.
        /// </summary>
        public virtual string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Returns one path per folder that the first marker segment resolves to. It returns the
        /// template unchanged when there is no marker segment, and an empty list when that segment
        /// resolves to nothing. Example: for "%a%\Tools" whose marker resolves to D:\Apps\, the
        /// rebuild gives D:\Apps plus \ then Tools plus \, and trimming leaves D:\Apps\Tools.
        /// </summary>
        public List<string> GetFullPath(string specificPath, string userName, bool isReplaceUserName = false)
        {
            List<string> paths = new List<string>();

            // Empty entries are dropped, so doubled or trailing separators vanish and the rebuilt
            // path never keeps them, but for the one of a bare drive root such as "C:\".
            string[] strArray = specificPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

            List<string> strListSpecficFolderPath = new List<string>();

            foreach (string str in strArray)
            {
                if (str.StartsWith(VariableMarker))
                {
                    if (str.EndsWith(VariableMarker))
                    {
                        // Only the first marker segment is looked up, lowercased so the lookup
                        // ignores case; a hit stops the scan, and a miss ends the method with the
                        // empty list rather than falling back to the template.
                        strListSpecficFolderPath = GetSpecificFolderPath(str.ToLowerInvariant(), userName, isReplaceUserName);
                        if (strListSpecficFolderPath.Count != 0)
                        {
                            break;
                        }
                        return paths;
                    }
                }
            }

            // The list is empty here only when no segment was wrapped in markers, so the input is
            // handed back as given, separators and all.
            if (strListSpecficFolderPath.Count == 0)
            {
                return new List<string> { specificPath };
            }

            // Each resolved folder produces its own full path, in the order GetSpecificFolderPath
            // listed them; two program-files folders on a 64-bit process give two results.
            foreach (string folder in strListSpecficFolderPath)
            {
                string buildPath = string.Empty;

                foreach (string pathToken in strArray)
                {
                    if (pathToken.StartsWith(VariableMarker))
                    {
                        if (pathToken.EndsWith(VariableMarker))
                        {
                            // The folder's own trailing separators are stripped first so that
                            // joining never doubles them; a folder of C:\ becomes C: and then C:\
                            // again.
                            buildPath = buildPath + RemoveLastDirectorySeparator(folder) + Path.DirectorySeparatorChar;
                            continue;
                        }
                    }
                    buildPath = buildPath + pathToken + Path.DirectorySeparatorChar;
                }

                // Every segment appended a separator, so the trailing one is trimmed here, except
                // that a result that is only a drive root such as C:\ keeps it.
                buildPath = RemoveAllLastDirectorySeparator(buildPath);
                paths.Add(buildPath);
            }
            return paths;

        }

        /// <summary>
        /// Feeds one marker case in GetSpecificFolderPath; the empty string returned here is still
        /// added there as a result rather than treated as no match.
        /// </summary>
        public virtual string GetTestFolderPath()
        {
            return string.Empty;
        }

        /// <summary>
        /// Uses the account name of the current process for the user-name segment of fallback
        /// paths.
        /// </summary>
        public string SafeGetEnvironmentFolderPath(Environment.SpecialFolder folder)
        {
            return SafeGetEnvironmentFolderPath(folder, Environment.UserName);
        }

        /// <summary>
        /// Returns the real folder when the lookup gives a non-blank value, and otherwise a path
        /// built from the system drive root, with userName as a folder under UserData for per-user
        /// folders. Folders that have no case here come back as the null or blank value the lookup
        /// produced.
        /// </summary>
        public string SafeGetEnvironmentFolderPath(Environment.SpecialFolder folder, string userName)
        {
            string path = null;
            // Any exception from the lookup is swallowed and treated like a blank answer, so the
            // caller gets the fallback instead of an error.
            try
            {
                path = GetFolderPath(folder);
            }
            catch
            {
            }

            // Whitespace-only values trim to empty and count as missing too.
            if (path == null || path.Trim() == string.Empty)
            {
                switch (folder)
                {
                    case Environment.SpecialFolder.ApplicationData:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, "Roaming");
                            break;
                        }
                    case Environment.SpecialFolder.CommonApplicationData:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Documents and Settings\All Users\Application Data");
                            break;
                        }
                    case Environment.SpecialFolder.CommonProgramFiles:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Program Files\Common");
                            break;
                        }
                    case Environment.SpecialFolder.Cookies:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Cookies");
                            break;
                        }
                    // Both desktop kinds share one fallback folder.
                    case Environment.SpecialFolder.Desktop:
                    case Environment.SpecialFolder.DesktopDirectory:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Desktop");
                            break;
                        }
                    case Environment.SpecialFolder.Favorites:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Favorites");
                            break;
                        }
                    case Environment.SpecialFolder.History:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\History");
                            break;
                        }
                    case Environment.SpecialFolder.InternetCache:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Internet Files");
                            break;
                        }
                    case Environment.SpecialFolder.LocalApplicationData:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Local");
                            break;
                        }
                    case Environment.SpecialFolder.Personal:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Documents");
                            break;
                        }
                    case Environment.SpecialFolder.MyMusic:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Music");
                            break;
                        }
                    case Environment.SpecialFolder.MyPictures:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Pictures");
                            break;
                        }
                    case Environment.SpecialFolder.ProgramFiles:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Program Files");
                            break;
                        }
                    case Environment.SpecialFolder.ProgramFilesX86:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Program Files (x86)");
                            break;
                        }
                    case Environment.SpecialFolder.Programs:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Start Menu\Programs");
                            break;
                        }
                    case Environment.SpecialFolder.Recent:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Recent");
                            break;
                        }
                    case Environment.SpecialFolder.SendTo:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\SendTo");
                            break;
                        }
                    case Environment.SpecialFolder.StartMenu:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Start Menu");
                            break;
                        }
                    case Environment.SpecialFolder.Startup:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Start Menu\Programs\Startup");
                            break;
                        }
                    case Environment.SpecialFolder.System:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Windows\System32");
                            break;
                        }
                    case Environment.SpecialFolder.SystemX86:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Windows\SysWOW64");
                            break;
                        }
                    case Environment.SpecialFolder.Templates:
                        {
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName, @"Roaming\Microsoft\Windows\Templates");
                            break;
                        }
                    case Environment.SpecialFolder.Windows:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"Windows");
                            break;
                        }
                    case Environment.SpecialFolder.CommonDocuments:
                        {
                            path = Path.Combine(GetRootSystemDisc, @"UserData\Public\Documents");
                            break;
                        }
                    case Environment.SpecialFolder.UserProfile:
                        {
                            // The profile fallback is the per-user folder itself, which is the
                            // parent of every per-user fallback above.
                            path = Path.Combine(GetRootSystemDisc, "UserData", userName);
                            break;
                        }
                }
            }
            return path;
        }

        /// <summary>
        /// Maps a lowercased marker segment, markers included, to zero or more folders; a segment
        /// that matches no case yields an empty list, which GetFullPath treats as an unknown
        /// variable. Cases that add a user-scoped folder pass it through ReplaceUserNameToVariable
        /// when isReplaceUserName is set; the program-files, system-root, Windows, common-data and
        /// drive-scan cases never do.
        /// </summary>
        private List<string> GetSpecificFolderPath(string strSpPath, string userName, bool isReplaceUserName)
        {
            List<string> paths = new List<string>();

            // Cases are keyed by the 32-bit hash of the segment text rather than by the text
            // itself.
            uint pathHash = ComputeStringHash(strSpPath);

            switch (pathHash)
            {
                case 2912292442:
                    {
                        // A 64-bit process gets two folders, the x86 one first, so GetFullPath
                        // returns two paths; a 32-bit process gets only Program Files under the
                        // system drive root, built without asking the system.
                        if (Environment.Is64BitProcess)
                        {
                            paths.Add(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ProgramFilesX86));
                            paths.Add(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ProgramFiles));
                        }
                        else
                        {
                            paths.Add(Path.Combine(GetRootSystemDisc, @"Program Files"));
                        }
                        break;
                    }
                case 34719074:
                    {
                        // Yields the drive root of the system folder; the trimming keeps the
                        // separator of a bare root, so C:\ stays C:\.
                        paths.Add(RemoveAllLastDirectorySeparator(Directory.GetDirectoryRoot(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.System))));
                        break;
                    }
                case 1657613056:
                    {
                        paths.Add(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Windows));
                        break;
                    }
                case 2482880745:
                    {
                        // Adds the parent of the local application data folder; a blank value or a
                        // folder with no parent adds nothing, so the marker counts as unresolved.
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.LocalApplicationData);

                        if (string.IsNullOrWhiteSpace(path))
                        {
                            break;
                        }

                        var dir = new DirectoryInfo(path);

                        if (dir.Parent == null)
                        {
                            break;
                        }

                        var parentFullName = dir.Parent.FullName;
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(parentFullName, userName) : parentFullName);
                        break;
                    }
                case 1687747112:
                    {
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);
                        break;
                    }
                case 3806678772:
                    {
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.ApplicationData);
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);
                        break;
                    }
                case 777443535:
                    {

                        // The folder comes from the overridable GetTestFolderPath.
                        var path = GetTestFolderPath();
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);

                        break;
                    }
                case 1281250607:
                    {
                        paths.Add(SafeGetEnvironmentFolderPath(Environment.SpecialFolder.CommonApplicationData));
                        break;
                    }
                case 2276753387:
                    {
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.UserProfile);
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);
                        break;
                    }
                case 1926102524:
                    {
                        // Adds the folder above the common documents folder, with the same blank
                        // and no-parent guards as the parent case above, and with no user-name
                        // replacement.
                        var commonDocuments = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.CommonDocuments);

                        if (string.IsNullOrWhiteSpace(commonDocuments))
                        {
                            break;
                        }

                        var dir = new DirectoryInfo(commonDocuments);

                        if (dir.Parent == null)
                        {
                            break;
                        }

                        paths.Add(dir.Parent.FullName);
                        break;
                    }
                case 2642366748:
                    {
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Desktop);
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);
                        break;
                    }
                case 4062654958:
                    {
                        var path = SafeGetEnvironmentFolderPath(Environment.SpecialFolder.Personal);
                        paths.Add(isReplaceUserName ? ReplaceUserNameToVariable(path, userName) : path);
                        break;
                    }
                case 3886451617:
                    {
                        // Adds one entry per folder the drive scan finds, or none.
                        paths.AddRange(GetVolumeFound());
                        break;
                    }
            }

            return paths;
        }

        /// <summary>
        /// Computes the 32-bit FNV-1a hash: start from the offset basis, then for each character
        /// XOR it in and multiply by the prime. A null or empty string returns the basis 2166136261
        /// unchanged. Characters are hashed as UTF-16 code units, not bytes.
        /// </summary>
        private static uint ComputeStringHash(string text)
        {
            uint hash = 2166136261;
            if (text != null)
            {
                // unchecked lets the multiplication wrap modulo 2^32 instead of throwing in a
                // checked build.
                unchecked
                {
                    foreach (char ch in text)
                    {
                        hash = (ch ^ hash) * 16777619;
                    }
                }
            }
            return hash;
        }

        /// <summary>
        /// Strips trailing backslashes but stops at a three-character drive root: C:\Data\\ becomes
        /// C:\Data, while C:\ is left alone.
        /// </summary>
        private string RemoveAllLastDirectorySeparator(string path)
        {
            while (path.EndsWith("\\") && (path.Length != 3 || path[1] != ':' || path[2] != '\\'))
            {
                path = path.Remove(path.Length - 1);
            }
            return path;
        }

        /// <summary>
        /// Strips every trailing backslash, roots included, so C:\ becomes C:.
        /// </summary>
        private string RemoveLastDirectorySeparator(string path)
        {
            while (path.EndsWith("\\"))
            {
                path = path.Remove(path.Length - 1);
            }
            return path;
        }

        /// <summary>
        /// Rebuilds the path segment by segment and puts %username% in place of each segment equal
        /// to userName, ignoring case. Example: C:\UserData\User1\Local with userName user1 becomes
        /// C:\UserData\%username%\Local. Every matching segment is replaced, not just the first.
        /// </summary>
        private string ReplaceUserNameToVariable(string path, string userName)
        {
            // Empty segments are kept, so doubled separators inside the path survive; only
            // trailing ones are removed at the end.
            var directoryParts = path.Split(new[] { Path.DirectorySeparatorChar });

            var prefix = string.Empty;

            foreach (var directoryName in directoryParts)
            {
                if (directoryName.Equals(userName, StringComparison.OrdinalIgnoreCase))
                {
                    prefix += $"%username%{Path.DirectorySeparatorChar}";
                }
                else
                {
                    prefix += directoryName + Path.DirectorySeparatorChar;
                }
            }

            return RemoveLastDirectorySeparator(prefix);
        }

        /// <summary>
        /// Collects, from each fixed drive, the top-level folders whose names are exactly nine
        /// characters long. The single catch wraps the whole scan, so an error on one drive ends
        /// the scan and returns only what was found before it.
        /// </summary>
        private IEnumerable<string> GetVolumeFound()
        {
            List<string> strVolume = new List<string>();
            try
            {
                foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
                {
                    if (driveInfo.DriveType == DriveType.Fixed)
                    {
                        // Only the top level of each drive is listed.
                        foreach (string folder in Directory.GetDirectories(driveInfo.Name + Path.DirectorySeparatorChar, "*", SearchOption.TopDirectoryOnly))
                        {
                            if (Path.GetFileName(folder).Length == 9)
                            {
                                strVolume.Add(folder);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return strVolume;
        }
    }
}
