/*
 * Event payload carrying one read-only progress value; the cleaner progress arguments build on it.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    using System;

    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(double progressValue)
        {
            this.ProgressValue = progressValue;
        }

        public double ProgressValue { get; }
    }
}
