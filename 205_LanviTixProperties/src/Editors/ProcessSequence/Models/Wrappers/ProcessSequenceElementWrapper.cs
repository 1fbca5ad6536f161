using TelveVo.Create3D;

namespace LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers
{
    /// <summary>
    /// This class wraps the ProcessSequenceElement model and fakes
    /// the INamed interface.
    /// </summary>
    /// <typeparam name="T">Needs to be of type IProcessSequenceElementWithParameters</typeparam>
    public class ProcessSequenceElementWrapper<T> : IProcessSequenceElementWrapper, INamed
        where T : IProcessSequenceElementWithParameters
    {
        /// <summary>
        /// Only subclasses create wrappers. The wrapped model is fixed for the wrapper's lifetime.
        /// </summary>
        protected ProcessSequenceElementWrapper(T model)
        {
            this.Model = model;
        }

        /// <summary>
        /// Name always reads as null, and setting it always throws NotSupportedException, so
        /// renaming must go through Model.
        /// </summary>
        string INamed.Name
        {
            get => null;
            set => throw new System.NotSupportedException();
        }

        public T Model { get; }
    }
}
