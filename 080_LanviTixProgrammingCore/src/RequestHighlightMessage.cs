/*
 * Message that carries one object of any type to be highlighted, set once when the message is
 * created.
 */
namespace LanviTix.ProgrammingCore
{
    public class RequestHighlightMessage<T>
    {
        public RequestHighlightMessage(T highlightObject)
        {
            HighlightObject = highlightObject;
        }

        public T HighlightObject { get; }
    }
}
