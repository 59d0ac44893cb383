/*
 * Converts entries of the old black list in UserLists.Current into ScannerIgnoreListItem objects.
 * Each entry's TreePath is split on '|' and read first as a data source followed by a group, then
 * as a directory path followed by those two. Both are resolved against the supplied collections by
 * key or name, and ScannerModelsNameProvider builds the cached display name. Once every entry has
 * been tried, the black list is cleared and saved, so entries that failed to parse are dropped.
 * The method returns false if any entry failed.
 */
namespace Alvario.Modules.MyComputer.Core.IgnoreList.Migrations
{
    using Alvario.Data.UserListsData;
    using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
    using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
    using Alvario.Modules.MyComputer.Core.ModelsUtilities;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class IgnoreListMigrator
    {
        /// <summary>
        /// Builds the cached display name from the name tokens of the resolved data source and
        /// group.
        /// </summary>
        private readonly ScannerModelsNameProvider scannerModelsNameProvider;

        public IgnoreListMigrator()
        {
            this.scannerModelsNameProvider = new ScannerModelsNameProvider();
        }

        /// <summary>
        /// Migrates old ignore list by old black list pattern. Old pattern is:
        /// {TrashDataSource name|TrashGroup name|TrashDataSource key|TrashGroup key}
        /// or
        /// {path of directory}|{TrashDataSource name|TreeGroup name|TrashDataSource key|TrashGroup key}
        /// </summary>
        /// 
        /// <param name="trashDataSources">A collection of all known trash data sources.</param>
        /// <param name="trashGroups">A collection of all known trash groups.</param>
        /// <param name="migrationResults">When this method returns, contains collection of ignore list items that have been parsed.</param>
        /// <returns>True if migration is successful; otherwise false.</returns>
        public bool MigrateOldIgnoreList(List<TrashDataSource> trashDataSources, List<TrashGroup> trashGroups, out List<ScannerIgnoreListItem> migrationResults)
        {
            migrationResults = new List<ScannerIgnoreListItem>();
            bool result = true;

            var currentIgnoreListValue = UserLists.Current.BlackList;
            // An empty black list counts as success, and nothing is cleared or saved.
            if (currentIgnoreListValue.Count == 0)
            {
                return true;
            }

            foreach (var itemPattern in currentIgnoreListValue)
            {
                // An entry with no path counts as a failure, but the remaining entries are still
                // processed.
                if (string.IsNullOrEmpty(itemPattern.TreePath))
                {
                    result = false;
                    continue;
                }

                // RemoveEmptyEntries keeps token positions stable when separators are doubled, so
                // "a||b" gives ["a", "b"].
                var tokens = itemPattern.TreePath.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                bool migrationResult;
                ScannerIgnoreListItem parsedScannerIgnoreListItem;

                // The group pattern is tried first. For "C:\Temp|Browser|Cache", "C:\Temp" is
                // looked up as a data source; unless a source has that key or name, this fails and
                // the folder pattern runs.
                if (this.MigrateByGroupDataSourcePattern(tokens, trashDataSources, trashGroups, out parsedScannerIgnoreListItem))
                {
                    // Old pattern: {TrashDataSource name|TrashGroup name|TrashDataSource key|TrashGroup key} 
                    migrationResult = true;
                }
                else if (this.MigrateByFolderPattern(tokens, trashDataSources, trashGroups, out parsedScannerIgnoreListItem))
                {
                    // Old pattern: {path of directory}|{TrashDataSource name|TreeGroup name|TrashDataSource key|TrashGroup key}
                    migrationResult = true;
                }
                else
                {
                    migrationResult = false;
                }

                if (migrationResult)
                {
                    migrationResults.Add(parsedScannerIgnoreListItem);
                }

                // Once any entry fails the overall result stays false, while successfully parsed
                // entries are still collected.
                result = result && migrationResult;
            }

            // The list is cleared whatever the result, so failed entries are not kept for a later
            // attempt.
            UserLists.Current.BlackList.Clear();
            UserLists.Save();
            return result;
        }

        private bool MigrateByGroupDataSourcePattern(IList<string> tokens, IList<TrashDataSource> trashDataSources, IList<TrashGroup> trashGroups, out ScannerIgnoreListItem scannerIgnoreListItem)
        {
            scannerIgnoreListItem = null;
            // Only the first two tokens are used; any trailing key tokens are ignored.
            if (tokens.Count < 2)
            {
                return false;
            }

            var possibleTrashDataSourceName = tokens[0];
            var possibleTrashGroupName = tokens[1];

            // The first source whose key or name matches, ordinal and ignoring case, is taken;
            // groups are resolved the same way below.
            var trashDataSource = trashDataSources.FirstOrDefault(item => string.Equals(item.TrashKey, possibleTrashDataSourceName, System.StringComparison.OrdinalIgnoreCase) || string.Equals(item.Name, possibleTrashDataSourceName, System.StringComparison.OrdinalIgnoreCase));
            if (trashDataSource == null)
            {
                return false;
            }

            var trashGroup = trashGroups.FirstOrDefault(item => string.Equals(item.TrashKey, possibleTrashGroupName, System.StringComparison.OrdinalIgnoreCase) || string.Equals(item.Name, possibleTrashGroupName, System.StringComparison.OrdinalIgnoreCase));
            if (trashGroup == null)
            {
                return false;
            }

            // The source's name tokens come before the group's and are joined into one name. The
            // description is the source's own name.
            var nameTokens = this.scannerModelsNameProvider.GetFullNameTokens(trashDataSource).ToList();
            nameTokens.AddRange(this.scannerModelsNameProvider.GetFullNameTokens(trashGroup));

            scannerIgnoreListItem = new ScannerIgnoreListItem
            {
                TrashDataSourceKey = trashDataSource.TrashKey,
                TrashGroupKey = trashGroup.TrashKey,
                CachedName = this.scannerModelsNameProvider.GetFullName(nameTokens),
                CachedDescription = trashDataSource.Name
            };

            return true;
        }

        private bool MigrateByFolderPattern(IList<string> tokens, IList<TrashDataSource> trashDataSources, IList<TrashGroup> trashGroups, out ScannerIgnoreListItem scannerIgnoreListItem)
        {
            scannerIgnoreListItem = null;
            // A folder entry needs the path plus at least a data source and a group.
            if (tokens.Count < 3)
            {
                return false;
            }

            var possiblePath = tokens[0];
            if (!this.ValidateIsValidDirectoryFormat(possiblePath))
            {
                return false;
            }

            // The remaining tokens go through the group pattern, and the path is attached only if
            // that succeeds.
            if (this.MigrateByGroupDataSourcePattern(tokens.Skip(1).ToList(), trashDataSources, trashGroups, out scannerIgnoreListItem))
            {
                scannerIgnoreListItem.DirectoryPath = possiblePath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks format only: the DirectoryInfo constructor does not check that the directory
        /// exists, so a missing "C:\Temp" passes. A bare word such as "Browser" passes too, as a
        /// relative path.
        /// </summary>
        private bool ValidateIsValidDirectoryFormat(string path)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(path);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
