/*
 * Compares language ignore-list entries by their Culture text alone, ignoring case, so differently
 * cased culture names count as one entry; an entry or culture that is null never equals anything.
 */
using System;
using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList;

namespace Alvario.Modules.MyComputer.Core.IgnoreList.Language
{
    public class LanguageIgnoreListItemComparer : IEqualityComparer<LanguageIgnoreListItem>
    {
        public LanguageIgnoreListItemComparer()
        {
        }

        /// <summary>
        /// A null on either side, including both, gives false.
        /// </summary>
        public bool Equals(LanguageIgnoreListItem x, LanguageIgnoreListItem y)
        {
            if (y != null && x != null)
            {
                if (x.Culture == null || y.Culture == null)
                {
                    return false;
                }
            }

            if (y != null && x != null)
            {
                return x.Culture.Equals(y.Culture, StringComparison.InvariantCultureIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// A null item or a null culture hashes to 0.
        /// </summary>
        public int GetHashCode(LanguageIgnoreListItem obj)
        {
            return obj?.Culture?.ToLower().GetHashCode() ?? 0;
        }
    }
}
