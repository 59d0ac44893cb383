/*
 * Turns a stored scanner ignore-list entry into a display model by deciding which kind of target
 * it names and looking that target up in the given categories and data sources. The entry point
 * seeds a model with the entry's cached name and description and marks it invalid. It then picks
 * one branch by which fields are filled: a directory path first, then a category alone, then a
 * category plus a data source, then a category plus a data source plus a path. Each branch fills
 * localized name and description parts from the matched objects and clears the invalid flag only
 * when its lookups succeed; otherwise the seeded model comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure.LocalizationUtilities;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ModelsUtilities;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
	public class ScannerIgnoreListItemModelIntializer
	{
		/// <summary>
		/// Created once per instance and shared by every branch to build the localized name parts.
		/// </summary>
		private readonly ScannerModelsNameLocalizationProvider scannerModelsNameLocalizationProvider;

		public ScannerIgnoreListItemModelIntializer()
		{
			this.scannerModelsNameLocalizationProvider = new ScannerModelsNameLocalizationProvider();
		}

		public ScannerIgnoreListItemModel InitializeScannerIgnoreListItemModel(ScannerIgnoreListItem scannerIgnoreListItem
		                                                                       , ICollection<TrashGroup> trashGroups
		                                                                       , IEnumerable<TrashDataSource> trashDataSources)
		{
			// Seeding with cached text means an entry whose category or source is not found still
			// shows its cached name and description while flagged invalid.
			var scannerIgnoreListItemModel = new ScannerIgnoreListItemModel
			                                 {
				                                 ScannerIgnoreListItem = scannerIgnoreListItem,
				                                 IsInvalid = true,
				                                 Name = scannerIgnoreListItem.CachedName,
				                                 Description = scannerIgnoreListItem.CachedDescription
			                                 };

			// A directory path wins over any keys set on the same entry.
			if (!string.IsNullOrEmpty(scannerIgnoreListItem.DirectoryPath))
			{
				return this.InitializeUserDefinedDirectory(scannerIgnoreListItemModel, scannerIgnoreListItem);
			}

			// Only a category key, with no source, path or parameter, means the whole category is
			// ignored.
			if (!string.IsNullOrEmpty(scannerIgnoreListItem.TrashGroupKey) && string.IsNullOrEmpty(scannerIgnoreListItem.TrashDataSourceKey) && string.IsNullOrEmpty(scannerIgnoreListItem.TrashPath) && string.IsNullOrEmpty(scannerIgnoreListItem.Parameter))
			{
				return this.InitializeTrashGroup(scannerIgnoreListItemModel, scannerIgnoreListItem, trashGroups);
			}

			// An entry with both keys and no path is a data source in a category; one with a path
			// goes on to the branch for paths.
			if (!string.IsNullOrEmpty(scannerIgnoreListItem.TrashGroupKey) && !string.IsNullOrEmpty(scannerIgnoreListItem.TrashDataSourceKey) && string.IsNullOrEmpty(scannerIgnoreListItem.TrashPath))
			{
				return this.InitializeTrashDataSourceInTrashGroup(scannerIgnoreListItemModel, scannerIgnoreListItem, trashGroups, trashDataSources);
			}

			if (!string.IsNullOrEmpty(scannerIgnoreListItem.TrashGroupKey) && !string.IsNullOrEmpty(scannerIgnoreListItem.TrashDataSourceKey) && (!string.IsNullOrEmpty(scannerIgnoreListItem.TrashPath) || !string.IsNullOrEmpty(scannerIgnoreListItem.ActionKey) || !string.IsNullOrEmpty(scannerIgnoreListItem.Parameter)))
			{
				return this.InitializeTrashPath(scannerIgnoreListItemModel, scannerIgnoreListItem, trashGroups, trashDataSources);
			}

			// Other combinations fall through as invalid; for example, a category key with a
			// parameter but no source key fails all three key tests above.
			return scannerIgnoreListItemModel;
		}

		public ScannerIgnoreListItemModel InitializeTrashGroup(ScannerIgnoreListItemModel resultScannerIgnoreListItemModel, ScannerIgnoreListItem scannerIgnoreListItem, IEnumerable<TrashGroup> trashGroups)
		{
			// Keys match without regard to case, and the first match wins.
			var matchingTrashGroup = trashGroups.FirstOrDefault(item => string.Equals(item.TrashKey, scannerIgnoreListItem.TrashGroupKey, StringComparison.OrdinalIgnoreCase));
			if (matchingTrashGroup != null)
			{
				resultScannerIgnoreListItemModel.NameItems = this.scannerModelsNameLocalizationProvider.GetFullName(matchingTrashGroup);
				resultScannerIgnoreListItemModel.DescriptionItems = new List<LocalizationPropertyItem> {new LocalizationPropertyItem(matchingTrashGroup.Description, matchingTrashGroup.DescriptionLocalizationKey)};
				resultScannerIgnoreListItemModel.IsInvalid = false;
			}

			return resultScannerIgnoreListItemModel;
		}

		public ScannerIgnoreListItemModel InitializeTrashDataSourceInTrashGroup(ScannerIgnoreListItemModel resultScannerIgnoreListItemModel, ScannerIgnoreListItem scannerIgnoreListItem, ICollection<TrashGroup> trashGroups, IEnumerable<TrashDataSource> trashDataSources)
		{
			var matchingTrashDataSource = trashDataSources.FirstOrDefault(item => string.Equals(item.TrashKey, scannerIgnoreListItem.TrashDataSourceKey, StringComparison.OrdinalIgnoreCase));
			var matchingTrashGroup = trashGroups.FirstOrDefault(item => string.Equals(item.TrashKey, scannerIgnoreListItem.TrashGroupKey, StringComparison.OrdinalIgnoreCase));
			if (matchingTrashDataSource == null || matchingTrashGroup == null)
			{
				return resultScannerIgnoreListItemModel;
			}

			// The source must list a trash path whose Key equals the category key by plain,
			// case-sensitive comparison; a source with no paths fails this test, since All over an
			// empty set is true.
			if (matchingTrashDataSource.TrashPaths.All(item => item.Key != matchingTrashGroup.TrashKey))
			{
				return resultScannerIgnoreListItemModel;
			}

			if (string.IsNullOrEmpty(scannerIgnoreListItem.Parameter))
			{
				// An empty third part names the whole source within the category.
				resultScannerIgnoreListItemModel.NameItems = this.scannerModelsNameLocalizationProvider.GetFullName(matchingTrashGroup, matchingTrashDataSource, "");
				resultScannerIgnoreListItemModel.DescriptionItems = new List<LocalizationPropertyItem> {new LocalizationPropertyItem(matchingTrashGroup.Description, matchingTrashGroup.DescriptionLocalizationKey)};
			}
			else if (!string.IsNullOrWhiteSpace(scannerIgnoreListItem.Name))
			{
				// With a parameter, the entry's own Name is the last part and the description
				// keeps its cached text; with a parameter and a blank Name, NameItems stays empty
				// yet the entry is still marked valid.
				resultScannerIgnoreListItemModel.NameItems = this.scannerModelsNameLocalizationProvider.GetFullName(matchingTrashGroup, matchingTrashDataSource, scannerIgnoreListItem.Name);
			}

			resultScannerIgnoreListItemModel.IsInvalid = false;

			return resultScannerIgnoreListItemModel;
		}

		/// <summary>
		/// Needs no lookups, so a directory entry is always valid and shows its path as both name
		/// and description.
		/// </summary>
		public ScannerIgnoreListItemModel InitializeUserDefinedDirectory(ScannerIgnoreListItemModel resultScannerIgnoreListItemModel, ScannerIgnoreListItem scannerIgnoreListItem)
		{
			resultScannerIgnoreListItemModel.Name = scannerIgnoreListItem.DirectoryPath;
			resultScannerIgnoreListItemModel.Description = scannerIgnoreListItem.DirectoryPath;
			resultScannerIgnoreListItemModel.IsInvalid = false;
			return resultScannerIgnoreListItemModel;
		}

		/// <summary>
		/// Unlike the source-in-category branch, no check here ties the source's trash paths to the
		/// category.
		/// </summary>
		public ScannerIgnoreListItemModel InitializeTrashPath(ScannerIgnoreListItemModel resultScannerIgnoreListItemModel, ScannerIgnoreListItem scannerIgnoreListItem, IEnumerable<TrashGroup> trashGroups, IEnumerable<TrashDataSource> trashDataSources)
		{
			var matchingTrashDataSource = trashDataSources.FirstOrDefault(item => string.Equals(item.TrashKey, scannerIgnoreListItem.TrashDataSourceKey, StringComparison.OrdinalIgnoreCase));
			var matchingTrashGroup = trashGroups.FirstOrDefault(item => string.Equals(item.TrashKey, scannerIgnoreListItem.TrashGroupKey, StringComparison.OrdinalIgnoreCase));
			if (matchingTrashDataSource == null || matchingTrashGroup == null)
			{
				return resultScannerIgnoreListItemModel;
			}

			if (string.IsNullOrEmpty(scannerIgnoreListItem.Parameter))
			{
				// The last non-empty backslash segment names the path; for example, Cache\Temp\
				// gives Temp.
				var matchingTrashPath = scannerIgnoreListItem.TrashPath.Split(new[] {'\\'}, StringSplitOptions.RemoveEmptyEntries)
							  .LastOrDefault();
				resultScannerIgnoreListItemModel.NameItems = this.scannerModelsNameLocalizationProvider.GetFullName(matchingTrashGroup, matchingTrashDataSource, matchingTrashPath);
				resultScannerIgnoreListItemModel.DescriptionItems = new List<LocalizationPropertyItem> {new LocalizationPropertyItem(matchingTrashGroup.Description, matchingTrashGroup.DescriptionLocalizationKey)};
			}
			else if (!string.IsNullOrWhiteSpace(scannerIgnoreListItem.Name))
			{
				// Same rule as for a source: the entry's Name replaces the path segment, and the
				// cached description stays.
				resultScannerIgnoreListItemModel.NameItems = this.scannerModelsNameLocalizationProvider.GetFullName(matchingTrashGroup, matchingTrashDataSource, scannerIgnoreListItem.Name);
			}

			resultScannerIgnoreListItemModel.IsInvalid = false;

			return resultScannerIgnoreListItemModel;
		}
	}
}
