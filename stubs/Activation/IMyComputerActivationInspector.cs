// Stand-in for the product's activation contract, which lives outside this module.
using System;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Enums;

namespace Alvario.Infrastructure.Activation.Services
{
    public interface IMyComputerActivationInspector
    {
        Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

        Task<bool> ProposeCleanSomething(long size, long count);
    }
}
