/*
 * Walks a scanner result tree depth first and turns each data-source result that has at least one
 * path flagged to terminate its holder processes into a process bundle. The public entry loops
 * over the top-level groups. Each group recurses into its child groups before its own data
 * sources, so bundles from nested groups come before those of sibling sources. Data sources with
 * no flagged path give null and are dropped. Each bundle copies the data source's display fields
 * and takes a fresh list of its processes.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.FlashScanner.Factory
{
    /// <summary>
    /// Overloads of CreateProcessesBundles split the work by input type: one for the whole result,
    /// one for a single group, one for a group list and one for a data-source list.
    /// </summary>
    public class ScannerResultToIProcessesBundleInfoFactory
    {
        public IList<IProcessesBundleInfo> CreateProcessesBundles(ScannerResult scannerResult)
        {
            var bundles = new List<IProcessesBundleInfo>();
            foreach(var group in scannerResult.TrashGroupScannerResults)
            {
                bundles.AddRange(CreateProcessesBundles(group));
            }
            return bundles;
        }
        private IList<IProcessesBundleInfo> CreateProcessesBundles(TrashGroupScannerResult trashGroupScanningResult)
        {
            var processesBundles = new List<IProcessesBundleInfo>();
            //子分组
            processesBundles.AddRange(CreateProcessesBundles(trashGroupScanningResult.TrashGroupScannerResults));
            // The group's own data sources are added after everything from its sub-groups.
            processesBundles.AddRange(CreateProcessesBundles(trashGroupScanningResult.TrashDataSourceScannerResults));

            return processesBundles;
        }

        private IList<IProcessesBundleInfo> CreateProcessesBundles(IList<TrashDataSourceScannerResult> trashDataSourceScannerResults)
        {
            var processesBundles = new List<IProcessesBundleInfo>();
            foreach (var bundleHolder in trashDataSourceScannerResults)
            {
                var bundle = GetIProcessesBundleHolder(bundleHolder);
                // Null means the source had no flagged path, so it yields no bundle.
                if (bundle != null)
                {
                    processesBundles.Add(bundle);
                }
            }
            return processesBundles;
        }

        protected IProcessesBundleInfo GetIProcessesBundleHolder(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            // One flagged path is enough to bundle the whole data source.
            if (IsTerminateHolderProcess(trashDataSourceScannerResult.TrashPathScannerResults))
            {
                return ConvertTrashDataSourceScannerResultToProcessesBundleInfo(trashDataSourceScannerResult);
            }

            return null;
        }

        private IList<IProcessesBundleInfo> CreateProcessesBundles(IList<TrashGroupScannerResult> trashGroupScannerResults)
        {
            var processesBundles = new List<IProcessesBundleInfo>();
            foreach (var trashGroupScannerResult in trashGroupScannerResults)
            {
                processesBundles.AddRange(CreateProcessesBundles(trashGroupScannerResult));
            }
            return processesBundles;
        }

        protected bool IsTerminateHolderProcess(IList<TrashPathScannerResult> pathScannerResults)
        {
            // Stops at the first flagged path. An empty list gives false.
            foreach(var pathSearchingResult in pathScannerResults)
            {
                if(pathSearchingResult.TrashPath.IsTerminateHolderProcess)
                {
                    return true;
                }
            }

            return false;
        }
        protected ProcessesBundleInfo ConvertTrashDataSourceScannerResultToProcessesBundleInfo(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            // Holder keeps a reference back to the scanner result. Processes is a new list built
            // from the source's processes, so adding or removing entries on the bundle leaves the
            // scanner result's collection unchanged, though the items themselves are shared.
            return new ProcessesBundleInfo()
            {
                Holder = trashDataSourceScannerResult,
                Name = trashDataSourceScannerResult.TrashDataSource.Name,
                BundleInfoKey = trashDataSourceScannerResult.TrashDataSource.TrashKey,
                IconData = trashDataSourceScannerResult.TrashDataSource.IconData,
                IconType = trashDataSourceScannerResult.TrashDataSource.IconType,
                Description = trashDataSourceScannerResult.TrashDataSource.Description,
                Processes = new List<IProcessItem>(trashDataSourceScannerResult.Processes)
            };
        }
    }
}
