 /*
  * Mutable state of a flash scan or clean: a current path plus flags, several of which
  * FlashScannerInspector sets or clears as operations start, pause, stop or cancel.
  */
 using Alvario.Modules.MyComputer.FlashScanner.Interfaces;

namespace Alvario.Modules.MyComputer.FlashScanner.Model
{
    public class FlashScannerModel : IFlashScannerModel
    {
        public string CurrentScanningPath { get; set; }
        public bool IsCleaning { get; set; }
        public bool IsPaused { get; set; }
        public bool IsStopped { get; set; }
        public bool IsCancellationRequested { get; set; }
        public bool IsScanning { get; set; }
        public bool IsActivationLimitReached { get; set; }
    }
}
