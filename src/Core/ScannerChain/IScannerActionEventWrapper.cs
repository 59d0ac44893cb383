using System;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;

namespace Alvario.Modules.MyComputer.Core.ScannerChain
{
    /// <summary>
    /// Carries the events of the scanner steps to whoever listens, so the steps need not know
    /// their listeners.
    /// </summary>
    public interface IScannerActionEventWrapper
    {
        event EventHandler<ScannerProgressEventArgs> FoundPathEvent;
        event EventHandler<ScannerActionProgressEventArgs> ScannerActionProgressEvent;
        event EventHandler<ScanSizeChangedEventArgs> ScannerActionSizeChangedEvent;
        event EventHandler<CleanerProgressEventArgs> CleanerActionProgressEvent;

        void RaiseFoundPath(object sender, string path);

        void RaiseScanningProgressChanged(object sender, long unitsOfTime);

        void RaiseScanningSizeChanged(object sender, long size);

        void RaiseCleaningProgressChanged(object sender, long size, long count, bool isSuccess);
    }
}
