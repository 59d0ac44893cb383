/*
 * Builds one scanner core, middleware service and scanner service over a shared event wrapper and
 * ignore list controller, then runs a single scan and clean from the console. The inspector's
 * StartScan and FinishScan calls bracket the scan, and StartClean and FinishClean bracket the
 * clean. The inspector's pause and cancellation tokens are handed to the scan. The scan result
 * then feeds the tree printout, the process list and the clean.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Data.UserListsData;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Modules.Logging.Loggers;
using Alvario.Modules.MyComputer.Core;
using Alvario.Modules.MyComputer.Core.DataProvider;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ScannerChain;
using Alvario.Modules.MyComputer.Core.Services;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Alvario.Modules.MyComputer.ViewModel.Factory;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.Example
{
    /// <summary>
    /// Joins the module as its program does, scans the definitions file of the first argument (the
    /// shipped one when there is none), prints what it found and then cleans it.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // With no argument the file is looked for beside the executable, in the application
            // base directory, not in the current working directory.
            var definitionsFilePath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlashScannerDefinitions.xml");
            var logger = MyComputerLogger.Current;
            Console.WriteLine($"Ignore list: {UserLists.Current.ScannerIgnoreList.Count} entries in {UserLists.FilePath}");
            var eventWrapper = new ScannerActionEventWrapper();
            var scannerIgnoreListController = new ScannerIgnoreListController();
            var flashScannerCore = new FlashScannerCore(logger, eventWrapper, scannerIgnoreListController, new EnvironmentVariablesParser());
            var middlewareService = new FlashScannerMiddlewareService(new XmlFlashScannerDataProvider(definitionsFilePath), flashScannerCore, logger);
            var flashScannerService = new FlashScannerService(middlewareService, logger, eventWrapper, scannerIgnoreListController);
            var flashScannerInspector = new FlashScannerInspector(new FlashScannerModel(), new MyComputerActivationInspector());
            // Filled by the inspector's callback; it stays null when no answer comes, and the last
            // line then prints no answer.
            ActivationInspectorCallBack? activationAnswer = null;
            flashScannerInspector.InspectorCallBack = callBack => activationAnswer = callBack;
            flashScannerService.OnCurrentPathChanged += (sender, e) => Console.WriteLine($"Scanning {e.ScannerMessage}");
            flashScannerService.OnScanningProgressChanged += (sender, e) => Console.WriteLine($"Progress {e.ProgressValue:0}%");

            flashScannerInspector.StartScan();
            // Result blocks Main until the scan task ends, and rethrows a failure wrapped in an
            // AggregateException.
            var scannerResult = flashScannerService.ExecuteScan(Environment.UserName, flashScannerInspector.GetPauseToken(), flashScannerInspector.GetCancellationToken()).Result;
            flashScannerInspector.FinishScan();

            var treeModel = new ScannerResultTreeModel();
            // The factory's view models are copied into the tree model so that GetChildren can
            // walk them from the roots down.
            foreach (var trashItemViewModel in new ScanResultToViewModelFactory().CreateTrashItemViewModels(scannerResult))
            {
                treeModel.ScannerResultViewModels.Add(trashItemViewModel);
            }

            Console.WriteLine($"Found {scannerResult.Count} files, {scannerResult.Size} bytes:");
            // A null parent asks for the top-level items; depth 1 indents them by two spaces.
            PrintTree(treeModel, null, 1);
            // Each keeper names a bundle of processes for the found items, printed by process name
            // before the clean starts.
            foreach (var processesBundleKeeper in flashScannerService.GetProcessesBundleKeepers(scannerResult))
            {
                Console.WriteLine($"Close first for {processesBundleKeeper.ProcessesBundleInfo.Name}: {string.Join(", ", processesBundleKeeper.ProcessesBundleInfo.Processes.Select(process => process.ProcessName))}");
            }

            flashScannerInspector.StartClean();
            var cleanerResult = flashScannerService.ExecuteClean(scannerResult, Environment.UserName, flashScannerInspector).Result;
            flashScannerInspector.FinishClean();
            Console.WriteLine($"Cleaned {cleanerResult.Count} files, {cleanerResult.Size} bytes; activation: {activationAnswer?.ToString() ?? "no answer"}");
        }

        /// <summary>
        /// Prints each child of parent and recurses into it, indenting two spaces per depth: depth
        /// 1 gives two spaces, depth 3 gives six.
        /// </summary>
        private static void PrintTree(ScannerResultTreeModel treeModel, object parent, int depth)
        {
            foreach (TrashItemViewModel trashItemViewModel in treeModel.GetChildren(parent))
            {
                Console.WriteLine($"{new string(' ', depth * 2)}{trashItemViewModel.Name}: {trashItemViewModel.Size} bytes, {trashItemViewModel.Count} files");
                PrintTree(treeModel, trashItemViewModel, depth + 1);
            }
        }
    }
}
