/*
 * Stores ignore entries in the shared UserLists.Current.ScannerIgnoreList and saves the user lists
 * when an entry is added. Entries come in four shapes: a folder (DirectoryPath), a category (group
 * key), a data source under a category (group and data source keys) and a found item (keys plus
 * path, action, parameter and name). Each check method recognises its shape by which fields are
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Data.UserListsData;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ModelsUtilities;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    /// <summary>
    /// Keeps the scanner ignore list of the user lists: adds entries of each shape and answers
    /// whether a folder, category, data source or found item is ignored.
    /// </summary>
    public class ScannerIgnoreListController : IScannerIgnoreListController
    {
        /// <summary>
        /// Used only to build the CachedName values stored with category, data source and item
        /// entries.
        /// </summary>
        private readonly ScannerModelsNameProvider scannerModelsNameProvider = new ScannerModelsNameProvider();

        public void AddToIgnoreList(TrashGroup trashGroup)
        {
            this.AddToIgnoreList(new ScannerIgnoreListItem
            {
                TrashGroupKey = trashGroup.TrashKey,
                CachedName = this.scannerModelsNameProvider.GetFullName(trashGroup),
                CachedDescription = trashGroup.Description
            });
        }

        /// <summary>
        /// The path is stored as given and normalised only when checked, so C:\Temp\ and c:\temp
        /// become two entries even though they ignore the same folder.
        /// </summary>
        public void AddToIgnoreList(string path)
        {
            this.AddToIgnoreList(new ScannerIgnoreListItem
            {
                DirectoryPath = path,
                CachedName = path,
                CachedDescription = path
            });
        }

        public void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, string strongDescription)
        {
            this.AddToIgnoreList(new ScannerIgnoreListItem
            {
                TrashGroupKey = trashGroup.TrashKey,
                TrashDataSourceKey = trashDataSource.TrashKey,
                CachedName = this.scannerModelsNameProvider.GetFullName(trashGroup, trashDataSource),
                CachedDescription = strongDescription
            });
        }

        /// <summary>
        /// Parameter holds the item's AdditionalInfo; together with the path's DirectoryPath and
        /// ActionKey, it is what the path-and-parameter check matches later.
        /// </summary>
        public void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, TrashPathRemain trashPathRemain)
        {
            this.AddToIgnoreList(new ScannerIgnoreListItem
            {
                TrashGroupKey = trashGroup.TrashKey,
                TrashDataSourceKey = trashDataSource.TrashKey,
                TrashPath = trashPathRemain.TrashPath.DirectoryPath,
                ActionKey = trashPathRemain.TrashPath.ActionKey,
                Parameter = trashPathRemain.AdditionalInfo,
                Name = trashPathRemain.Name,
                CachedName = this.scannerModelsNameProvider.GetFullName(trashGroup, trashDataSource, trashPathRemain.Name),
                CachedDescription = trashPathRemain.Description
            });
        }

        /// <summary>
        /// True when the path is an ignored folder or lies under one, whatever the case.
        /// </summary>
        public bool GetIsItemIgnored(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // Example: C:\Temp\Cache is ignored when C:\Temp is an entry, but C:\Temp2 is not,
            // because a match needs the entry plus a separator as a prefix.
            var fullPath = GetFullPathWithoutSeparator(path);
            return UserLists.Current.ScannerIgnoreList.Where(item => !string.IsNullOrEmpty(item.DirectoryPath))
                            .Select(item => GetFullPathWithoutSeparator(item.DirectoryPath))
                            .Any(directory => string.Equals(fullPath, directory, StringComparison.OrdinalIgnoreCase)
                                              || fullPath.StartsWith(directory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
        }

        public bool GetIsItemIgnored(TrashPath trashPath, string parameter)
        {
            // Only entries with a parameter take part. Group and data source keys are not
            // compared, so an ignored item matches the same path and action under any category.
            // The strings compare case-sensitively.
            return UserLists.Current.ScannerIgnoreList.Any(item => !string.IsNullOrEmpty(item.Parameter)
                                                                   && item.TrashPath == trashPath.DirectoryPath
                                                                   && item.ActionKey == trashPath.ActionKey
                                                                   && item.Parameter == parameter);
        }

        public bool GetIsItemIgnored(TrashGroup trashGroup)
        {
            // Item and data source entries carry a data source key and folder entries a
            // DirectoryPath, so only category entries match.
            return UserLists.Current.ScannerIgnoreList.Any(item => string.IsNullOrEmpty(item.TrashDataSourceKey) && string.IsNullOrEmpty(item.DirectoryPath) && item.TrashGroupKey == trashGroup.TrashKey);
        }

        public bool GetIsItemIgnored(TrashGroup trashGroup, TrashDataSource trashDataSource)
        {
            // An entry counts only when it has no TrashPath, Parameter or DirectoryPath and both
            // keys are equal, which is how data source entries are stored.
            return UserLists.Current.ScannerIgnoreList.Any(item => string.IsNullOrEmpty(item.Parameter)
                                                                   && string.IsNullOrEmpty(item.TrashPath)
                                                                   && string.IsNullOrEmpty(item.DirectoryPath)
                                                                   && item.TrashGroupKey == trashGroup.TrashKey
                                                                   && item.TrashDataSourceKey == trashDataSource.TrashKey);
        }

        private static string GetFullPathWithoutSeparator(string path)
        {
            // GetFullPath resolves a relative path against the current directory, and trimming the
            // trailing separator makes C:\Temp\ and C:\Temp equal.
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Adds the entry unless an entry of the same shape and values is there, and saves the
        /// user lists.
        /// </summary>
        private void AddToIgnoreList(ScannerIgnoreListItem scannerIgnoreListItem)
        {
            var scannerIgnoreList = UserLists.Current.ScannerIgnoreList;
            // Duplicates are judged on the six key fields only; names and descriptions are not
            // compared, so adding the same item again keeps the old cached texts.
            if (!scannerIgnoreList.Any(item => item.TrashGroupKey == scannerIgnoreListItem.TrashGroupKey
                                              && item.TrashDataSourceKey == scannerIgnoreListItem.TrashDataSourceKey
                                              && item.TrashPath == scannerIgnoreListItem.TrashPath
                                              && item.ActionKey == scannerIgnoreListItem.ActionKey
                                              && item.Parameter == scannerIgnoreListItem.Parameter
                                              && item.DirectoryPath == scannerIgnoreListItem.DirectoryPath))
            {
                scannerIgnoreList.Add(scannerIgnoreListItem);
                // The file is written only when an entry was added; a duplicate changes nothing.
                UserLists.Save();
            }
        }
    }
}
