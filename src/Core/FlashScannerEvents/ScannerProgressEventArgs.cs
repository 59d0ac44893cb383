/*
 * Event payload with a scanner message fixed at construction. The path count and units of time are
 * set afterwards through their properties.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    using System;

    public class ScannerProgressEventArgs : EventArgs
    {
        public ScannerProgressEventArgs(string scannerMessage)
        {
            this.ScannerMessage = scannerMessage;
        }

        public string ScannerMessage { get; }

        public long NumberOfPaths { get; set; }

        public long UnitsOfTime { get; set; }
    }
}
