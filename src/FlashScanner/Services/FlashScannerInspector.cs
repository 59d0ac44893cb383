/*
 * Controls a flash scan or clean: it owns the cancellation and pause token sources and mirrors
 * each control action into flags on the shared IFlashScannerModel. StartScan and StartClean call
 * Reset first, giving each run fresh token sources and cleared cancel, pause and activation-limit
 * flags, while FinishScan and FinishClean clear only the running flag. Pause, Resume, Stop and
 * Cancel set the model flag before calling the ScannerInspector base.
 */
using System;
using System.Threading;
 using Alvario.Common.Scanner.Services;
 using Alvario.Infrastructure.Activation.Enums;
 using Alvario.Infrastructure.Activation.Services;
 using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
 using Alvario.Infrastructure.TaskUtilities;
 using Alvario.Modules.MyComputer.FlashScanner.Interfaces;

 namespace Alvario.Modules.MyComputer.FlashScanner.Services
{
    public sealed class FlashScannerInspector : ScannerInspector, IFlashScannerInspector
    {
        public FlashScannerInspector(IFlashScannerModel flashScannerModel, IMyComputerActivationInspector activationInspector)
        {
            this.FlashScannerModel = flashScannerModel;
            this.ActivationInspector = activationInspector;

            // Reset creates the first token sources, so the token getters are usable before any
            // run starts.
            this.Reset();
        }

        public Action<ActivationInspectorCallBack> InspectorCallBack
        {
            // The callback is stored on the activation inspector, not on this object.
            get { return this.ActivationInspector.InspectorCallBack; }
            set { this.ActivationInspector.InspectorCallBack = value; }
        }

        protected override IMyComputerActivationInspector ActivationInspector { get; }
        protected override CancellationToken CancellationToken { get; set; }
        protected override CancellationTokenSource CancellationTokenSource { get; set; }
        protected override PauseToken PauseToken { get; set; }
        protected override PauseTokenSource PauseTokenSource { get; set; }

        private IFlashScannerModel FlashScannerModel { get; }

        public override void Cancel()
        {
            this.FlashScannerModel.IsCancellationRequested = true;
            base.Cancel();

        }

        public void FinishClean()
        {
            this.FlashScannerModel.IsCleaning = false;
        }

        public void FinishScan()
        {
            this.FlashScannerModel.IsScanning = false;
        }

        public CancellationToken GetCancellationToken()
        {
            return this.CancellationToken;
        }

        public CancellationToken GetNewCancellationToken()
        {
            // Reads the current source, whereas GetCancellationToken returns the token saved by
            // Reset.
            return this.CancellationTokenSource.Token;
        }

        public PauseToken GetNewPauseToken()
        {
            return this.PauseTokenSource.Token;
        }
        public PauseToken GetPauseToken()
        {
            return this.PauseToken;
        }

        public override void Pause()
        {
            this.FlashScannerModel.IsPaused = true;
            base.Pause();
        }

        public void Reset()
        {
            // Cancelling the old source first signals any work still holding its token; in the
            // constructor call the source is still null, so nothing is cancelled.
            this.CancellationTokenSource?.Cancel();
            this.CancellationTokenSource = new CancellationTokenSource();
            this.CancellationToken = this.CancellationTokenSource.Token;

            this.PauseTokenSource = new PauseTokenSource();
            this.PauseToken = this.PauseTokenSource.Token;

            // IsStopped and the running flags are left untouched here; the Start, Finish and Stop
            // methods own them.
            this.FlashScannerModel.IsCancellationRequested = false;
            this.FlashScannerModel.IsPaused = false;
            this.FlashScannerModel.IsActivationLimitReached = false;

        }

        public override void Resume()
        {
            this.FlashScannerModel.IsPaused = false;
            base.Resume();
        }

        public void StartClean()
        {
            this.Reset();
            this.FlashScannerModel.IsCleaning = true;
            // Reset does not clear IsStopped, so each start clears it after a prior Stop.
            this.FlashScannerModel.IsStopped = false;
        }

        public void StartScan()
        {
            this.Reset();
            this.FlashScannerModel.IsScanning = true;
            this.FlashScannerModel.IsStopped = false;
        }

        public override void Stop()
        {
            this.FlashScannerModel.IsStopped = true;
            base.Stop();
        }
    }
}
