/*
 * Builds directory trees on disk from a path pattern, one separator-delimited segment at a time.
 * GenerateDirectories keeps a list of current parent paths and, for each segment, replaces it with
 * every child that ProcessToken yields under each parent. A literal segment is joined as is, "*"
 * becomes three random names, "**" becomes random chains of differing depth, and a partial
 * wildcard becomes three matching names. Each new directory is recorded in the session before it
 * is created, and most failures go to the session's error report instead of stopping the run.
 */
using Alvario.Common.Helper.IOHelper;
using Alvario.Modules.MyComputer.Core.PathParser.SyntaxParsers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alvario.Modules.MyComputer.Utilities.TrashGenerator.Generators.Directories
{
    public class DirectoriesGenerator
    {
        #region Constructors

        public DirectoriesGenerator()
        {
        }
        #endregion


        #region Public members        
        /// <summary>
        /// Example: "a\*\b" splits into a, *, b; the list goes from the empty start to [a], then to
        /// three random children of a, then to those three with b appended, so three paths come
        /// back.
        /// </summary>
        public List<string> GenerateDirectories(string path, TrashGenerationSession session)
        {
            var pathTokens = path.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            // Starts from the pattern's leading separators (a slash root or a network share), mostly
            // none, so the first segment is used as it stands; an empty pattern returns that single
            // empty string.
            var result = new List<string> { path.Substring(0, path.Length - path.TrimStart(Path.DirectorySeparatorChar).Length) };
            // Each pass multiplies the branch count, so two "*" segments give up to nine leaf
            // paths.
            foreach (var pathToken in pathTokens)
            {
                var tempDirs = new List<string>();
                foreach (var dir in result)
                {
                    tempDirs.AddRange(this.ProcessToken(dir, pathToken, session));
                }
                result = tempDirs;
            }
            return result;
        }
        #endregion

        #region Private members
        /// <summary>
        /// The exact "*" and "**" checks must come before Contains("*"), or both would be sent to
        /// the partial-pattern generator.
        /// </summary>
        private IEnumerable<string> ProcessToken(string path, string token, TrashGenerationSession session)
        {
            if (token == "*")
            {
                return this.CreateDirsForOneStar(path,session);
            }
            else if (token == "**")
            {
                return this.CreateDirsForTwoStars(path,session);
            }
            else if(token.Contains("*"))
            {
                return this.CreateDirsForOneStarReplaced(path, token,session);
            }
            return this.CreateDirsForDefaultTokent(path, token, session);            
        }

        private List<string> CreateDirsForDefaultTokent(string path, string token,TrashGenerationSession session)
        {
            // Joined as the path parser joins a literal segment, so a drive token names its root.
            var dirToCreate = new DefaultTokenParser().ExecuteTokenParsing(path, token).Single();
            // A directory that already exists is returned without being recorded, so the session
            // lists only directories this run made.
            if(Directory.Exists(dirToCreate))
            {
                return new List<string> { dirToCreate };
            }

            try
            {
                // The directory is recorded before creation, so it stays listed even if
                // CreateDirectory then fails.
                session.AddGeneratedDirectory(dirToCreate);
                Directory.CreateDirectory(dirToCreate);
            }
            catch(Exception ex)
            {
                session.RaiseErrorOccured(ex);
            }
            // The path is returned even after a failure, so later segments still try to build
            // under it.
            return new List<string> { dirToCreate };
        }

        /// <summary>
        /// Failed attempts are skipped silently because CreateRandomDirectory has already reported
        /// them before throwing, so the list can hold fewer than three paths.
        /// </summary>
        private List<string> CreateDirsForOneStar(string path, TrashGenerationSession session)
        {
            var final = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    final.Add(this.CreateRandomDirectory(path,session));
                }
                catch { }
            }
            return final;
        }
        private List<string> CreateDirsForOneStarReplaced(string path,string token, TrashGenerationSession session)
        {
            var createdPaths = new List<string>();
            // Asks for three random names that fit the partial wildcard token, for example a
            // segment such as "log*".
            foreach (var searchPattertName in IOUtilities.GetRandomSystemEntryNameRangeForSearchPatten(token,3).ToList())
            {
                try
                {
                    var pathToCreate = Path.Combine(path, searchPattertName);                    
                    // The path is returned if it existed already or was created, so later segments
                    // build only under directories that are there.
                    if (Directory.Exists(pathToCreate))
                    {
                        createdPaths.Add(pathToCreate);
                        continue;
                    }

                    session.AddGeneratedDirectory(pathToCreate);
                    Directory.CreateDirectory(pathToCreate);
                    createdPaths.Add(pathToCreate);
                }
                catch(Exception ex)
                {
                    session.RaiseErrorOccured(ex);
                }
            }
            return createdPaths;
        }
        /// <summary>
        /// Under child i a chain of i more random levels is built, so the three children end 1, 2
        /// and 3 levels below path. Only the deepest path of each chain is returned, not the levels
        /// in between.
        /// </summary>
        private List<string> CreateDirsForTwoStars(string path, TrashGenerationSession session)
        {
            var final = new List<string>();
            var dirs = this.CreateDirsForOneStar(path,session);
            for (int i = 0; i < dirs.Count; i++)
            {
                try
                {

                    final.Add(this.CreateRecursive(i, dirs[i],session));
                }
                catch (ArgumentException ex)
                {
                    session.RaiseErrorOccured(ex);
                }
                catch { }
            }
            return final;
        }
        /// <summary>
        /// Recurses k times, adding one random level each time. With k = 2 it creates X under path
        /// and then Y under X, and returns path\X\Y.
        /// </summary>
        private string CreateRecursive(int k, string path, TrashGenerationSession session)
        {
            if (k == 0)
            {
                return path;
            }
            path = this.CreateRandomDirectory(path, session);
            return this.CreateRecursive(--k, path,session);
        }

        /// <summary>
        /// The name comes from GetRandomSystemEntryName(12). If the joined path already exists it
        /// is reused and not recorded in the session.
        /// </summary>
        private string CreateRandomDirectory(string rootPath, TrashGenerationSession session)
        {
            try
            {
                var pathToCreate = Path.Combine(rootPath, IOUtilities.GetRandomSystemEntryName(12));
                if(Directory.Exists(pathToCreate))
                {
                    return pathToCreate;
                }

                session.AddGeneratedDirectory(pathToCreate);                
                Directory.CreateDirectory(pathToCreate);
                return pathToCreate;
                
            }
            catch (Exception ex)
            {
                session.RaiseErrorOccured(ex);
            }

            // Reached only after a failure, which the session has been told of, so callers that
            // catch it skip this name.
            throw new InvalidOperationException();
        }
        #endregion        
    }
}
