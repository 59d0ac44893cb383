namespace Alvario.Infrastructure.LocalizationUtilities
{
    /// <summary>
    /// A text with the key under which its translation is found; the key may be null.
    /// </summary>
    public class LocalizationPropertyItem
    {
        public LocalizationPropertyItem(string value, string localizationKey)
        {
            this.Value = value;
            this.LocalizationKey = localizationKey;
        }

        public string Value { get; }

        public string LocalizationKey { get; }
    }
}
