/*
 * Values for the type of an Auth data element; the example program uses X.
 */
namespace UIDAILib
{
    public enum DataType
    {
        X,
        P
    }
}
