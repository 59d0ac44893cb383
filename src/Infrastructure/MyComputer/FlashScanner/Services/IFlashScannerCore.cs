/*
 * Declares the asynchronous scan, consider-scan and clean of a list of trash groups for one user.
 * Both scans can be cancelled and paused through the tokens passed in.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.Services
{
    public interface IFlashScannerCore
    {
        Task<ScannerResult> Scan(string userName, List<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken);

        Task<ConsiderScannerResults> ConsiderScan(string userName, List<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken);

        /// <summary>
        /// Works from the result of an earlier Scan, not from the groups, and takes an inspector
        /// for the run.
        /// </summary>
        Task<CleanerResult> Clean(string userName, ScannerResult scannerResult, IFlashScannerInspector flashScannerInspector, bool isFake);
    }
}
