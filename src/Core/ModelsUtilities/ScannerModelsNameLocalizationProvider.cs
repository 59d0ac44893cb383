/*
 * Builds ordered lists of LocalizationPropertyItem tokens, each pairing a display name with its
 * localization key, to describe where a scanner item sits. The GetFullName overloads only forward
 * to the matching GetFullNameTokens overload. A group's tokens come from walking up its Parent
 * chain, and a data source adds one token. The combined overload joins the group path, then the
 * data source, then an optional free-text name, in that order.
 */
using Alvario.Infrastructure.LocalizationUtilities;
using Alvario.Infrastructure.MyComputer.FlashScanner;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.ModelsUtilities
{
    public class ScannerModelsNameLocalizationProvider
    {
        public ScannerModelsNameLocalizationProvider()
        {
        }

        public IEnumerable<LocalizationPropertyItem> GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup)
        {
            return this.GetFullNameTokens(trashGroup);
        }

        public IEnumerable<LocalizationPropertyItem> GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource)
        {
            return this.GetFullNameTokens(trashDataSource);
        }

        public IEnumerable<LocalizationPropertyItem> GetFullName(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup, Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource, string name = "")
        {
            return this.GetFullNameTokens(trashGroup, trashDataSource, name);
        }

        /// <summary>
        /// Walks from the given group up through Parent until it reaches null, pushing each level.
        /// Enumerating a Stack returns the newest item first, so the root comes out first. For
        /// "Cache" under "Browser" the result is Browser, Cache, and a null group yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup)
        {
            Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup currentTrashGroup = trashGroup;

            var trashItemTokens = new Stack<LocalizationPropertyItem>();

            while (currentTrashGroup != null)
            {
                var trashGroupName = new LocalizationPropertyItem(
                    currentTrashGroup.Name,
                    currentTrashGroup.NameLocalizationKey);
                trashItemTokens.Push(trashGroupName);

                currentTrashGroup = currentTrashGroup.Parent;
            }

            return trashItemTokens;
        }

        /// <summary>
        /// Wraps the data source's Name and NameLocalizationKey in a one-element array; a null data
        /// source throws NullReferenceException here.
        /// </summary>
        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource)
        {
            return new LocalizationPropertyItem[]
            {
                new LocalizationPropertyItem(trashDataSource.Name, trashDataSource.NameLocalizationKey)
            };
        }

        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup trashGroup, Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashDataSource trashDataSource, string name = "")
        {
            var fulltokens = new List<LocalizationPropertyItem>();
            fulltokens.AddRange(this.GetFullNameTokens(trashGroup));
            fulltokens.AddRange(this.GetFullNameTokens(trashDataSource));
            // A null or empty name adds nothing; any other name goes last, with a null
            // localization key.
            if (!string.IsNullOrEmpty(name))
            {
                fulltokens.Add(new LocalizationPropertyItem(name, null));
            }

            return fulltokens;
        }
    }
}
