/*
 * Writes errors and information messages to System.Diagnostics.Trace. An error with an exception
 * is written as the message, a colon and the exception's text, and an info message is prefixed
 * with its feature.
 */
using System;
using System.Diagnostics;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Modules.Logging.Loggers
{
    public class MyComputerLogger : LoggerBase<MyComputerLogger>, IMyComputerLogger
    {
        public void LogError(string message)
        {
            Trace.TraceError(message);
        }

        public void LogError(string message, Exception exception)
        {
            Trace.TraceError($"{message}: {exception}");
        }

        public void LogInfo(Feature feature, string message)
        {
            Trace.TraceInformation($"{feature}: {message}");
        }
    }
}
