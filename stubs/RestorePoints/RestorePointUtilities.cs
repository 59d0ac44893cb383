// Stand-in for Windows System Restore, which does not exist here. Restore points are the
// sub-folders, named by sequence number, of the folder that the environment variable
// ALVARIO_RESTORE_POINTS names; a point's description is the text of its description.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Common.Helper.RestorePoints
{
    public class RestorePointUtilities
    {
        public const string RestorePointsDirectoryVariable = "ALVARIO_RESTORE_POINTS";

        private readonly IMyComputerLogger logger;

        public RestorePointUtilities(IMyComputerLogger logger)
        {
            this.logger = logger;
        }

        public string GetRestorePointsDirectory()
        {
            // An unset variable gives an empty path, which Directory.Exists rejects, so this stub
            // lists no restore points; Windows System Restore does not depend on this variable.
            return Environment.GetEnvironmentVariable(RestorePointsDirectoryVariable) ?? string.Empty;
        }

        public IEnumerable<RestorePointInfo> GetAllRestorePointsWithSize()
        {
            var restorePointsDirectory = this.GetRestorePointsDirectory();
            if (!Directory.Exists(restorePointsDirectory))
            {
                return new List<RestorePointInfo>();
            }

            var restorePoints = new List<RestorePointInfo>();
            foreach (var directory in new DirectoryInfo(restorePointsDirectory).GetDirectories())
            {
                long sequenceNumber;
                if (!long.TryParse(directory.Name, out sequenceNumber))
                {
                    continue;
                }

                var descriptionFile = Path.Combine(directory.FullName, "description.txt");
                restorePoints.Add(new RestorePointInfo
                {
                    SequenceNumber = sequenceNumber,
                    Description = File.Exists(descriptionFile) ? File.ReadAllText(descriptionFile).Trim() : directory.Name,
                    CreationTime = directory.CreationTime,
                    Size = directory.GetFiles("*", SearchOption.AllDirectories).Sum(file => file.Length)
                });
            }

            return restorePoints;
        }

        /// <summary>
        /// Leaves out the given number of newest points, the newest having the highest sequence
        /// number.
        /// </summary>
        public IEnumerable<RestorePointInfo> SkipLatestRestorePoints(IEnumerable<RestorePointInfo> restorePoints, int count)
        {
            return restorePoints.OrderByDescending(restorePoint => restorePoint.SequenceNumber).Skip(count).ToList();
        }

        public bool RemoveRestorePoint(long sequenceNumber)
        {
            try
            {
                Directory.Delete(Path.Combine(this.GetRestorePointsDirectory(), sequenceNumber.ToString()), true);
                return true;
            }
            catch (Exception ex)
            {
                this.logger.LogError($"Restore point {sequenceNumber} was not removed", ex);
                return false;
            }
        }
    }
}
