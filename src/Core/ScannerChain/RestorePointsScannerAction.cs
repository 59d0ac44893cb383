/*
 * Lists system restore points as cleanable items and removes them on clean. Scan returns an empty
 * result when the restore-points directory is on the ignore list. Otherwise it fetches all points
 * with their sizes, narrows the list with SkipLatestRestorePoints using a count of 1, and builds
 * one remain per point. Each remain stores the point's sequence number in AdditionalInfo. Clean
 * reads that number back, removes the point, and reports progress per point. It stops as soon as
 * the flash-scanner inspector declines to go on. Requests with another action key go to the
 * successor, and ConsiderScan reports only units of time.
 */
using Alvario.Common.Helper.RestorePoints;
using Alvario.Common.Images;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    public class RestorePointsScannerAction : ScannerAction
    {
        /// <summary>
        /// This constructor never calls SetSuccessor, so an action built this way has no successor
        /// set by this class.
        /// </summary>
        public RestorePointsScannerAction(IMyComputerLogger logger,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController) : base(logger, actionEventWrapper, scannerIgnoreListController) { }

        public RestorePointsScannerAction(IScannerActionChain scannerActionChain,
            IMyComputerLogger logger,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController) : base(logger, actionEventWrapper, scannerIgnoreListController)
        {
            if (scannerActionChain == null)
            {
                throw new ArgumentNullException(nameof(scannerActionChain));
            }

            SetSuccessor(scannerActionChain);
        }

        public override TrashPathScannerResult Scan(string userName,
            TrashPathScannerModel pathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            if (CanHandleRequest(pathScannerModel))
            {
                // The user name is not needed here; restore points are read for the machine as a
                // whole.
                return ScanInternal(pathScannerModel,
                    cancellationToken,
                    pauseToken);
            }
            else
            {
                return HandleScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
            }
        }

        public override CleanerResult Clean(string userName,
            TrashPathScannerResult trashPathScannerResult,
            IFlashScannerInspector flashScannerInspector,
            bool isFake = false)
        {
            if (CanHandleRequest(trashPathScannerResult))
            {
                return CleanInternal(trashPathScannerResult,
                    flashScannerInspector,
                    isFake);
            }
            else
            {
                return HandleCleanBySuccessor(userName, trashPathScannerResult, flashScannerInspector, isFake);
            }
        }

        public override ConsiderScannerResults ConsiderScan(string userName,
            TrashPathScannerModel pathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            ConsiderScannerResults scannerResults = new ConsiderScannerResults();

            if (CanHandleRequest(pathScannerModel))
            {
                scannerResults.UnitsOfTime = pathScannerModel.TrashPath.UnitsOfTime;
                return scannerResults;
            }
            else
            {
                return HandleConsiderScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
            }
        }

        protected override bool CanHandleRequest(TrashPathScannerModel pathScannerModel)
        {
            return CanHandleByActionKey(nameof(RestorePointsScannerAction), pathScannerModel);
        }

        protected override bool CanHandleRequest(TrashPathScannerResult trashPathScannerResult)
        {
            return CanHandleByActionKey(nameof(RestorePointsScannerAction), trashPathScannerResult);
        }

        private TrashPathScannerResult ScanInternal(TrashPathScannerModel pathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            // A fresh utilities object is created per scan, and again per clean, sharing the
            // action's logger.
            RestorePointUtilities restorePointUtilities = new RestorePointUtilities(Logger);

            // Ignoring the restore-points directory hides every point at once; single points are
            // filtered later by sequence number.
            if (ScannerIgnoreListController.GetIsItemIgnored(restorePointUtilities.GetRestorePointsDirectory()))
            {
                return new TrashPathScannerResult(pathScannerModel);
            }

            var restorePointsInfoList = restorePointUtilities.GetAllRestorePointsWithSize();
            // The list is narrowed with SkipLatestRestorePoints and a count of 1 before results
            // are built. ToList materializes it once for the loop.
            restorePointsInfoList = restorePointUtilities.SkipLatestRestorePoints(restorePointsInfoList, 1);
            return InitializeScanningResult(pathScannerModel, restorePointsInfoList.ToList());
        }

        private TrashPathScannerResult InitializeScanningResult(TrashPathScannerModel trashPathScannerModel,
            IEnumerable<RestorePointInfo> restorePointInfos)
        {
            var trashPathScannerResult = new TrashPathScannerResult(trashPathScannerModel);
            foreach (var restorePoint in restorePointInfos)
            {
                // Description holds the creation time formatted in the current culture.
                // DescriptionParameters carries the raw time for the localization key's text.
                var trashPathRemain = new TrashPathRemain(trashPathScannerModel)
                {
                    Name = restorePoint.Description,
                    DescriptionLocalizationKey = "Screen_TrashPathRemainingRestorePointDescription_Text",
                    Description = restorePoint.CreationTime.ToString(CultureInfo.CurrentCulture),
                    IconData = ImageConstants.RestorePointIcon,
                    AdditionalInfo = restorePoint.SequenceNumber.ToString(),
                    DescriptionParameters = new object[] { restorePoint.CreationTime }
                };
                // The point is recorded as one clean file named by its sequence number, with the
                // point's size. Clean later reads the remain's Size and Count from this.
                trashPathRemain.AddCleanFile(restorePoint.SequenceNumber.ToString(), restorePoint.Size);
                // Clean parses AdditionalInfo back into the sequence number, so it must stay the
                // plain decimal string set here.
                trashPathRemain.AdditionalInfo = restorePoint.SequenceNumber.ToString();

                // The ignore check pairs the trash path with the sequence-number string, so a
                // single restore point can be ignored on its own.
                if (!ScannerIgnoreListController.GetIsItemIgnored(trashPathScannerModel.TrashPath, restorePoint.SequenceNumber.ToString()))
                {
                    trashPathScannerResult.AddTrarshPathRemain(trashPathRemain);
                }
            }

            return trashPathScannerResult;
        }

        private CleanerResult CleanInternal(TrashPathScannerResult trashPathScannerResult,
            IFlashScannerInspector flashScannerInspector,
            bool isFake = false)
        {
            var cleanerResult = new CleanerResult();
            RestorePointUtilities restorePointUtilities = new RestorePointUtilities(Logger);

            foreach (var trashPathRemain in trashPathScannerResult.TrashPathRemains)
            {
                // Before each point the inspector is asked with size 0. A false answer stops the
                // loop, and the remaining points are neither removed nor reported as failed.
                if (!flashScannerInspector.ProposeCleanSomething(0, trashPathRemain.Count).Result)
                {
                    break;
                }

                try
                {
                    // A non-numeric AdditionalInfo makes Convert.ToInt64 throw, which lands in the
                    // catch and reports the point as failed.
                    long sequenceNumber = Convert.ToInt64(trashPathRemain.AdditionalInfo);
                    if (!isFake)
                    {
                        // A point that is not removed lands in the catch, so it is reported as
                        // failed and not counted as cleaned.
                        if (!restorePointUtilities.RemoveRestorePoint(sequenceNumber))
                        {
                            throw new InvalidOperationException($"Restore point {sequenceNumber} was not removed");
                        }
                    }
                    else
                    {
                        OnFakeCleanCallback();
                    }
                    // Each removed or fake-cleaned point counts as one item with the remain's full
                    // size. For example, two points of 100 and 250 bytes give a count of 2 and a
                    // size of 350.
                    cleanerResult.AddCount(1);
                    cleanerResult.AddSize(trashPathRemain.Size);
                    ActionEventWrapper.RaiseCleaningProgressChanged(this, trashPathRemain.Size, 1, true);

                    // After a success the inspector is told the cleaned size and count, and it can
                    // stop the loop there.
                    if (!flashScannerInspector.ProposeCleanSomething(trashPathRemain.Size, trashPathRemain.Count).Result)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is reported under the remain's Name, which is the restore
                    // point's description, and its size. Progress is raised with false, so the UI
                    // still advances by one item.
                    cleanerResult.AddFailedToDeleteFiles(trashPathScannerResult.HolderTrashDataSourceScannerResult.TrashDataSource, new[] { new FileModel(trashPathRemain.Name, trashPathRemain.Size) });
                    ActionEventWrapper.RaiseCleaningProgressChanged(this, trashPathRemain.Size, 1, false);
                    Logger.LogError($"Exception on Cleaning Drive: {ex}");
                }
            }

            return cleanerResult;
        }
    }
}
