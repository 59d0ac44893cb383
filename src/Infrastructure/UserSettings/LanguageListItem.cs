/*
 * One entry of the language list: a name with enabled and checked flags.
 */
namespace Alvario.Infrastructure.UserSettings
{
    public class LanguageListItem
    {
        public string Name { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsChecked { get; set; }
    }
}
