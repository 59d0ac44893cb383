/*
 * Declares the per-path contract of a chain step: scan one TrashPathScannerModel for a user,
 * consider it, or clean one path result. Scan and ConsiderScan take the run's cancellation and
 * pause tokens.
 */
using System.Threading;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Infrastructure.Scanner.Services
{
    /// <summary>
    /// One step of the chain of responsibility that scans and cleans trash paths.
    /// </summary>
    public interface IScannerActionChain
    {
        TrashPathScannerResult Scan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken);

        /// <summary>
        /// isFake defaults to false, so a caller that leaves it out asks for a real clean.
        /// </summary>
        CleanerResult Clean(string userName, TrashPathScannerResult trashPathScannerResult, IFlashScannerInspector flashScannerInspector, bool isFake = false);

        ConsiderScannerResults ConsiderScan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken);
    }
}
