/*
 * Extends the progress payload with two sizes: the amount cleaned in the current step and the
 * running total. Both sizes can be changed after construction.
 */
namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    public class CleanerProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public CleanerProgressChangedEventArgs(double progressValue, long currentSizeCleaned, long totalSizeCleaned) :
            base(progressValue)
        {
            CurrentSizeCleaned = currentSizeCleaned;
            TotalSizeCleaned = totalSizeCleaned;
        }

        public long CurrentSizeCleaned { get; set; }

        public long TotalSizeCleaned { get; set; }
    }
}
