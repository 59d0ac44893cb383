namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    /// <summary>
    /// A program that may hold files, known by its process name.
    /// </summary>
    public interface IProcessItem
    {
        string ProcessName { get; }
    }
}
