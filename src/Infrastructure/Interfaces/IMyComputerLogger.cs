/*
 * Declares error logging with or without an exception, and info logging tagged by feature.
 */
using System;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IMyComputerLogger
    {
        void LogError(string message);

        void LogError(string message, Exception exception);

        void LogInfo(Feature feature, string message);
    }
}
