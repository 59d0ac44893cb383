/*
 * Joins the scanner module over a definitions file written into the test's folder and runs scans
 * and cleans as user "user". One ignore list controller is handed to the recycle bin action, the
 * core and the service, so entries added through Service change what later scans find. Files and
 * PathResults flatten a scan result into sorted file names, and two nested classes replace the
 * activation check and the recycle bin location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.Logging.Loggers;
using Alvario.Modules.MyComputer.Core;
using Alvario.Modules.MyComputer.Core.DataProvider;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ScannerChain;
using Alvario.Modules.MyComputer.Core.Services;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.Services;

namespace Alvario.Modules.MyComputer.Tests
{
    /// <summary>
    /// The module joined as the program joins it, over a definitions file of the test's own. The
    /// groups are System, Logs under System, and Apps; {root} in the data sources stands for the
    /// test's folder. The recycle bin is the folder Bin in it.
    /// </summary>
    internal sealed class ScannerTestBed : IDisposable
    {
        /// <summary>
        /// Logs names System as its parent, which makes it the only nested group.
        /// </summary>
        private const string Groups = "<TrashGroup Key='System' Name='System' /><TrashGroup Key='Logs' Name='Logs' Parent='System' /><TrashGroup Key='Apps' Name='Apps' />";

        public ScannerTestBed(string dataSources)
        {
            // Folder and Controller are set by their initializers before this body runs, so both
            // can be used here.
            File.WriteAllText(this.Folder.Path("definitions.xml"), "<FlashScannerDefinitions>" + Groups + dataSources.Replace("{root}", this.Folder.Root) + "</FlashScannerDefinitions>");
            var logger = MyComputerLogger.Current;
            var eventWrapper = new ScannerActionEventWrapper();
            var recycleBin = new TestRecycleBinScannerAction(eventWrapper, this.Controller, this.Folder.Path("Bin"));
            var core = new FlashScannerCore(logger, eventWrapper, this.Controller, new EnvironmentVariablesParser(), recycleBin);
            var middleware = new FlashScannerMiddlewareService(new XmlFlashScannerDataProvider(this.Folder.Path("definitions.xml")), core, logger);
            this.Service = new FlashScannerService(middleware, logger, eventWrapper, this.Controller);
        }

        public TestFolder Folder { get; } = new TestFolder();

        public ScannerIgnoreListController Controller { get; } = new ScannerIgnoreListController();

        public FlashScannerService Service { get; }

        /// <summary>
        /// Model is used only by Clean, where it backs the inspector.
        /// </summary>
        public FlashScannerModel Model { get; } = new FlashScannerModel();

        public static List<string> Files(ScannerResult scannerResult)
        {
            // Takes the files of every found item in every path result by full name, sorted so
            // that assertions do not depend on scan order.
            return PathResults(scannerResult.TrashGroupScannerResults).SelectMany(item => item.FlatCleanFiles()).Select(file => file.FullName).OrderBy(file => file).ToList();
        }

        public static IEnumerable<TrashPathScannerResult> PathResults(IEnumerable<TrashGroupScannerResult> trashGroupScannerResults)
        {
            // Recurses into nested groups before taking the group's own data sources, so every
            // level of the tree is reached.
            return trashGroupScannerResults.SelectMany(group => PathResults(group.TrashGroupScannerResults).Concat(group.TrashDataSourceScannerResults.SelectMany(item => item.TrashPathScannerResults)));
        }

        public Task<ScannerResult> Scan(PauseToken pauseToken = default(PauseToken), CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.Service.ExecuteScan("user", pauseToken, cancellationToken);
        }

        public Task<CleanerResult> Clean(ScannerResult scannerResult, IMyComputerActivationInspector activationInspector, bool isFake = false)
        {
            // StartClean is called on the inspector before the clean is started with it.
            var inspector = new FlashScannerInspector(this.Model, activationInspector);
            inspector.StartClean();
            return this.Service.ExecuteClean(scannerResult, "user", inspector, isFake);
        }

        public void Dispose()
        {
            this.Folder.Dispose();
        }

        /// <summary>
        /// Agrees to the given number of proposals, then refuses.
        /// </summary>
        internal class TestActivationInspector : IMyComputerActivationInspector
        {
            private int allowedProposals;

            public TestActivationInspector(int allowedProposals = int.MaxValue)
            {
                this.allowedProposals = allowedProposals;
            }

            public Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

            public Task<bool> ProposeCleanSomething(long size, long count)
            {
                // Post-decrement grants exactly the given number. With 1, the first call sees 1 >
                // 0 and agrees; later calls see 0 or less and refuse.
                return Task.FromResult(this.allowedProposals-- > 0);
            }
        }

        private class TestRecycleBinScannerAction : RecycleBinScannerAction
        {
            private readonly string recycleBinDirectory;

            public TestRecycleBinScannerAction(IScannerActionEventWrapper actionEventWrapper, IScannerIgnoreListController scannerIgnoreListController, string recycleBinDirectory)
                : base(MyComputerLogger.Current, actionEventWrapper, scannerIgnoreListController)
            {
                this.recycleBinDirectory = recycleBinDirectory;
            }

            /// <summary>
            /// Returns the test's Bin folder as the only recycle bin directory, whatever the user
            /// name.
            /// </summary>
            public override IEnumerable<string> GetRecycleBinDirectories(string userName)
            {
                return new[] { this.recycleBinDirectory };
            }
        }
    }
}
