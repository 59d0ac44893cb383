/*
 * Acts as the chain step for trash paths whose action key is null or empty. For those paths it
 * runs the default file scan and clean inherited from ScannerAction, and it forwards every other
 * path to the injected chain. ConsiderScan fills the model's ScanFolder with the expanded folders.
 * A later Scan reuses those folders instead of expanding DirectoryPath again. A scan that runs
 * without a prior ConsiderScan expands DirectoryPath itself.
 */
using System;
using System.Threading;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    /// <summary>
    /// The first step of the chain: it handles the trash paths that name no action key.
    /// </summary>
    public class DefaultScannerAction : ScannerAction
    {
        public DefaultScannerAction(IScannerActionChain scannerActionChain,
            IMyComputerLogger logger,
            IEnvironmentVariablesParser environmentVariablesParser,
            IScannerActionEventWrapper actionEventWrapper,
            IScannerIgnoreListController scannerIgnoreListController) : base(logger, actionEventWrapper, scannerIgnoreListController)
        {
            if (scannerActionChain == null)
            {
                throw new ArgumentNullException(nameof(scannerActionChain));
            }

            // This replaces the parser that the base constructor created, so ExpandDirectoryPath
            // in this step uses the injected parser.
            this.EnvironmentVariablesParser = environmentVariablesParser ?? throw new ArgumentNullException(nameof(environmentVariablesParser));
            // The injected chain becomes the successor, so every path this step does not claim
            // goes on to that chain.
            this.SetSuccessor(scannerActionChain);
        }

        public override TrashPathScannerResult Scan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            // A claimed path is scanned here and never reaches the successor, even if a later step
            // uses the same key.
            if (this.CanHandleRequest(pathScannerModel))
            {
                return this.ExecuteDefaultScan(userName, pathScannerModel, cancellationToken, pauseToken);
            }

            return this.HandleScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
        }

        public override CleanerResult Clean(string userName, TrashPathScannerResult trashPathScannerResult, IFlashScannerInspector flashScannerInspector, bool isFake = false)
        {
            // Claiming is decided from the result's trash path, the same rule that Scan applies to
            // the model.
            if (this.CanHandleRequest(trashPathScannerResult))
            {
                return this.ExecuteDefaultClean(userName, trashPathScannerResult, flashScannerInspector, isFake);
            }

            return this.HandleCleanBySuccessor(userName, trashPathScannerResult, flashScannerInspector, isFake);
        }

        /// <summary>
        /// Expands the directory path into the model's ScanFolder, which the scan then reads.
        /// </summary>
        public override ConsiderScannerResults ConsiderScan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            if (!this.CanHandleRequest(pathScannerModel))
            {
                return this.HandleConsiderScanBySuccessor(userName, pathScannerModel, cancellationToken, pauseToken);
            }

            // AddRange appends. A second call on the same model adds the folders again, and
            // NumberOfPaths counts every entry in ScanFolder.
            pathScannerModel.ScanFolder.AddRange(this.ExpandDirectoryPath(pathScannerModel.TrashPath, userName));
            return new ConsiderScannerResults
            {
                NumberOfPaths = pathScannerModel.ScanFolder.Count,
                UnitsOfTime = pathScannerModel.TrashPath.UnitsOfTime
            };
        }

        protected override bool CanHandleRequest(TrashPathScannerModel pathScannerModel)
        {
            // Null and "" are treated the same, so a path with an empty action key is handled here
            // like one with no key.
            return string.IsNullOrEmpty(pathScannerModel.TrashPath.ActionKey);
        }

        protected override bool CanHandleRequest(TrashPathScannerResult trashPathScannerResult)
        {
            return string.IsNullOrEmpty(trashPathScannerResult.TrashPath.ActionKey);
        }
    }
}
