/*
 * Describes one kind of trash for display: a key, a name and a description each paired with a
 * localization key, and icon data with its type.
 */
namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    public class TrashItem
    {
        public string TrashKey { get; set; }

        public string Name { get; set; }

        public string NameLocalizationKey { get; set; }

        public string Description { get; set; }

        public string DescriptionLocalizationKey { get; set; }

        public string IconData { get; set; }

        public string IconType { get; set; }
    }
}
