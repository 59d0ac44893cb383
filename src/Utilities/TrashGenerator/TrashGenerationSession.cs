/*
 * Collects the results of one generation run in three lists. Generated directories and files are
 * also announced through EntryGenerated, while files that already existed are only recorded.
 * Errors are not stored; they are only forwarded to ErrorOccured subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.MyComputer.Utilities.TrashGenerator
{
    /// <summary>
    /// Records what one run of the junk generators made, and the files it met that were there
    /// already.
    /// </summary>
    public class TrashGenerationSession
    {
        public event EventHandler<GeneratedEntryEventArgs> EntryGenerated;
        public event EventHandler<ErrorEventArgs> ErrorOccured;

        public List<string> GeneratedDirectories { get; } = new List<string>();

        public List<string> GeneratedFiles { get; } = new List<string>();

        public List<string> ExistingFiles { get; } = new List<string>();

        public void AddGeneratedDirectory(string fullName)
        {
            this.GeneratedDirectories.Add(fullName);
            // The event is raised after the add, so a handler already finds the entry in the list.
            // With no subscribers, nothing is raised.
            this.EntryGenerated?.Invoke(this, new GeneratedEntryEventArgs(fullName));
        }

        public void AddGeneratedFile(string fullName)
        {
            this.GeneratedFiles.Add(fullName);
            this.EntryGenerated?.Invoke(this, new GeneratedEntryEventArgs(fullName));
        }

        public void AddFile(string fullName)
        {
            // Unlike the generated entries, this raises no event.
            this.ExistingFiles.Add(fullName);
        }

        public void RaiseErrorOccured(Exception exception)
        {
            this.ErrorOccured?.Invoke(this, new ErrorEventArgs(exception));
        }
    }
}
