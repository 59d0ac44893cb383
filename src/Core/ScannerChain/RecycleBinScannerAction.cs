/*
 * Scans and empties the current account's recycle bin on every fixed drive. Scan builds one trash
 * path per drive as drive root + "$RECYCLE.BIN" + account SID, skipping folders on the ignore
 * list. It scans each folder recursively for all files except desktop.ini through the default
 * scan, then merges the remains into one result. Clean runs the default clean and then deletes the
 * scanned directory itself and refreshes the recycle-bin icon, provided the inspector's token
 * state allows it. ConsiderScan only reports units of time, and requests with another action key
 * go to the successor.
 */
using Alvario.Common.Helper;
using Alvario.Common.Helper.RecycleBin;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.Logging.Loggers;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    public class RecycleBinScannerAction : ScannerAction
    {
        public RecycleBinScannerAction(IMyComputerLogger logger,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController) : base(logger, actionEventWrapper, scannerIgnoreListController) { }

        public override CleanerResult Clean(string userName,
          TrashPathScannerResult trashPathScannerResult,
          IFlashScannerInspector flashScannerInspector,
          bool isFake = false)
        {
            if (CanHandleRequest(trashPathScannerResult))
            {
                // The default clean runs first, and its result is what is returned. The directory
                // removal in CleanInternal afterwards adds nothing to the counts or sizes
                // reported.
                var result = ExecuteDefaultClean(userName, trashPathScannerResult, flashScannerInspector, isFake);
                CleanInternal(trashPathScannerResult,
                    flashScannerInspector,
                    isFake);
                return result;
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
                // No folders are counted here, so NumberOfPaths keeps its default and only the
                // units of time come from the model.
                scannerResults.UnitsOfTime = pathScannerModel.TrashPath.UnitsOfTime;
                return scannerResults;
            }
            else
            {
                return HandleConsiderScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
            }
        }

        public virtual IEnumerable<string> GetRecycleBinDirectories(string userName)
        {
            // The userName argument is replaced by the machine's domain user name, so the SID
            // below always belongs to that account whatever the caller passed.
            userName = Machine.GetInstance().GetDomainUsername();

            var result = new List<string>();
            DriveInfo[] allDrives;
            try
            {
                // If drive enumeration throws, the error is logged and an empty list is returned,
                // so the scan simply finds nothing.
                allDrives = DriveInfo.GetDrives();
            }
            catch (System.Exception ex)
            {
                Logger.LogError("Exception on GetRecycleBinDirectories", ex);
                return result;
            }

            // Only fixed drives are kept. Each drive Name is its root, for example "C:\".
            result.AddRange(allDrives.Where(drive => drive.DriveType == DriveType.Fixed)
                            .Select(drive => drive.Name));

            // Translation to a SecurityIdentifier is not guarded here; if it throws, the exception
            // reaches ScanInternal's catch, which logs it.
            var account = new NTAccount(userName);
            string sid = account.Translate(typeof(SecurityIdentifier)).Value;

            // For example, "C:\" becomes "C:\$RECYCLE.BIN\<sid>" for the account's SID.
            result = result.Select(recycleBinDirectory => Path.Combine(recycleBinDirectory, "$RECYCLE.BIN", sid)).ToList();
            // Where is lazy, so the ignore list is consulted as the caller enumerates, not when
            // this method returns.
            return result.Where(recycleBinDirectory => !ScannerIgnoreListController.GetIsItemIgnored(recycleBinDirectory));
        }

        public override TrashPathScannerResult Scan(string userName,
            TrashPathScannerModel pathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            if (CanHandleRequest(pathScannerModel))
            {
                return ScanInternal(userName,
                    pathScannerModel,
                    cancellationToken,
                    pauseToken);
            }
            else
            {
                return HandleScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
            }
        }

        protected override bool CanHandleRequest(TrashPathScannerModel pathScannerModel)
        {
            return CanHandleByActionKey(nameof(RecycleBinScannerAction), pathScannerModel);
        }

        protected override bool CanHandleRequest(TrashPathScannerResult trashPathScannerResult)
        {
            return CanHandleByActionKey(nameof(RecycleBinScannerAction), trashPathScannerResult);
        }

        private void CleanInternal(TrashPathScannerResult trashPathScannerResult,
            IFlashScannerInspector flashScannerInspector,
            bool isFake = false)
        {
            // The task result is awaited synchronously. When the token state is false, nothing is
            // deleted and the default clean's result still stands.
            if (!flashScannerInspector.TokensState().Result)
            {
                return;
            }

            if (!isFake)
            {
                try
                {
                    // Any exception from the deletion or the icon refresh is swallowed, so a
                    // folder that cannot be removed is neither reported nor logged.
                    FileIOHelper.DeleteDirectory(trashPathScannerResult.TrashPath.DirectoryPath, true);
                    RecycleBinHelper.UpdateRecycleBinIcon();
                }
                catch
                {
                }
            }
            else
            {
                // In fake mode nothing is touched on disk; only the callback fires.
                OnFakeCleanCallback();
            }
        }

        private TrashPathScannerResult ScanInternal(string userName,
            TrashPathScannerModel trashPathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            var result = new TrashPathScannerResult(trashPathScannerModel);
            try
            {
                foreach (string recycleBinDirectory in GetRecycleBinDirectories(userName))
                {
                    // Cancellation is checked before the pause and again after it, because the
                    // wait can end through the token; either way the remains gathered so far are
                    // returned.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return result;
                    }

                    pauseToken.WaitIfPausedSafe(cancellationToken);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return result;
                    }

                    var trashPath = new TrashPath { DirectoryPath = recycleBinDirectory };
                    // Wildcard extension plus subdirectory search makes the default scan collect
                    // every file beneath the SID folder.
                    trashPath.FileExtension = "*";
                    trashPath.IsSearchInSubDirectories = true;
                    // The per-drive path carries this action's key, so the remains it produces
                    // route back to this action when cleaned.
                    trashPath.ActionKey = nameof(RecycleBinScannerAction);
                    // Files named desktop.ini in the folder are excluded from the scan, so they
                    // are not listed as remains.
                    var excludeRecyleBindDesktopIni = new TrashPath
                    {
                        DirectoryPath = recycleBinDirectory,
                        FileNameRegEx = @"^desktop.ini$"
                    };
                    trashPath.ExcludePaths.Add(excludeRecyleBindDesktopIni);

                    var scannerModel = new TrashPathScannerModel(trashPath);
                    // Each drive gets its own model and default scan, and the per-drive results
                    // are merged on the next step.
                    var trashPathScannerResult = ExecuteDefaultScan(userName, scannerModel, cancellationToken, pauseToken);

                    result.AddTrashPathRemainsRange(trashPathScannerResult.TrashPathRemains);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including SID translation, is logged through the shared logger
                // instance, and whatever was merged before the failure is still returned.
                Alvario.Modules.Logging.Loggers.LoggerBase<MyComputerLogger>.Current.LogError("Error on scanning recycle bin", ex);
            }
            return result;
        }
    }
}
