/*
 * A link in a chain of scanner actions that handles trash paths whose action key is this class's
 * name and passes every other request to its successor. Scan and Clean use the base class's
 * default scan and clean routines unchanged. ConsiderScan expands the trash path's directory for
 * the given user through the environment-variables parser, appends the expanded folders to the
 * model's ScanFolder, and reports how many there are along with the path's units of time. The
 * constructor requires both the chain and the parser, and makes the chain the successor.
 */
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using System;
using System.Threading;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    public class LanguageScannerAction : ScannerAction
    {
        public LanguageScannerAction(IScannerActionChain scannerActionChain,
            IMyComputerLogger logger,
            IEnvironmentVariablesParser environmentVariablesParser,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController) : base(logger, actionEventWrapper, scannerIgnoreListController)
        {
            // The chain has no field of its own; it is only handed to SetSuccessor, so it is
            // checked here explicitly.
            if (scannerActionChain == null)
            {
                throw new ArgumentNullException(nameof(scannerActionChain));
            }
            EnvironmentVariablesParser = environmentVariablesParser ?? throw new ArgumentNullException(nameof(environmentVariablesParser));
            // Registering the chain as successor is what lets Scan, Clean and ConsiderScan forward
            // requests whose action key does not match this class.
            SetSuccessor(scannerActionChain);
        }

        public override TrashPathScannerResult Scan(string userName,
            TrashPathScannerModel pathScannerModel,
            CancellationToken cancellationToken,
            PauseToken pauseToken)
        {
            // This empty result for the model is returned only when the request does not match and
            // there is no successor.
            TrashPathScannerResult scannerResults = new TrashPathScannerResult(pathScannerModel);

            if (CanHandleRequest(pathScannerModel))
            {
                return ExecuteDefaultScan(userName, pathScannerModel, cancellationToken, pauseToken);
            }
            else
            {
                if (Successor != null)
                {
                    return Successor.Scan(userName, pathScannerModel, cancellationToken, pauseToken);
                }
                else
                {
                    return scannerResults;
                }
            }
        }

        public override CleanerResult Clean(string userName,
            TrashPathScannerResult trashPathScannerResult,
            IFlashScannerInspector flashScannerInspector,
            bool isFake = false)
        {
            if (CanHandleRequest(trashPathScannerResult))
            {
                return ExecuteDefaultClean(userName,trashPathScannerResult, flashScannerInspector, isFake);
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
                // Each expanded path becomes a folder to scan later, so the count below is known
                // before any file is enumerated.
                var fullPath = EnvironmentVariablesParser.GetFullPath(pathScannerModel.TrashPath.DirectoryPath, userName, false);
                // ConsiderScan changes the caller's model: the expanded folders are appended to
                // ScanFolder, not stored in the result.
                pathScannerModel.ScanFolder.AddRange(fullPath);
                // For example, a directory that expands to three folders for this user gives
                // NumberOfPaths = 3.
                scannerResults.NumberOfPaths = fullPath.Count;
                scannerResults.UnitsOfTime = pathScannerModel.TrashPath.UnitsOfTime;
                return scannerResults;
            }
            else
            {
                if (Successor != null)
                {
                    return Successor.ConsiderScan(userName, pathScannerModel, cancellationToken, pauseToken);
                }
                else
                {
                    return scannerResults;
                }
            }
        }

        protected override bool CanHandleRequest(TrashPathScannerModel pathScannerModel)
        {
            // The key is the literal class name "LanguageScannerAction", so renaming the class
            // changes which requests match.
            return CanHandleByActionKey(nameof(LanguageScannerAction), pathScannerModel);
        }

        protected override bool CanHandleRequest(TrashPathScannerResult trashPathScannerResult)
        {
            return CanHandleByActionKey(nameof(LanguageScannerAction), trashPathScannerResult);
        }
    }
}
