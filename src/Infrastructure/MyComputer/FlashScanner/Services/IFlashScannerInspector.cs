/*
 * Declares the controller of a scan or clean run: commands that start, pause, resume, stop,
 * cancel, reset and finish the work, the cancellation and pause tokens the workers observe, and a
 * size-and-count clean proposal with an activation callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.TaskUtilities;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.Services
{
    public interface IFlashScannerInspector
    {
        Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

        Task<bool> ProposeCleanSomething(long size, long count);

        /// <summary>
        /// As the tests check, this waits while paused and answers false once the run is stopped or
        /// cancelled.
        /// </summary>
        Task<bool> TokensState();

        void Cancel();

        void FinishClean();

        void FinishScan();

        CancellationToken GetCancellationToken();

        CancellationToken GetNewCancellationToken();

        PauseToken GetNewPauseToken();

        PauseToken GetPauseToken();

        void Pause();

        void Reset();

        void Resume();

        void StartClean();

        void StartScan();

        void Stop();
    }
}
