/*
 * Implements the wrapper by raising each event with a new argument object built from the given
 * values, and it passes the caller's sender through unchanged. Each raise uses ?.Invoke, so a
 * raise with no subscribers does nothing. The events are invoked synchronously on the thread of
 * the step that raises them.
 */
using System;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    public class ScannerActionEventWrapper : IScannerActionEventWrapper
    {
        public event EventHandler<ScannerProgressEventArgs> FoundPathEvent;
        public event EventHandler<ScannerActionProgressEventArgs> ScannerActionProgressEvent;
        public event EventHandler<ScanSizeChangedEventArgs> ScannerActionSizeChangedEvent;
        public event EventHandler<CleanerProgressEventArgs> CleanerActionProgressEvent;

        public void RaiseFoundPath(object sender, string path)
        {
            this.FoundPathEvent?.Invoke(sender, new ScannerProgressEventArgs(path));
        }

        public void RaiseScanningProgressChanged(object sender, long unitsOfTime)
        {
            this.ScannerActionProgressEvent?.Invoke(sender, new ScannerActionProgressEventArgs(unitsOfTime));
        }

        public void RaiseScanningSizeChanged(object sender, long size)
        {
            this.ScannerActionSizeChangedEvent?.Invoke(sender, new ScanSizeChangedEventArgs(size));
        }

        public void RaiseCleaningProgressChanged(object sender, long size, long count, bool isSuccess)
        {
            // ExecuteDefaultClean raises this for both outcomes, so isSuccess lets listeners tell
            // a failed delete from a successful one.
            this.CleanerActionProgressEvent?.Invoke(sender, new CleanerProgressEventArgs(size, count, isSuccess));
        }
    }
}
