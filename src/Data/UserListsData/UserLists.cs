/*
 * Keeps the user's black list, scanner ignore list and language ignore list as one process-wide
 * instance backed by an XML file under the application data folder. Current loads that file on
 * first access, and Save writes Current back. Setting FilePath drops the cached instance, so the
 * next access reads the new file. The FilePath setter, Current and Save share one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Alvario.Data.UserListsData.ScannerIgnoreListData;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// The user's lists, kept in one XML file that is read on first use.
    /// </summary>
    public class UserLists
    {
        private static readonly object SyncRoot = new object();
        private static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Alvario", "UserLists.xml");
        private static UserLists current;

        /// <summary>
        /// Setting another file drops the lists read from the last one.
        /// </summary>
        public static string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                lock (SyncRoot)
                {
                    filePath = value;
                    current = null;
                }
            }
        }

        /// <summary>
        /// Empty lists when the file does not exist yet.
        /// </summary>
        public static UserLists Current
        {
            get
            {
                lock (SyncRoot)
                {
                    if (current == null)
                    {
                        // A missing file gives empty lists without creating the file. If
                        // deserialization throws, current stays null and the next access tries
                        // again.
                        current = File.Exists(filePath) ? Load() : new UserLists();
                    }

                    return current;
                }
            }
        }

        public List<BlackListItem> BlackList { get; set; } = new List<BlackListItem>();

        public List<ScannerIgnoreListItem> ScannerIgnoreList { get; set; } = new List<ScannerIgnoreListItem>();

        public LanguageIgnoreList LanguageScannerIgnoreList { get; set; } = new LanguageIgnoreList();

        public static void Save()
        {
            lock (SyncRoot)
            {
                // The folder is created first because File.Create fails when the directory does
                // not exist.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                using (var stream = File.Create(filePath))
                {
                    // The monitor lock is reentrant, so reading Current while Save holds SyncRoot
                    // does not deadlock.
                    new XmlSerializer(typeof(UserLists)).Serialize(stream, Current);
                }
            }
        }

        private static UserLists Load()
        {
            using (var stream = File.OpenRead(filePath))
            {
                return (UserLists)new XmlSerializer(typeof(UserLists)).Deserialize(stream);
            }
        }
    }
}
