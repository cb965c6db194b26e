/*
 * Finger and iris positions; the tests show one serialized as its name, such as RIGHT_THUMB in a
 * Bio's posh attribute.
 */
namespace UIDAILib
{
    public enum BiometricPosition
    {
        LEFT_IRIS,
        RIGHT_IRIS,
        LEFT_INDEX,
        LEFT_LITTLE,
        LEFT_MIDDLE,
        LEFT_RING,
        LEFT_THUMB,
        RIGHT_INDEX,
        RIGHT_LITTLE,
        RIGHT_MIDDLE,
        RIGHT_RING,
        RIGHT_THUMB,
        UNKNOWN
    }
}
