/*
 * Produces dot-separated full names for scanner items from plain name strings. Group names come
 * from climbing the Parent chain, a data source contributes its Name, and an optional extra name
 * is appended last. The item overloads build these tokens and hand them to the joining overload.
 * For group "Cache" under "Browser", data source "Chrome" and name "temp", the result is
 * "Browser.Cache.Chrome.temp".
 */
using Alvario.Infrastructure.MyComputer.FlashScanner;
using System.Collections.Generic;
using System.Linq;

namespace Alvario.Modules.MyComputer.Core.ModelsUtilities
{
    public class ScannerModelsNameProvider
    {
        public ScannerModelsNameProvider()
        {
        }

        public string GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup)
        {
            return this.GetFullName(this.GetFullNameTokens(trashGroup));
        }

        public string GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource)
        {
            return this.GetFullName(this.GetFullNameTokens(trashDataSource));
        }

        public string GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup, Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource, string name = "")
        {
            return this.GetFullName(this.GetFullNameTokens(trashGroup, trashDataSource, name));
        }

        public string GetFullName(IEnumerable<string> tokens)
        {
            // string.Join writes a null token as empty text, so a null Name produces adjacent
            // dots; an empty sequence gives an empty string.
            return string.Join(".", tokens);
        }

        /// <summary>
        /// Pushes names from the given group up to the root; the Stack enumerates the last-pushed
        /// name first, so the order runs from the root down to the given group, and a null group
        /// gives no tokens.
        /// </summary>
        public IEnumerable<string> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup)
        {
            Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup currentTrashGroup = trashGroup;

            var trashItemTokens = new Stack<string>();

            while (currentTrashGroup != null)
            {
                trashItemTokens.Push(currentTrashGroup.Name);
                currentTrashGroup = currentTrashGroup.Parent;
            }

            return trashItemTokens;
        }

        public IEnumerable<string> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource)
        {
            return new string[]
            {
                trashDataSource.Name
            };
        }

        public IEnumerable<string> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup, Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource, string name = "")
        {
            var tokens = new List<string>();
            tokens.AddRange(this.GetFullNameTokens(trashGroup));
            tokens.AddRange(this.GetFullNameTokens(trashDataSource));
            // Null or empty names are skipped, so the joined result gets no trailing dot.
            if (!string.IsNullOrEmpty(name))
            {
                tokens.Add(name);
            }

            return tokens;
        }
    }
}
