/*
 * Creates files whose names match a search pattern inside one directory, asking for ten random
 * matching names and making a file of size 100L for each. Each file goes to the session as
 * generated or, when CreateFile returns false, through AddFile. Errors are reported to the session
 * without stopping the loop.
 */
using Alvario.Common.Helper.IOHelper;
using System;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Utilities.TrashGenerator.Generators.Files
{
    public class FilesGenerator
    {

        public FilesGenerator()
        {

        }

        public static List<string> GenerateFilesForSearchPattern(string directoryPath, string searchPattern, TrashGenerationSession session)
        {
            var createdFilesPath = new List<string>();
            var randomFilesNames = IOUtilities.GetRandomSystemEntryNameRangeForSearchPatten(searchPattern, 10);
            foreach (var fileName in randomFilesNames)
            {
                try
                {
                    string fullPath;
                    // Only paths for which CreateFile returns true go into the returned list;
                    // paths from false results are given to the session alone.
                    if(IOUtilities.CreateFile(directoryPath, fileName, out fullPath, 100L))
                    {
                        createdFilesPath.Add(fullPath);
                        session.AddGeneratedFile(fullPath);
                    }
                    else
                    {
                        session.AddFile(fullPath);
                    }
                }
                catch(Exception ex)
                {
                    session.RaiseErrorOccured(ex);
                }
            }
            return createdFilesPath;
        }


    }
}
