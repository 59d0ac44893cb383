/*
 * Forms the base of a chain of steps over trash paths. Each step uses CanHandleRequest to claim a
 * model or result; otherwise it passes Scan, Clean or ConsiderScan to its Successor. A step with
 * no successor returns an empty result. The shared default scan expands a directory pattern into
 * folders and lists files by extension, subfolder option and name regex. It drops excluded and
 * ignored files and reports one remain per folder through the event wrapper. The shared default
 * clean walks the scan's flat file list and deletes each file, or fakes the delete, under the
 * inspector's control. It collects the failed files under the data source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.PathParser;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels;
using Alvario.Modules.MyComputer.Core.ScannerModels;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    /// <summary>
    /// A step of the scanner chain: it handles the trash paths whose action key it claims and hands
    /// the others to its successor. The default scan and clean work on plain files.
    /// </summary>
    public abstract class ScannerAction : IScannerActionChain
    {
        protected ScannerAction(IMyComputerLogger logger, IScannerActionEventWrapper actionEventWrapper, IScannerIgnoreListController scannerIgnoreListController)
        {
            this.Logger = logger;
            this.ActionEventWrapper = actionEventWrapper;
            this.ScannerIgnoreListController = scannerIgnoreListController;
            // Each step starts with its own parser. Subclasses may replace it through the
            // protected setter, as DefaultScannerAction does.
            this.EnvironmentVariablesParser = new EnvironmentVariablesParser();
        }

        protected IMyComputerLogger Logger { get; }

        protected IScannerActionEventWrapper ActionEventWrapper { get; }

        protected IScannerIgnoreListController ScannerIgnoreListController { get; }

        protected IEnvironmentVariablesParser EnvironmentVariablesParser { get; set; }

        /// <summary>
        /// This is null until SetSuccessor is called. A null successor marks the end of the chain.
        /// </summary>
        protected IScannerActionChain Successor { get; private set; }

        public abstract TrashPathScannerResult Scan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken);

        public abstract CleanerResult Clean(string userName, TrashPathScannerResult trashPathScannerResult, IFlashScannerInspector flashScannerInspector, bool isFake = false);

        public abstract ConsiderScannerResults ConsiderScan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken);

        public void SetSuccessor(IScannerActionChain successor)
        {
            this.Successor = successor;
        }

        protected abstract bool CanHandleRequest(TrashPathScannerModel pathScannerModel);

        protected abstract bool CanHandleRequest(TrashPathScannerResult trashPathScannerResult);

        protected bool CanHandleByActionKey(string actionKey, TrashPathScannerModel pathScannerModel)
        {
            // The comparison is ordinal and case-sensitive. Two null keys also count as equal.
            return string.Equals(pathScannerModel.TrashPath.ActionKey, actionKey);
        }

        protected bool CanHandleByActionKey(string actionKey, TrashPathScannerResult trashPathScannerResult)
        {
            return string.Equals(trashPathScannerResult.TrashPath.ActionKey, actionKey);
        }

        protected TrashPathScannerResult HandleScanBySuccessor(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            // At the end of the chain, an unclaimed model yields an empty result bound to that
            // model, not an exception.
            return this.Successor == null ? new TrashPathScannerResult(pathScannerModel) : this.Successor.Scan(userName, pathScannerModel, cancellationToken, pauseToken);
        }

        protected CleanerResult HandleCleanBySuccessor(string userName, TrashPathScannerResult trashPathScannerResult, IFlashScannerInspector flashScannerInspector, bool isFake)
        {
            return this.Successor == null ? new CleanerResult() : this.Successor.Clean(userName, trashPathScannerResult, flashScannerInspector, isFake);
        }

        protected ConsiderScannerResults HandleConsiderScanBySuccessor(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            return this.Successor == null ? new ConsiderScannerResults() : this.Successor.ConsiderScan(userName, pathScannerModel, cancellationToken, pauseToken);
        }

        /// <summary>
        /// Called for each item that a fake clean would have deleted.
        /// </summary>
        protected virtual void OnFakeCleanCallback()
        {
        }

        /// <summary>
        /// Scans the folders of ScanFolder, or of the expanded DirectoryPath when ScanFolder is
        /// empty. The matching files of each folder become one remain named after the folder; a
        /// file is taken only by the first folder that finds it.
        /// </summary>
        protected TrashPathScannerResult ExecuteDefaultScan(string userName, TrashPathScannerModel pathScannerModel, CancellationToken cancellationToken, PauseToken pauseToken)
        {
            var result = new TrashPathScannerResult(pathScannerModel);
            var trashPath = pathScannerModel.TrashPath;
            // Folders stored by ConsiderScan are run through PathPatternSyntaxParser again. When
            // none are stored, the directory pattern is expanded here.
            var folders = pathScannerModel.ScanFolder.Count > 0 ? new PathPatternSyntaxParser().ExecuteSyntaxParsing(pathScannerModel.ScanFolder) : this.ExpandDirectoryPath(trashPath, userName);
            // This set is shared across all folders. With subfolder search, a file seen under both
            // a parent and a child folder is taken only by whichever folder comes first.
            var takenFiles = new HashSet<string>();
            foreach (var folder in folders)
            {
                // The loop waits on the pause token first and then checks cancellation. A cancel
                // ends the loop but still returns the remains found so far.
                pauseToken.WaitIfPausedSafe(cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                // An ignored folder is skipped before the found-path event, so listeners never see
                // it.
                if (this.ScannerIgnoreListController.GetIsItemIgnored(folder))
                {
                    continue;
                }

                this.ActionEventWrapper.RaiseFoundPath(this, folder);
                try
                {
                    // Each exclude path's files are listed with that path's own extension,
                    // subfolder and regex rules and compared case-insensitively. This set is
                    // rebuilt for every folder.
                    var excludedFiles = new HashSet<string>(trashPath.ExcludePaths.SelectMany(excludePath => this.ExpandDirectoryPath(excludePath, userName).SelectMany(excludeFolder => this.GetFiles(excludePath, excludeFolder))), StringComparer.OrdinalIgnoreCase);
                    // The && short-circuits, so takenFiles.Add runs only for a file that passed
                    // exclusion and the ignore list. ToList forces enumeration and FileInfo reads
                    // inside the try, so their errors land in the catch.
                    var files = this.GetFiles(trashPath, folder).Where(file => !excludedFiles.Contains(file) && !this.ScannerIgnoreListController.GetIsItemIgnored(file) && takenFiles.Add(file)).Select(file => new FileModel(file, new FileInfo(file).Length)).ToList();
                    // This folder-level ignore check runs after the files were listed. Its files
                    // are therefore already in takenFiles, and no later folder can take them.
                    if (files.Count == 0 || this.ScannerIgnoreListController.GetIsItemIgnored(trashPath, folder))
                    {
                        continue;
                    }

                    var trashPathRemain = new TrashPathRemain(pathScannerModel)
                    {
                        Name = folder,
                        AdditionalInfo = folder,
                        GoToSourceNavigationRule = GoToSourceNavigationRule.FromCanNavigateToSystemEntry(folder)
                    };
                    trashPathRemain.AddCleanFilesRange(files);
                    result.AddTrarshPathRemain(trashPathRemain);
                    // One size event is raised for each folder that produced files.
                    this.ActionEventWrapper.RaiseScanningSizeChanged(this, trashPathRemain.Size);
                }
                catch (Exception ex)
                {
                    // An error in one folder is logged and the scan goes on with the next folder.
                    // Such errors include an unreadable directory or an invalid FileNameRegEx,
                    // which the Regex constructor rejects.
                    this.Logger.LogError($"Exception on scanning {folder}", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the found files one by one, asking the inspector before each file and again
        /// after it; a no stops the clean. A fake clean counts the files and deletes nothing.
        /// </summary>
        protected CleanerResult ExecuteDefaultClean(string userName, TrashPathScannerResult trashPathScannerResult, IFlashScannerInspector flashScannerInspector, bool isFake)
        {
            var cleanerResult = new CleanerResult();
            var failedToDeleteFiles = new List<FileModel>();
            foreach (var file in trashPathScannerResult.FlatCleanFiles())
            {
                // The inspector is asked with size 0 and count 1 before each file; a false answer
                // ends the clean before that file. .Result blocks until the task completes.
                if (!flashScannerInspector.ProposeCleanSomething(0, 1).Result)
                {
                    break;
                }

                try
                {
                    if (!isFake)
                    {
                        File.Delete(file.FullName);
                    }
                    else
                    {
                        this.OnFakeCleanCallback();
                    }

                    // Count and size grow only after a delete that did not throw, or after a fake
                    // one.
                    cleanerResult.AddCount(1);
                    cleanerResult.AddSize(file.Size);
                    this.ActionEventWrapper.RaiseCleaningProgressChanged(this, file.Size, 1, true);
                    // The second question passes the size just cleaned; a false answer stops the
                    // clean after this file.
                    if (!flashScannerInspector.ProposeCleanSomething(file.Size, 1).Result)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failed file is kept in the list and reported with isSuccess false, and the
                    // loop goes on with the next file.
                    failedToDeleteFiles.Add(file);
                    this.ActionEventWrapper.RaiseCleaningProgressChanged(this, file.Size, 1, false);
                    this.Logger.LogError($"Exception on deleting {file.FullName}", ex);
                }
            }

            // This runs even when no file failed, and the failures are filed under the holder's
            // data source.
            cleanerResult.AddFailedToDeleteFiles(trashPathScannerResult.HolderTrashDataSourceScannerResult.TrashDataSource, failedToDeleteFiles);
            return cleanerResult;
        }

        /// <summary>
        /// The existing folders that the trash path's placeholder and wildcards stand for.
        /// </summary>
        protected IEnumerable<string> ExpandDirectoryPath(TrashPath trashPath, string userName)
        {
            // GetFullPath may return several paths for one pattern, and PathPatternSyntaxParser
            // expands each of them further into folders.
            return new PathPatternSyntaxParser().ExecuteSyntaxParsing(this.EnvironmentVariablesParser.GetFullPath(trashPath.DirectoryPath, userName));
        }

        private IEnumerable<string> GetFiles(TrashPath trashPath, string folder)
        {
            var searchOption = trashPath.IsSearchInSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // An empty FileExtension becomes "*". Any other value is used as the search pattern,
            // for example "*.tmp".
            var files = Directory.EnumerateFiles(folder, string.IsNullOrEmpty(trashPath.FileExtension) ? "*" : trashPath.FileExtension, searchOption);
            if (string.IsNullOrEmpty(trashPath.FileNameRegEx))
            {
                return files;
            }

            // The regex ignores case and is matched against the file name only. For example, with
            // "*.tmp" and "^cache", the file C:\a\cache1.tmp is tested as "cache1.tmp" and kept.
            // The filter is lazy and runs when the caller enumerates it.
            var fileNameRegex = new Regex(trashPath.FileNameRegEx, RegexOptions.IgnoreCase);
            return files.Where(file => fileNameRegex.IsMatch(Path.GetFileName(file)));
        }
    }
}
