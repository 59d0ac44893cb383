/*
 * Declares the asynchronous scan, consider-scan, clean and preparation steps over trees of trash
 * group models. Scan and ConsiderScan take both a cancellation token and a pause token. Clean
 * works from a finished ScannerResult under an inspector.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.Interfaces
{
    public interface IFlashScannerMiddlewareService
    {
        Task<ScannerResult> Scan(string userName, IEnumerable<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken);

        Task<CleanerResult> Clean(ScannerResult scannerResult, string userName, IFlashScannerInspector flashScannerInspector, bool isFake = false);

        Task<ConsiderScannerResults> ConsiderScan(string userName, IEnumerable<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken);

        /// <summary>
        /// The result has the same type as the models that Scan and ConsiderScan take.
        /// </summary>
        Task<IEnumerable<TrashGroupScannerModel>> PrepareDataForCoreScanning(CancellationToken cancellationToken, PauseToken pauseToken);
    }
}
