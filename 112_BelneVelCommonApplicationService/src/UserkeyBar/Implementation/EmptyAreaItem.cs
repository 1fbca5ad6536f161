/*
 * An area item that carries no content; its only behavior is a fixed ToString label.
 */
namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    public class EmptyAreaItem : AreaItem
    {
        public EmptyAreaItem()
        {
        }

        public override string ToString()
        {
            return "Empty";
        }
    }
}
