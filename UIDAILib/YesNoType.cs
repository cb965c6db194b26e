/*
 * Lowercase y and n, so the XML holds exactly y or n, as AuthRes ret shows.
 */
namespace UIDAILib
{
    public enum YesNoType
    {
        y,
        n
    }
}
