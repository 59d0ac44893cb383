// Stand-in for the product's licence service, which is not part of this module. It always
// refuses: every proposal reports that the activation limit is reached and is answered no.
using System;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Enums;

namespace Alvario.Infrastructure.Activation.Services
{
    public class MyComputerActivationInspector : IMyComputerActivationInspector
    {
        public Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

        public Task<bool> ProposeCleanSomething(long size, long count)
        {
            this.InspectorCallBack?.Invoke(ActivationInspectorCallBack.ActivationLimitReached);
            return Task.FromResult(false);
        }
    }
}
