using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Property grid wrapper around an object of type T; the wrapper's public properties are shown
    /// in place of the object's own.
    /// </summary>
    /// <typeparam name="T">Type of the wrapped object.</typeparam>
    public class Wrapper<T> : WrapperBase
    {
        public Wrapper(T originalObject)
        {
            OriginalObject = originalObject;
        }

        /// <summary>
        /// The wrapped object.
        /// </summary>
        [Browsable(false)]
        public T OriginalObject { get; private set; }

        [Browsable(false)]
        public override object OriginalObj
        {
            get { return OriginalObject; }
        }
    }
}
