/*
 * Drives one FlashScannerInspector through a scan and then a clean. After each command it checks
 * both the FlashScannerModel flags and the tokens the inspector hands out.
 */
using Alvario.Infrastructure.Activation.Services;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Xunit;

namespace Alvario.Modules.MyComputer.Tests
{
    public class FlashScannerInspectorTests
    {
        [Fact]
        public void CommandsSetTheModelAndTheTokens()
        {
            var model = new FlashScannerModel();
            var inspector = new FlashScannerInspector(model, new MyComputerActivationInspector());
            var oldToken = inspector.GetCancellationToken();

            // StartScan must cancel the token handed out before it.
            inspector.StartScan();
            Assert.True(oldToken.IsCancellationRequested);
            Assert.True(model.IsScanning);

            inspector.Pause();
            Assert.True(model.IsPaused);
            var state = inspector.TokensState();
            // While paused, TokensState stays pending; the 200 ms wait only shows that it has not
            // answered yet.
            Assert.False(state.Wait(200));
            inspector.Resume();
            Assert.False(model.IsPaused);
            Assert.True(state.Result);

            inspector.Stop();
            Assert.True(model.IsStopped);
            // After Stop, the state answers false at once.
            Assert.False(inspector.TokensState().Result);

            inspector.StartClean();
            Assert.True(model.IsCleaning);
            Assert.False(model.IsStopped);
            // StartClean hands out a fresh, uncancelled token.
            Assert.False(inspector.GetCancellationToken().IsCancellationRequested);
            inspector.Pause();
            state = inspector.TokensState();
            // Cancelling during a pause must release the pending state with false.
            inspector.Cancel();
            Assert.True(model.IsCancellationRequested);
            Assert.False(state.Result);
        }
    }
}
