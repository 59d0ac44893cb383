/*
 * Runs the three passes of the flash scanner over a tree of categories, data sources and paths.
 * ConsiderScan and Clean flatten the tree into its paths and feed each one to a chain of scanner
 * actions, while Scan walks the tree recursively and builds a matching result tree. The head of
 * the chain is built in the constructor and kept in a field that every pass uses. The event
 * wrapper carries scan progress, and the ignore list controller decides which categories and data
 * sources ConsiderScan and Scan skip.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerChain;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core
{
    /// <summary>
    /// Walks the scanner models through the chain of steps: the default step, then language
    /// files, restore points and the recycle bin. Ignored categories and data sources are left
    /// out, and so are empty nodes of the result tree.
    /// </summary>
    public class FlashScannerCore : IFlashScannerCore
    {
        /// <summary>
        /// Head of the chain; every ConsiderScan, Scan and Clean call on a path goes through it.
        /// </summary>
        private readonly IScannerActionChain scannerActionChain;
        private readonly IScannerActionEventWrapper actionEventWrapper;
        private readonly IScannerIgnoreListController scannerIgnoreListController;

        /// <param name="recycleBinScannerAction">The last step of the chain; a new one when null.</param>
        public FlashScannerCore(IMyComputerLogger logger,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController,
            IEnvironmentVariablesParser environmentVariablesParser,
            RecycleBinScannerAction recycleBinScannerAction = null)
        {
            this.actionEventWrapper = actionEventWrapper;
            this.scannerIgnoreListController = scannerIgnoreListController;
            // The chain is built from its end backwards, each step given the step after it:
            // default, then language, then restore points, then recycle bin.
            var restorePointsScannerAction = new RestorePointsScannerAction(recycleBinScannerAction ?? new RecycleBinScannerAction(logger, actionEventWrapper, scannerIgnoreListController), logger, actionEventWrapper, scannerIgnoreListController);
            var languageScannerAction = new LanguageScannerAction(restorePointsScannerAction, logger, environmentVariablesParser, actionEventWrapper, scannerIgnoreListController);
            // Only the default step is stored; the other steps are referenced here only as the
            // next steps handed to the constructors.
            this.scannerActionChain = new DefaultScannerAction(languageScannerAction, logger, environmentVariablesParser, actionEventWrapper, scannerIgnoreListController);
        }

        public Task<ConsiderScannerResults> ConsiderScan(string userName, List<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            return Task.Run(() =>
            {
                var considerScannerResults = new ConsiderScannerResults();
                // Ignored categories and data sources are filtered out before the chain sees any
                // path; cancellation is not checked in this loop, but the tokens go to each step.
                foreach (var trashPathScannerModel in this.GetTrashPathScannerModels(trashGroupScannerModels))
                {
                    considerScannerResults.AddData(this.scannerActionChain.ConsiderScan(userName, trashPathScannerModel, cancellationToken, pauseToken));
                }

                return considerScannerResults;
            });
        }

        /// <summary>
        /// On cancellation the result holds what was found until then.
        /// </summary>
        public Task<ScannerResult> Scan(string userName, List<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            return Task.Run(() =>
            {
                var scannerResult = new ScannerResult();
                // Root categories are scanned in order; a null result, for a cancelled, ignored or
                // empty category, adds nothing.
                foreach (var trashGroupScannerModel in trashGroupScannerModels)
                {
                    var trashGroupScannerResult = this.ScanTrashGroup(userName, trashGroupScannerModel, cancellationToken, pauseToken);
                    if (trashGroupScannerResult != null)
                    {
                        scannerResult.AddTrashGroupScannerResult(trashGroupScannerResult);
                    }
                }

                return scannerResult;
            });
        }

        public Task<CleanerResult> Clean(string userName, ScannerResult scannerResult, IFlashScannerInspector flashScannerInspector, bool isFake)
        {
            return Task.Run(() =>
            {
                var cleanerResult = new CleanerResult();
                // The paths come from the result tree, so only paths that had finds when scanned
                // are cleaned; Clean itself makes no ignore list check.
                foreach (var trashPathScannerResult in GetTrashPathScannerResults(scannerResult.TrashGroupScannerResults))
                {
                    cleanerResult.AddDataFromResult(this.scannerActionChain.Clean(userName, trashPathScannerResult, flashScannerInspector, isFake));
                }

                return cleanerResult;
            });
        }

        private static IEnumerable<TrashPathScannerResult> GetTrashPathScannerResults(IEnumerable<TrashGroupScannerResult> trashGroupScannerResults)
        {
            // The recursion puts the paths of a group's child groups before the paths of its own
            // data sources: for a group A with child B, B's paths come first.
            return trashGroupScannerResults.SelectMany(trashGroupScannerResult => GetTrashPathScannerResults(trashGroupScannerResult.TrashGroupScannerResults)
                .Concat(trashGroupScannerResult.TrashDataSourceScannerResults.SelectMany(trashDataSourceScannerResult => trashDataSourceScannerResult.TrashPathScannerResults)));
        }

        private IEnumerable<TrashPathScannerModel> GetTrashPathScannerModels(IEnumerable<TrashGroupScannerModel> trashGroupScannerModels)
        {
            // An ignored group drops its whole subtree, child groups included. A data source is
            // checked against the group it sits under, so it can be ignored under one group and
            // still scanned under another.
            return trashGroupScannerModels.Where(trashGroupScannerModel => !this.scannerIgnoreListController.GetIsItemIgnored(trashGroupScannerModel.TrashGroup))
                .SelectMany(trashGroupScannerModel => this.GetTrashPathScannerModels(trashGroupScannerModel.TrashGroupScannerModels)
                    .Concat(trashGroupScannerModel.TrashDataSourceScannerModels
                        .Where(trashDataSourceScannerModel => !this.scannerIgnoreListController.GetIsItemIgnored(trashGroupScannerModel.TrashGroup, trashDataSourceScannerModel.TrashDataSource))
                        .SelectMany(trashDataSourceScannerModel => trashDataSourceScannerModel.TrashPathScannerModels)));
        }

        /// <summary>
        /// Builds a group's result bottom-up, since a result adds a child's totals when the child is
        /// added; null when nothing was found in the group.
        /// </summary>
        private TrashGroupScannerResult ScanTrashGroup(string userName, TrashGroupScannerModel trashGroupScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            var trashGroup = trashGroupScannerModel.TrashGroup;
            // Checked on entry to each group: after a cancel, later groups and child groups return
            // null, while results already added stay in the tree.
            if (cancellationToken.IsCancellationRequested || this.scannerIgnoreListController.GetIsItemIgnored(trashGroup))
            {
                return null;
            }

            // The result keeps its model and copies the group's key, name and description.
            var trashGroupScannerResult = new TrashGroupScannerResult(trashGroupScannerModel) { TrashKey = trashGroup.TrashKey, Name = trashGroup.Name, Description = trashGroup.Description };
            foreach (var childTrashGroupScannerModel in trashGroupScannerModel.TrashGroupScannerModels)
            {
                var childTrashGroupScannerResult = this.ScanTrashGroup(userName, childTrashGroupScannerModel, cancellationToken, pauseToken);
                if (childTrashGroupScannerResult != null)
                {
                    trashGroupScannerResult.AddTrashGroupScannerResult(childTrashGroupScannerResult);
                }
            }

            foreach (var trashDataSourceScannerModel in trashGroupScannerModel.TrashDataSourceScannerModels)
            {
                var trashDataSource = trashDataSourceScannerModel.TrashDataSource;
                if (this.scannerIgnoreListController.GetIsItemIgnored(trashGroup, trashDataSource))
                {
                    continue;
                }

                var trashDataSourceScannerResult = new TrashDataSourceScannerResult(trashDataSourceScannerModel) { TrashKey = trashDataSource.TrashKey, Name = trashDataSource.Name, Description = trashDataSource.Description };
                // TakeWhile stops before the next path once a cancel is seen; a path already in
                // the chain runs to its end.
                foreach (var trashPathScannerModel in trashDataSourceScannerModel.TrashPathScannerModels.TakeWhile(item => !cancellationToken.IsCancellationRequested))
                {
                    var trashPathScannerResult = this.scannerActionChain.Scan(userName, trashPathScannerModel, cancellationToken, pauseToken);
                    // Progress is raised for every scanned path, whether or not it found anything,
                    // by that path's UnitsOfTime value.
                    this.actionEventWrapper.RaiseScanningProgressChanged(this, trashPathScannerModel.TrashPath.UnitsOfTime);
                    // Paths with no remains are dropped, so each stored path result has at least
                    // one found item.
                    if (trashPathScannerResult.TrashPathRemains.Count > 0)
                    {
                        trashDataSourceScannerResult.AddTrashPathScannerResult(trashPathScannerResult);
                    }
                }

                // A data source whose paths all came back empty is not added to the group.
                if (trashDataSourceScannerResult.TrashPathScannerResults.Count > 0)
                {
                    trashGroupScannerResult.AddTrashDataSourceScannerResults(trashDataSourceScannerResult);
                }
            }

            // Example: a group whose one child returned null and whose data sources found nothing
            // has zero of both, so it returns null and its parent leaves it out.
            return trashGroupScannerResult.TrashGroupScannerResults.Count + trashGroupScannerResult.TrashDataSourceScannerResults.Count > 0 ? trashGroupScannerResult : null;
        }
    }
}
