using System.Collections.Generic;

namespace Alvario.Infrastructure.UserSettings
{
    /// <summary>
    /// The legacy language settings.
    /// </summary>
    public class LanguageList : List<LanguageListItem>
    {
    }
}
