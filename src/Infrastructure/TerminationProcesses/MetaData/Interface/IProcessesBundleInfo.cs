namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    /// <summary>
    /// The programs to close before something is cleaned, with the name of what they hold.
    /// </summary>
    public interface IProcessesBundleInfo : IProcessesBundleHolder
    {
        string Name { get; }
    }
}
