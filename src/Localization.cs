/*
 * Fixed English texts for sizes. Each unit string starts with a space so it can follow a number
 * directly: 12 followed by " KB" gives "12 KB".
 */
namespace Alvario
{
    /// <summary>
    /// The texts of the size converter.
    /// </summary>
    public static class Localization
    {
        public static string ZeroBytes { get; } = "0 B";

        public static string NA { get; } = "N/A";

        public static string SizeUnit_B { get; } = " B";

        public static string SizeUnit_KB { get; } = " KB";

        public static string SizeUnit_MB { get; } = " MB";

        public static string SizeUnit_GB { get; } = " GB";
    }
}
