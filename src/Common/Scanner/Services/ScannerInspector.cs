using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.TaskUtilities;

namespace Alvario.Common.Scanner.Services
{
    /// <summary>
    /// Holds the cancellation and pause tokens of a scan or clean, and asks the activation
    /// inspector before anything is cleaned.
    /// </summary>
    public abstract class ScannerInspector
    {
        protected abstract IMyComputerActivationInspector ActivationInspector { get; }
        protected abstract CancellationToken CancellationToken { get; set; }
        protected abstract CancellationTokenSource CancellationTokenSource { get; set; }
        protected abstract PauseToken PauseToken { get; set; }
        protected abstract PauseTokenSource PauseTokenSource { get; set; }

        public virtual void Cancel()
        {
            this.CancelTokens();
        }

        public virtual void Pause()
        {
            this.PauseTokenSource.IsPaused = true;
        }

        public virtual void Resume()
        {
            this.PauseTokenSource.IsPaused = false;
        }

        public virtual void Stop()
        {
            this.CancelTokens();
        }

        /// <summary>
        /// Waits while paused, then answers true unless the work was cancelled.
        /// </summary>
        public async Task<bool> TokensState()
        {
            await this.PauseToken.WaitWhilePausedAsync().ConfigureAwait(false);
            return !this.CancellationToken.IsCancellationRequested;
        }

        /// <summary>
        /// The licence check: a clean goes on only while the tokens allow it and the activation
        /// inspector agrees. A refusal cancels the tokens, so nothing more is cleaned until the
        /// next reset.
        /// </summary>
        public async Task<bool> ProposeCleanSomething(long size, long count)
        {
            if (!await this.TokensState().ConfigureAwait(false))
            {
                return false;
            }

            if (!await this.ActivationInspector.ProposeCleanSomething(size, count).ConfigureAwait(false))
            {
                this.CancellationTokenSource.Cancel();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases a pause too, so that work waiting on it sees the cancellation.
        /// </summary>
        private void CancelTokens()
        {
            this.CancellationTokenSource.Cancel();
            this.PauseTokenSource.IsPaused = false;
        }
    }
}
