// Stand-in for the product's activation answers, which live outside this module.
namespace Alvario.Infrastructure.Activation.Enums
{
    public enum ActivationInspectorCallBack
    {
        ActivationLimitReached
    }
}
