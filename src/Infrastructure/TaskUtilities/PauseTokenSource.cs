/*
 * Keeps the pause state in one field: a non-null TaskCompletionSource means paused, and tokens
 * from Token wait on its task until resuming completes and clears it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.TaskUtilities
{
    /// <summary>
    /// Pauses the work that holds its tokens; while paused, the tokens wait on a task that resuming
    /// completes.
    /// </summary>
    public class PauseTokenSource
    {
        private static readonly Task CompletedTask = Task.FromResult(true);

        private TaskCompletionSource<bool> resumeRequest;

        public bool IsPaused
        {
            get
            {
                return Volatile.Read(ref this.resumeRequest) != null;
            }
            set
            {
                if (value)
                {
                    // CompareExchange installs a source only when none is set, so pausing twice
                    // keeps the task that earlier waiters already hold.
                    Interlocked.CompareExchange(ref this.resumeRequest, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), null);
                }
                else
                {
                    // Clearing before completing means a later pause gets a fresh task, and
                    // continuations run asynchronously, off this thread.
                    Interlocked.Exchange(ref this.resumeRequest, null)?.SetResult(true);
                }
            }
        }

        public PauseToken Token
        {
            get
            {
                return new PauseToken(this);
            }
        }

        internal Task WaitWhilePausedAsync()
        {
            return Volatile.Read(ref this.resumeRequest)?.Task ?? CompletedTask;
        }
    }
}
