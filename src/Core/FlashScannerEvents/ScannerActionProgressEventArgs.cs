/*
 * Event payload carrying one count of units of time, settable after construction.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    using System;

    public class ScannerActionProgressEventArgs : EventArgs
    {
        public ScannerActionProgressEventArgs(long unitsOfTime)
        {
            this.UnitsOfTime = unitsOfTime;
        }

        public long UnitsOfTime { get; set; }
    }
}
