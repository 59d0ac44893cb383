/*
 * Passes scan, preliminary scan and clean requests from upper layers straight to the scanner core.
 * It also builds the scanner models a scan needs from data the provider loads. The types chain
 * together: PrepareDataForCoreScanning yields group models, Scan or ConsiderScan takes them, and
 * Clean takes the ScannerResult that Scan returns. The service keeps no state beyond its three
 * injected dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.DataProvider;
using Alvario.Modules.MyComputer.Core.Interfaces;
using System.Threading;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;

namespace Alvario.Modules.MyComputer.Core.Services
{
	/// <summary>
	/// Посредник между ядром flashScanner и источником данных. На его основе лежит паттерн медиатор.
	/// В общем исключает применения ядерных интерфейсов в вышестоящих слоях.
	/// Сервис временный и уже сейчас, на этапе разработки, становится прокладкой, из-за того, что логика анализа / очистки реализована сейчас в ядре.
	/// </summary>
	public class FlashScannerMiddlewareService : IFlashScannerMiddlewareService
	{
		private readonly IFlashScannerCore flashScannerCore;
		private readonly IFlashScannerDataProvider flashScannerDataProvider;
		private readonly IMyComputerLogger logger;

		public FlashScannerMiddlewareService(IFlashScannerDataProvider flashScannerDataProvider, IFlashScannerCore flashScannerCore, IMyComputerLogger logger)
		{
			this.flashScannerDataProvider = flashScannerDataProvider;
			this.flashScannerCore = flashScannerCore;
			this.logger = logger;
		}

		public async Task<ScannerResult> Scan(string userName, IEnumerable<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken)
		{
			// ToList enumerates the models once, so a lazy sequence is materialised before the
			// core starts, and a null argument throws ArgumentNullException.
			return await this.flashScannerCore.Scan(userName, trashGroupScannerModels.ToList(), cancellationToken, pauseToken);
		}

		public async Task<CleanerResult> Clean(ScannerResult scannerResult, string userName, IFlashScannerInspector flashScannerInspector, bool isFake = false)
		{
			// The core takes the user name first; isFake is forwarded unchanged and defaults to
			// false.
			return await this.flashScannerCore.Clean(userName, scannerResult, flashScannerInspector, isFake);
		}

		public async Task<ConsiderScannerResults> ConsiderScan(string userName, IEnumerable<TrashGroupScannerModel> trashGroupScannerModels, CancellationToken cancellationToken, PauseToken pauseToken)
		{
			return await this.flashScannerCore.ConsiderScan(userName, trashGroupScannerModels.ToList(), cancellationToken, pauseToken);
		}

		public async Task<IEnumerable<TrashGroupScannerModel>> PrepareDataForCoreScanning(CancellationToken cancellationToken, PauseToken pauseToken)
		{
			// Both loads start before either is awaited, so they run concurrently.
			var trashGroupsTask = this.flashScannerDataProvider.LoadTrashGroupsAsync();
			var trashDataSourcesTask = this.flashScannerDataProvider.LoadTrashDataSourcesAsync();

			// WhenAll rethrows if either load fails; after it completes, reading Result no longer
			// blocks.
			await Task.WhenAll(trashGroupsTask, trashDataSourcesTask);

			var trashGroups = new List<Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup>(trashGroupsTask.Result);
			var trashDataSources = new List<Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource>(trashDataSourcesTask.Result);

			// A new mapper is made for each call to turn groups and data sources into scanner
			// models, honouring the same cancellation and pause tokens.
			return await new TrashItemsToScannerModelsMapper().MapTrashItemsToScannerModels(trashGroups, trashDataSources, cancellationToken, pauseToken);
		}
	}
}
