/*
 * Sits between callers and the flash scanner core. PrepareDataForCoreScanning loads trash groups
 * and data sources from the data provider and maps them into scanner models. Callers pass those
 * models to Scan or ConsiderScan, and a ScannerResult from Scan can be handed to Clean. Each scan
 * and clean call is forwarded to the injected core, and the class keeps no state beyond its three
 * injected dependencies.
 */
namespace Alvario.Modules.MyComputer.Core;


using Alvario.Modules.MyComputer.Core.DataProvider;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.TaskUtilities;
using Task = System.Threading.Tasks.Task;


public class FlashScannerMiddleware
{
    private readonly IFlashScannerDataProvider flashScannerDataProvider;
    private readonly IFlashScannerCore flashScannerCore;
    private readonly IMyComputerLogger logger;


    public FlashScannerMiddleware(IFlashScannerDataProvider flashScannerDataProvider, IFlashScannerCore flashScannerCore, IMyComputerLogger logger)
    {
        this.flashScannerDataProvider = flashScannerDataProvider;
        this.flashScannerCore = flashScannerCore;
        this.logger = logger;
    }


    /// <summary> Runs scanner for the current Windows user
    /// </summary>
    public async Task<ScannerResult> Scan(
        string userName,
        IEnumerable<TrashGroupScannerModel> trashGroupScannerModels,
        CancellationToken cancellationToken = default,
        PauseToken pauseToken = default)
    {
        // The userName argument is not used here: the core receives Environment.UserName, the
        // account running this process. ToList enumerates the models once so the core gets a
        // concrete list.
        return await this.flashScannerCore.Scan(Environment.UserName, trashGroupScannerModels.ToList(), cancellationToken, pauseToken);
    }
    
    
    /// <summary> Method executes scanner for the current Windows user without call Clean method internal, and returns ConsiderScannerResults
    /// </summary>
    public async Task<ConsiderScannerResults> ConsiderScan(
        string userName,
        IEnumerable<TrashGroupScannerModel> trashGroupScannerModels,
        CancellationToken cancellationToken = default,
        PauseToken pauseToken = default)
    {
        // As in Scan, Environment.UserName is passed in place of the supplied userName.
        return await this.flashScannerCore.ConsiderScan(Environment.UserName, trashGroupScannerModels.ToList(), cancellationToken, pauseToken);
    }
    
    
   /// <summary> Runs cleaner
   /// </summary>
   public async Task<CleanerResult> Clean(ScannerResult scannerResult, string userName, IFlashScannerInspector flashScannerInspector)
   {
       // Unlike the scan methods, Clean forwards the caller's userName unchanged.
       return await this.flashScannerCore.Clean(userName, scannerResult, flashScannerInspector, false);
   }

    /// <summary> Prepare data for running scanner. gets details from data provider.
    /// </summary>
    public async Task<IEnumerable<TrashGroupScannerModel>> PrepareDataForCoreScanning(
        CancellationToken cancellationToken = default,
        PauseToken pauseToken = default)
    {
        // Both loads are started before either is awaited, so they run concurrently.
        Task<IEnumerable<TrashGroup>> trashGroupsTask = this.flashScannerDataProvider.LoadTrashGroupsAsync();

        Task<IEnumerable<TrashDataSource>> trashDataSourcesTask = flashScannerDataProvider.LoadTrashDataSourcesAsync();

        // If either load fails, WhenAll rethrows its exception here, before any Result is read.
        await Task.WhenAll(trashGroupsTask, trashDataSourcesTask);

        // Result does not block because both tasks have already finished at this point.
        List<TrashGroup> trashGroups = new List<TrashGroup>(trashGroupsTask.Result);

        List<TrashDataSource> trashDataSources = new List<TrashDataSource>(trashDataSourcesTask.Result);

        // The cancellation and pause tokens reach only this mapping step, not the two loads above.
        return await new TrashItemsToScannerModelsMapper().MapTrashItemsToScannerModels(
            trashGroups,
            trashDataSources,
            cancellationToken,
            pauseToken);
    }
}
