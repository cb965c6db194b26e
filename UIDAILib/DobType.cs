/*
 * Values for the dobt attribute of Pi, written by name, such as A.
 */
namespace UIDAILib
{
    public enum DobType
    {
        V,
        D,
        A
    }
}
