/*
 * Declares the front end for a scan-and-clean run. ExecuteScan produces a ScannerResult, which
 * ExecuteClean and GetProcessesBundleKeepers then take. Events report the current path, scan
 * progress, found size and clean progress, and read-only properties expose the running totals. The
 * four AddToIgnoreList overloads take a whole group, a plain path, a data source with a
 * description, or one found remain.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.FlashScanner.Interfaces
{
    public interface IFlashScannerService
    {
        event EventHandler<CleanerProgressChangedEventArgs> OnCleaningProgressChanged;
        event EventHandler<ScannerProgressEventArgs> OnCurrentPathChanged;
        event EventHandler<ProgressChangedEventArgs> OnScanningProgressChanged;
        event EventHandler<ScanSizeChangedEventArgs> OnScanningSizeChanged;

        /// <summary>
        /// Running and total figures are read alongside the events to show progress.
        /// </summary>
        long CurrentSizeCleaned { get; }

        long ScanningProgressCurrentUnitsOfTime { get; }

        long ScanningProgressTotalUnitsOfTime { get; }

        long TotalSizeToClean { get; }

        /// <summary>
        /// The overloads narrow from a whole group down to a single found remain of a data source
        /// within a group.
        /// </summary>
        void AddToIgnoreList(TrashGroup trashGroup);

        void AddToIgnoreList(string path);

        void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, string strongDescription);

        void AddToIgnoreList(TrashGroup trashGroup, TrashDataSource trashDataSource, TrashPathRemain trashPathRemain);

        Task<CleanerResult> ExecuteClean(ScannerResult scannerResult, string userName, IFlashScannerInspector flashScannerInspector, bool isFake = false);

        /// <summary>
        /// Unlike the middleware's Scan, this method takes the pause token before the cancellation
        /// token.
        /// </summary>
        Task<ScannerResult> ExecuteScan(string userName, PauseToken pauseToken, CancellationToken cancellationToken);

        IList<IProcessesBundleKeeper> GetProcessesBundleKeepers(ScannerResult modelsTreeToClean);
    }
}
