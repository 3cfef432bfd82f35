/*
 * Declares an empty static class with no members.
 */
namespace Weldebex.App.CartoonPhysics
{
    public static class LocalisedStrings
    {
    }
}
