/*
 * Values for gender in Pi and Poi, written and read by their names.
 */
namespace UIDAILib
{
    public enum Gender
    {
        M,
        F,
        T
    }
}
