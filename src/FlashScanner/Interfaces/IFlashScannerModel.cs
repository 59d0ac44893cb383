/*
 * Declares the settable state of a flash scanner: the path being scanned and flags for scanning,
 * cleaning, pausing, stopping, cancellation and the activation limit.
 */
namespace Alvario.Modules.MyComputer.FlashScanner.Interfaces
{
    public interface IFlashScannerModel
    {
        string CurrentScanningPath { get; set; }
        bool IsCleaning { get; set; }
        bool IsPaused { get; set; }
        bool IsStopped { get; set; }
        bool IsCancellationRequested { get; set; }
        bool IsScanning { get; set; }
        bool IsActivationLimitReached { get; set; }
    }
}
