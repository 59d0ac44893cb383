/*
 * Turns the loaded categories and data sources into the tree that the scanner core walks. The
 * roots are the categories with no parent, and each category finds its children by searching the
 * full list for groups that point to it. A data source is attached under every category for which
 * it holds a non-empty path list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.DataProvider
{
    /// <summary>
    /// Builds the scanner model tree: each root category with its child categories, and under each
    /// category the data sources that have paths keyed by it, with those paths.
    /// </summary>
    public class TrashItemsToScannerModelsMapper
    {
        public Task<IEnumerable<TrashGroupScannerModel>> MapTrashItemsToScannerModels(List<TrashGroup> trashGroups, List<TrashDataSource> trashDataSources, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            // ToList runs the whole mapping inside Task.Run instead of leaving it to the caller's
            // enumeration.
            return Task.Run<IEnumerable<TrashGroupScannerModel>>(() => trashGroups.Where(trashGroup => trashGroup.Parent == null).Select(trashGroup => this.MapTrashGroup(trashGroup, trashGroups, trashDataSources)).ToList());
        }

        private TrashGroupScannerModel MapTrashGroup(TrashGroup trashGroup, List<TrashGroup> trashGroups, List<TrashDataSource> trashDataSources)
        {
            var trashGroupScannerModel = new TrashGroupScannerModel(trashGroup);
            // Each node searches the whole category list for its children, so the work grows with
            // the square of the category count.
            trashGroupScannerModel.TrashGroupScannerModels.AddRange(trashGroups.Where(item => item.Parent == trashGroup).Select(item => this.MapTrashGroup(item, trashGroups, trashDataSources)));
            foreach (var trashDataSource in trashDataSources)
            {
                List<TrashPath> trashPaths;
                // A data source keyed under two categories appears under both, each time with its
                // own models of that category's paths.
                if (trashDataSource.TrashPaths.TryGetValue(trashGroup.TrashKey, out trashPaths) && trashPaths.Count > 0)
                {
                    var trashDataSourceScannerModel = new TrashDataSourceScannerModel(trashDataSource);
                    trashDataSourceScannerModel.TrashPathScannerModels.AddRange(trashPaths.Select(trashPath => new TrashPathScannerModel(trashPath)));
                    trashGroupScannerModel.TrashDataSourceScannerModels.Add(trashDataSourceScannerModel);
                }
            }

            return trashGroupScannerModel;
        }
    }
}
