/*
 * Runs the flash scanner service end to end through ScannerTestBed, which builds it from
 * TrashDataSource XML in which {root} stands for the folder behind bed.Folder. Each test creates
 * files, scans and then checks the result tree, the events or a clean. Together they cover
 * grouping by the Group attribute, wildcard, extension and regex path rules, exclusions, real,
 * fake and refused cleans, the restore point, recycle bin and language chain steps, process
 * keepers, and pausing, stopping and cancelling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Common.Helper.RestorePoints;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class FlashScannerServiceTests
    {
        /// <summary>
        /// Every file anywhere under Temp counts, since subfolders are searched; this path is worth
        /// 30 units of progress.
        /// </summary>
        private const string TemporaryFiles = "<TrashDataSource Key='Temp' Name='Temporary files'><TrashPath Group='System' DirectoryPath='{root}/Temp' FileExtension='*' IsSearchInSubDirectories='true' UnitsOfTime='30' /></TrashDataSource>";
        /// <summary>
        /// The * segment makes each direct subfolder of Logs a path of its own. Only .log files
        /// count, and the path is worth 10 units.
        /// </summary>
        private const string LogFiles = "<TrashDataSource Key='LogFiles' Name='Log files'><TrashPath Group='Logs' DirectoryPath='{root}/Logs/*' FileExtension='*.log' UnitsOfTime='10' /></TrashDataSource>";

        [Fact]
        public void ScanGivesTheTreeAndReportsItsProgress()
        {
            using (var bed = new ScannerTestBed(TemporaryFiles + LogFiles))
            {
                bed.Folder.CreateFile("Temp/a.tmp", 100);
                bed.Folder.CreateFile("Temp/sub/b.tmp", 50);
                bed.Folder.CreateFile("Logs/one/app.log", 7);
                var folders = new List<string>();
                var sizes = new List<long>();
                var progress = new List<double>();
                bed.Service.OnCurrentPathChanged += (sender, e) => folders.Add(e.ScannerMessage);
                bed.Service.OnScanningSizeChanged += (sender, e) => sizes.Add(e.Size);
                bed.Service.OnScanningProgressChanged += (sender, e) => progress.Add(e.ProgressValue);

                var scannerResult = bed.Scan().Result;

                // The Logs group shows up as a child of System rather than as a second top-level
                // group, so System's totals include its file: 100 + 50 + 7 = 157 bytes in 3 files.
                var system = scannerResult.TrashGroupScannerResults.Single();
                Assert.Equal("System", system.Name);
                Assert.Equal(157, system.Size);
                Assert.Equal(3, system.Count);
                var logs = system.TrashGroupScannerResults.Single();
                Assert.Equal("Log files", logs.TrashDataSourceScannerResults.Single().Name);
                var temporaryFiles = system.TrashDataSourceScannerResults.Single().TrashPathScannerResults.Single().TrashPathRemains.Single();
                // The files under Temp, including the one in sub, form one remain named after Temp
                // itself.
                Assert.Equal(bed.Folder.Path("Temp"), temporaryFiles.Name);
                Assert.Equal(new[] { 100L, 50L }, temporaryFiles.CleanFiles.OrderBy(file => file.FullName).Select(file => file.Size));
                // A current path event is raised for each folder with matches: the expanded
                // Logs/one comes before Temp.
                Assert.Equal(new[] { bed.Folder.Path("Logs/one"), bed.Folder.Path("Temp") }, folders);
                // The last size reported is the running total of 157 bytes.
                Assert.Equal(157, sizes.Last());
                // Progress counts units: the log path's 10 of 40 gives 25, and the temp path's 30
                // brings it to 100.
                Assert.Equal(new[] { 25d, 100d }, progress);
            }
        }

        [Fact]
        public void AMissingFolderGivesNothing()
        {
            using (var bed = new ScannerTestBed(TemporaryFiles))
            {
                // With no Temp folder created, the scan yields no group at all, not an empty one.
                Assert.Empty(bed.Scan().Result.TrashGroupScannerResults);
            }
        }

        [Fact]
        public void ATwoStarsPathSearchedInSubFoldersTakesEachFileOnce()
        {
            using (var bed = new ScannerTestBed("<TrashDataSource Key='Temp' Name='Temporary files'><TrashPath Group='System' DirectoryPath='{root}/Temp/**' FileExtension='*' IsSearchInSubDirectories='true' /></TrashDataSource>"))
            {
                var files = new[] { bed.Folder.CreateFile("Temp/a.tmp", 20), bed.Folder.CreateFile("Temp/sub/deeper/f.tmp", 10) };

                var scannerResult = bed.Scan().Result;

                Assert.Equal(files.OrderBy(file => file), ScannerTestBed.Files(scannerResult));
                Assert.Equal(30, scannerResult.Size);
                // The remain is named after Temp, not after the expanded subfolders.
                Assert.Equal(bed.Folder.Path("Temp"), ScannerTestBed.PathResults(scannerResult.TrashGroupScannerResults).Single().TrashPathRemains.Single().Name);
                // A fake clean counts 20 + 10 = 30 bytes in 2 files.
                var cleanerResult = bed.Clean(scannerResult, new ScannerTestBed.TestActivationInspector(), true).Result;
                Assert.Equal(2, cleanerResult.Count);
                Assert.Equal(30, cleanerResult.Size);
            }
        }

        [Fact]
        public void CleanDeletesTheFilesAndReportsTheOnesItCannot()
        {
            using (var bed = new ScannerTestBed(TemporaryFiles))
            {
                var kept = bed.Folder.CreateFile("Temp/a.tmp", 100);
                var deleted = bed.Folder.CreateFile("Temp/b.tmp", 300);
                var scannerResult = bed.Scan().Result;
                // Putting a folder with the same name in place of the scanned file makes its
                // delete fail while the path still exists.
                File.Delete(kept);
                Directory.CreateDirectory(kept);
                var progress = new List<double>();
                bed.Service.OnCleaningProgressChanged += (sender, e) => progress.Add(e.ProgressValue);

                var cleanerResult = bed.Clean(scannerResult, new ScannerTestBed.TestActivationInspector()).Result;

                Assert.False(File.Exists(deleted));
                // Only b.tmp's 300 bytes count as cleaned; the failed file is reported by its full
                // name instead.
                Assert.Equal(300, cleanerResult.Size);
                Assert.Equal(1, cleanerResult.Count);
                Assert.Equal(kept, cleanerResult.FailedToDeleteFileModels.Single().FailderToDeleteFiles.Single().FullName);
                // Cleaning progress ends at 100 even though one file failed.
                Assert.Equal(100, progress.Last());
            }
        }

        [Fact]
        public void FakeCleanCountsAndDeletesNothing()
        {
            using (var bed = new ScannerTestBed(TemporaryFiles))
            {
                var file = bed.Folder.CreateFile("Temp/a.tmp", 100);

                // The fake clean counts the file but leaves it on disk.
                var cleanerResult = bed.Clean(bed.Scan().Result, new ScannerTestBed.TestActivationInspector(), true).Result;

                Assert.True(File.Exists(file));
                Assert.Equal(1, cleanerResult.Count);
                Assert.Equal(100, cleanerResult.Size);
            }
        }

        [Fact]
        public void CleanStopsWhenTheInspectorSaysNo()
        {
            using (var bed = new ScannerTestBed(TemporaryFiles))
            {
                var files = new[] { bed.Folder.CreateFile("Temp/a.tmp"), bed.Folder.CreateFile("Temp/b.tmp") };
                var scannerResult = bed.Scan().Result;
                var activationInspector = new MyComputerActivationInspector();
                ActivationInspectorCallBack? callBack = null;
                activationInspector.InspectorCallBack = value => callBack = value;

                // MyComputerActivationInspector refuses every proposal, so nothing is deleted and
                // the limit callback fires.
                Assert.Equal(0, bed.Clean(scannerResult, activationInspector).Result.Count);
                Assert.All(files, file => Assert.True(File.Exists(file)));
                Assert.Equal(ActivationInspectorCallBack.ActivationLimitReached, callBack);

                // The same scan result is reused with an inspector built with 2; exactly one of
                // the two files is cleaned and the other stays.
                Assert.Equal(1, bed.Clean(scannerResult, new ScannerTestBed.TestActivationInspector(2)).Result.Count);
                Assert.Single(files, File.Exists);
            }
        }

        [Fact]
        public void RestorePointsAllButTheNewestAreFoundAndRemoved()
        {
            // Restore points are read from the folder named in
            // RestorePointUtilities.RestorePointsDirectoryVariable. Each numbered subfolder is one
            // point, named by the text of its description.txt.
            using (var bed = new ScannerTestBed("<TrashDataSource Key='RestorePoints' Name='Restore points'><TrashPath Group='System' DirectoryPath='RestorePoints' ActionKey='RestorePointsScannerAction' /></TrashDataSource>"))
            {
                foreach (var sequenceNumber in new[] { "1", "2", "3" })
                {
                    bed.Folder.CreateFile($"Restore/{sequenceNumber}/data", 10);
                    File.WriteAllText(bed.Folder.Path($"Restore/{sequenceNumber}/description.txt"), "Point " + sequenceNumber);
                }

                Environment.SetEnvironmentVariable(RestorePointUtilities.RestorePointsDirectoryVariable, bed.Folder.Path("Restore"));
                try
                {
                    var scannerResult = bed.Scan().Result;
                    var remains = ScannerTestBed.PathResults(scannerResult.TrashGroupScannerResults).Single().TrashPathRemains;
                    // Point 3, the newest, is left out, so only points 1 and 2 become remains.
                    Assert.Equal(new[] { "Point 1", "Point 2" }, remains.Select(remain => remain.Name).OrderBy(name => name));

                    // Removing point 1 after the scan makes its removal fail. It is reported by
                    // its description, while point 2 is removed and point 3 stays.
                    Directory.Delete(bed.Folder.Path("Restore/1"), true);
                    var cleanerResult = bed.Clean(scannerResult, new ScannerTestBed.TestActivationInspector()).Result;
                    Assert.Equal(new[] { "3" }, Directory.GetDirectories(bed.Folder.Path("Restore")).Select(Path.GetFileName));
                    Assert.Equal(1, cleanerResult.Count);
                    Assert.Equal("Point 1", cleanerResult.FailedToDeleteFileModels.Single().FailderToDeleteFiles.Single().FullName);
                }
                finally
                {
                    // The variable is cleared in finally so that later tests do not see this
                    // folder.
                    Environment.SetEnvironmentVariable(RestorePointUtilities.RestorePointsDirectoryVariable, null);
                }
            }
        }

        [Fact]
        public void RecycleBinFilesAreFoundAndDeletedButDesktopIni()
        {
            // With no DirectoryPath, the recycle bin step takes its files from the test folder's
            // Bin. The $R entries are taken, including a file inside a $R folder, while
            // desktop.ini is not.
            using (var bed = new ScannerTestBed("<TrashDataSource Key='RecycleBin' Name='Recycle bin'><TrashPath Group='System' ActionKey='RecycleBinScannerAction' /></TrashDataSource>"))
            {
                var files = new[] { bed.Folder.CreateFile("Bin/$R1.txt"), bed.Folder.CreateFile("Bin/$R2/inner.txt") };
                var desktopIni = bed.Folder.CreateFile("Bin/desktop.ini");

                var scannerResult = bed.Scan().Result;
                Assert.Equal(files.OrderBy(file => file), ScannerTestBed.Files(scannerResult));

                bed.Clean(scannerResult, new ScannerTestBed.TestActivationInspector()).Wait();
                Assert.All(files, file => Assert.False(File.Exists(file)));
                Assert.True(File.Exists(desktopIni));
            }
        }

        [Fact]
        public void ARefusedCleanLeavesTheRecycleBinFolderInPlace()
        {
            // Here DirectoryPath points at an unrelated folder, and a refused clean must leave
            // that folder untouched.
            using (var bed = new ScannerTestBed("<TrashDataSource Key='RecycleBin' Name='Recycle bin'><TrashPath Group='System' DirectoryPath='{root}/victim' ActionKey='RecycleBinScannerAction' /></TrashDataSource>"))
            {
                bed.Folder.CreateFile("Bin/$R1.txt");
                var victim = bed.Folder.CreateFile("victim/keep.txt");
                var activationInspector = new MyComputerActivationInspector();
                ActivationInspectorCallBack? callBack = null;
                activationInspector.InspectorCallBack = value => callBack = value;

                bed.Clean(bed.Scan().Result, activationInspector).Wait();

                Assert.True(File.Exists(victim));
                Assert.Equal(ActivationInspectorCallBack.ActivationLimitReached, callBack);
            }
        }

        [Fact]
        public void LanguageFilesAreFoundThroughTheConsideredFolders()
        {
            using (var bed = new ScannerTestBed("<TrashDataSource Key='Languages' Name='Languages'><TrashPath Group='System' DirectoryPath='{root}/Lang' FileExtension='*.mo' ActionKey='LanguageScannerAction' /></TrashDataSource>"))
            {
                var file = bed.Folder.CreateFile("Lang/de.mo");

                var pathResult = ScannerTestBed.PathResults(bed.Scan().Result.TrashGroupScannerResults).Single();

                // The language step records the folder it considered in ScanFolder, and the .mo
                // file is found through that folder.
                Assert.Equal(new[] { bed.Folder.Path("Lang") }, pathResult.TrashPathScannerModel.ScanFolder);
                Assert.Equal(file, pathResult.FlatCleanFiles().Single().FullName);
            }
        }

        [Fact]
        public void OnlyDataSourcesWhoseHoldersMustCloseGiveKeepers()
        {
            // Only Editor sets IsTerminateHolderProcess, so only it yields a keeper, and its
            // Process element becomes the bundle.
            using (var bed = new ScannerTestBed(TemporaryFiles + "<TrashDataSource Key='Editor' Name='Editor'><Process Name='gedit' /><TrashPath Group='Apps' DirectoryPath='{root}/Editor' FileExtension='*' IsTerminateHolderProcess='true' /></TrashDataSource>"))
            {
                bed.Folder.CreateFile("Temp/a.tmp");
                bed.Folder.CreateFile("Editor/cache");

                var keeper = bed.Service.GetProcessesBundleKeepers(bed.Scan().Result).Single();

                Assert.Equal("Editor", keeper.ProcessesBundleInfo.Name);
                Assert.Equal("gedit", keeper.ProcessesBundleInfo.Processes.Single().ProcessName);
            }
        }

        [Fact]
        public void APausedScanWaitsAndAStoppedOneReturnsWhatItFound()
        {
            using (var bed = new ScannerTestBed(LogFiles))
            {
                bed.Folder.CreateFile("Logs/one/a.log");
                bed.Folder.CreateFile("Logs/two/b.log");
                // The inspector is paused before the scan starts, so the scan cannot finish within
                // 300 ms.
                var inspector = new FlashScannerInspector(bed.Model, new MyComputerActivationInspector());
                inspector.StartScan();
                inspector.Pause();

                var scan = bed.Scan(inspector.GetPauseToken(), inspector.GetCancellationToken());
                Assert.False(scan.Wait(300));
                // After resuming, the first path event stops the run, so only the first folder's
                // file comes back.
                bed.Service.OnCurrentPathChanged += (sender, e) => inspector.Stop();
                inspector.Resume();

                Assert.Single(ScannerTestBed.Files(scan.Result));
            }
        }

        [Fact]
        public void PathRulesChooseTheFiles()
        {
            // In Ext only direct .tmp files count. In Rx the regex needs digits after app and
            // subfolders are searched, except the excluded skip folder.
            var dataSource = "<TrashDataSource Key='Rules' Name='Rules'>"
                             + "<TrashPath Group='System' DirectoryPath='{root}/Ext' FileExtension='*.tmp' />"
                             + "<TrashPath Group='System' DirectoryPath='{root}/Rx' FileNameRegEx='^app\\d+\\.log$' IsSearchInSubDirectories='true'><ExcludePath DirectoryPath='{root}/Rx/skip' /></TrashPath>"
                             + "</TrashDataSource>";
            using (var bed = new ScannerTestBed(dataSource))
            {
                var found = new[] { bed.Folder.CreateFile("Ext/a.tmp"), bed.Folder.CreateFile("Rx/app1.log"), bed.Folder.CreateFile("Rx/sub/app2.log") };
                // These four must be skipped: b.log has the wrong extension, c.tmp lies in a
                // subfolder that is not searched, app.log has no digits, and app3.log is under the
                // excluded folder.
                bed.Folder.CreateFile("Ext/b.log");
                bed.Folder.CreateFile("Ext/sub/c.tmp");
                bed.Folder.CreateFile("Rx/app.log");
                bed.Folder.CreateFile("Rx/skip/app3.log");

                Assert.Equal(found.OrderBy(file => file), ScannerTestBed.Files(bed.Scan().Result));
                // A token that is already cancelled gives a result with no groups.
                Assert.Empty(bed.Scan(default(PauseToken), new CancellationToken(true)).Result.TrashGroupScannerResults);
            }
        }
    }
}
