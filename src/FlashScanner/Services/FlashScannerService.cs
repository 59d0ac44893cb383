/*
 * Wraps the flash scanner middleware with progress reporting: ExecuteScan and ExecuteClean
 * delegate the work to the middleware, while action events subscribed in the constructor
 * accumulate counters and re-raise them as this service's own progress, path and size events. A
 * scan prepares trash group models, asks the middleware to consider them for the total units of
 * time, then scans, so Scan's progress is measured against that total. A clean records the
 * expected size up front as its percentage base. Ignore-list calls pass straight to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alvario.Common.TerminationProcesses.Factory;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.Interfaces;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerChain;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Modules.MyComputer.FlashScanner.Factory;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;
using System.Threading;

namespace Alvario.Modules.MyComputer.FlashScanner.Services
{
    public class FlashScannerService : IFlashScannerService
    {
        /// <summary>
        /// Serializes the cleaning progress handler so the two running totals and the percentage
        /// stay consistent if progress events arrive on several threads.
        /// </summary>
        private readonly object cleaningProgressLock;
        private readonly IFlashScannerMiddlewareService flashScannerMiddlewareService;
        private readonly IMyComputerLogger logger;
        private readonly IScannerIgnoreListController scannerIgnoreListController;
        /// <summary>
        /// Sums only sizes of successful clean actions, unlike CurrentSizeCleaned, which counts
        /// every reported size.
        /// </summary>
        private long currentTotalSizeCleanedActual;
        /// <summary>
        /// Running total of found sizes reported during a scan, reset at the start of ExecuteScan.
        /// </summary>
        private long scanningCurrentSize;
        public FlashScannerService(IFlashScannerMiddlewareService flashScannerMiddlewareService,
            IMyComputerLogger logger, IScannerActionEventWrapper scannerActionEventWrapper, IScannerIgnoreListController scannerIgnoreListController)
        {
            this.flashScannerMiddlewareService = flashScannerMiddlewareService;
            this.scannerIgnoreListController = scannerIgnoreListController;
            this.logger = logger;
            cleaningProgressLock = new object();
            // These handlers turn the wrapper's raw action events into this service's aggregated
            // events; the counters they update are reset by ExecuteScan and ExecuteClean.
            scannerActionEventWrapper.FoundPathEvent += this.ActionScannerFoundPathEvent;
            scannerActionEventWrapper.ScannerActionProgressEvent += this.ActionScannerScannerActionProgressEvent;
            scannerActionEventWrapper.ScannerActionSizeChangedEvent += this.ScannerActionEventWrapperScannerActionSizeChangedEvent;
            scannerActionEventWrapper.CleanerActionProgressEvent += this.ActionScannerCleanerActionProgressEvent;
        }

        public event EventHandler<CleanerProgressChangedEventArgs> OnCleaningProgressChanged;
        public event EventHandler<ScannerProgressEventArgs> OnCurrentPathChanged;
        public event EventHandler<ProgressChangedEventArgs> OnScanningProgressChanged;
        public event EventHandler<ScanSizeChangedEventArgs> OnScanningSizeChanged;

        public long CurrentSizeCleaned { get; protected set; }

        public long ScanningProgressCurrentUnitsOfTime { get; protected set; }

        public long ScanningProgressTotalUnitsOfTime { get; protected set; }

        public long TotalSizeToClean { get; protected set; }

        public void AddToIgnoreList(TrashGroup trashGroup)
        {
            this.scannerIgnoreListController.AddToIgnoreList(trashGroup);
        }

        public void AddToIgnoreList(string path)
        {
            this.scannerIgnoreListController.AddToIgnoreList(path);
        }

        public void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, string strongDescription)
        {
            this.scannerIgnoreListController.AddToIgnoreList(trashGroup, trashDataSource, strongDescription);
        }

        public void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, TrashPathRemain trashPathRemain)
        {
            this.scannerIgnoreListController.AddToIgnoreList(trashGroup, trashDataSource, trashPathRemain);
        }

        public async Task<CleanerResult> ExecuteClean(ScannerResult scannerResult, string userName, IFlashScannerInspector flashScannerInspector, bool isFake = false)
        {
            this.logger.LogInfo(Feature.Device, nameof(FlashScannerService));
            // The scan result's size becomes the denominator of the cleaning percentage; both
            // counters restart at zero for each clean.
            this.TotalSizeToClean = scannerResult.Size;
            this.CurrentSizeCleaned = 0;
            this.currentTotalSizeCleanedActual = 0;

            CleanerResult cleanerResult = await this.flashScannerMiddlewareService.Clean(scannerResult, userName, flashScannerInspector, isFake).ConfigureAwait(false);

            this.logger.LogInfo(Feature.Device, nameof(FlashScannerService));
            return cleanerResult;
        }

        public async Task<ScannerResult> ExecuteScan(string userName, PauseToken pauseToken, CancellationToken cancellationToken)
        {
            this.logger.LogInfo(Feature.Device, nameof(FlashScannerService));
            this.ScanningProgressCurrentUnitsOfTime = 0;
            this.scanningCurrentSize = 0;
            // The prepared models are materialized into a list because the same collection is
            // passed to both ConsiderScan and Scan.
            List<TrashGroupScannerModel> trashGroupScannerModels = (await this.flashScannerMiddlewareService.PrepareDataForCoreScanning(cancellationToken, pauseToken)).ToList();
            ConsiderScannerResults considerScannerResults = await this.flashScannerMiddlewareService.ConsiderScan(userName, trashGroupScannerModels, cancellationToken, pauseToken).ConfigureAwait(false);
            // The scanning percentage's denominator is set only after ConsiderScan returns and
            // before Scan starts.
            this.ScanningProgressTotalUnitsOfTime = considerScannerResults.UnitsOfTime;
            ScannerResult scannerResult = await this.flashScannerMiddlewareService.Scan(userName, trashGroupScannerModels, cancellationToken, pauseToken).ConfigureAwait(false);

            this.logger.LogInfo(Feature.Device, nameof(FlashScannerService));
            return scannerResult;
        }

        /// <summary>
        /// Converts the scan result in two steps: first into process bundle info, then into bundle
        /// keepers.
        /// </summary>
        public System.Collections.Generic.IList<IProcessesBundleKeeper> GetProcessesBundleKeepers(ScannerResult modelsTreeToClean)
        {
            var scannerResultFactory = new ScannerResultToIProcessesBundleInfoFactory();
            var processesBundleInfo = scannerResultFactory.CreateProcessesBundles(modelsTreeToClean);

            var processesBundleKeeperFactory = new ProcessesBundleInfoToProcessesBundleKeeperFactory();

            return processesBundleKeeperFactory.CreateProcessesBundleKeepers(processesBundleInfo);
        }

        private void ActionScannerCleanerActionProgressEvent(object sender, CleanerProgressEventArgs e)
        {
            lock (this.cleaningProgressLock)
            {
                // Failed actions still advance CurrentSizeCleaned, so the percentage reaches the
                // end even when some items are not removed, but they add nothing to the actual
                // total.
                if (e.IsSuccess)
                {
                    this.currentTotalSizeCleanedActual += e.Size;
                }
                this.CurrentSizeCleaned += e.Size;

                // With nothing to clean the percentage would divide by zero, so totals are updated
                // but no event is raised.
                if (this.TotalSizeToClean == 0)
                {
                    return;
                }
                // Integer percentage rounded down: 300 of 1000 gives 30000 / 1000 = 30, and 1999
                // of 4000 gives 49.
                var progressPercentage = (this.CurrentSizeCleaned * 100) / this.TotalSizeToClean;
                // The event carries the size just removed only on success, plus the cumulative
                // successful size.
                this.OnCleaningProgressChanged?.Invoke(this, new CleanerProgressChangedEventArgs(progressPercentage, e.IsSuccess ? e.Size : 0, this.currentTotalSizeCleanedActual));
            }
        }

        private void ActionScannerFoundPathEvent(object sender, ScannerProgressEventArgs e)
        {
            // Passes the found-path args through unchanged, with this service as sender.
            this.OnCurrentPathChanged?.Invoke(this, e);
        }

        private void ActionScannerScannerActionProgressEvent(object sender, ScannerActionProgressEventArgs e)
        {
            // Adds the step to the running units and computes a floating-point percentage; for
            // example 25 of 200 units gives 12.5.
            this.ScanningProgressCurrentUnitsOfTime += e.UnitsOfTime;
            var progressPercentage = this.ScanningProgressCurrentUnitsOfTime * 100d / this.ScanningProgressTotalUnitsOfTime;
            this.OnScanningProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progressPercentage));
        }

        private void ScannerActionEventWrapperScannerActionSizeChangedEvent(object sender, ScanSizeChangedEventArgs e)
        {
            // Re-raises a new args object carrying the cumulative scan size rather than the
            // incoming increment.
            this.scanningCurrentSize += e.Size;
            this.OnScanningSizeChanged?.Invoke(this, new ScanSizeChangedEventArgs(this.scanningCurrentSize));
        }
    }
}
