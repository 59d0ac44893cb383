/*
 * Gives each logger type one shared instance, built by its parameterless constructor.
 */
namespace Alvario.Modules.Logging.Loggers
{
    public abstract class LoggerBase<T> where T : LoggerBase<T>, new()
    {
        public static T Current { get; } = new T();
    }
}
