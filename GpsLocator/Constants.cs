/*
 * Holds a single constant, the name used for the application's cookie.
 */
namespace GpsLocator
{
    public static class Constants
    {
        public const string COOKIE_NAME = "GpsLocator";
    }
}
