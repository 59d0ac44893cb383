/*
 * Event payload carrying a single size that handlers may overwrite.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    using System;

    public class ScanSizeChangedEventArgs : EventArgs
    {
        public ScanSizeChangedEventArgs(long size)
        {
            Size = size;
        }

        public long Size { get; set; }
    }
}
