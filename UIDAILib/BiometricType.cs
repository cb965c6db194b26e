/*
 * Kinds of record in a Bio, serialized as their names, such as FIR.
 */
namespace UIDAILib
{
    public enum BiometricType
    {
        FMR,
        FIR,
        IIR
    }
}
