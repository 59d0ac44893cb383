using System;
using System.Threading;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.TaskUtilities
{
    /// <summary>
    /// The waiting side of a PauseTokenSource; a default token is never paused.
    /// </summary>
    public struct PauseToken
    {
        private readonly PauseTokenSource source;

        public PauseToken(PauseTokenSource source)
        {
            this.source = source;
        }

        public Task WaitWhilePausedAsync()
        {
            return this.source == null ? Task.FromResult(true) : this.source.WaitWhilePausedAsync();
        }

        /// <summary>
        /// Blocks while paused and returns at once when the cancellation token is cancelled.
        /// </summary>
        public void WaitIfPausedSafe(CancellationToken cancellationToken)
        {
            try
            {
                this.WaitWhilePausedAsync().Wait(cancellationToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
