/*
 * Holds the resource key string of the restore point icon.
 */
namespace Alvario.Common.Images
{
    public static class ImageConstants
    {
        public const string RestorePointIcon = "RestorePointIcon";
    }
}
