/*
 * Defines a two-way direction, Backward or Forward, for document navigation.
 */
namespace System.Windows.Documents
{
    public enum LogicalDirection
    {
        Backward,
        Forward
    }
}
