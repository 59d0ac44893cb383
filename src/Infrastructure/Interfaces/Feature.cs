/*
 * Names the feature areas that info log messages are tagged with; the enum has one member.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public enum Feature
    {
        Device
    }
}
