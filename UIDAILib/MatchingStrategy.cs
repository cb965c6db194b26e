/*
 * Values for the ms attribute of Pi, serialized as E or P.
 */
namespace UIDAILib
{
    public enum MatchingStrategy
    {
        E,
        P
    }
}
