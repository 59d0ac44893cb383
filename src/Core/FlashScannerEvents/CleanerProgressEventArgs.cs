/*
 * Read-only event payload for a cleaning result, holding a size, an item count and a success flag
 * fixed at construction. The debugger display shows the size and the count.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    using System;

    [System.Diagnostics.DebuggerDisplay("Size = {Size}; Count = {Count}")]
    public class CleanerProgressEventArgs : EventArgs
    {
        public CleanerProgressEventArgs(long size, long count, bool isSuccess)
        {
            Size = size;
            Count = count;
            IsSuccess = isSuccess;
        }

        public long Size { get; }

        public long Count { get; }

        public bool IsSuccess { get; }
    }
}
