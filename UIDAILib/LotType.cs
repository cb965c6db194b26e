/*
 * Two values that XmlSerializer writes and reads by their names, G or P.
 */
namespace UIDAILib
{
    public enum LotType
    {
        G,
        P
    }
}
