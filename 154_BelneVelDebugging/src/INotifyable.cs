namespace BelneVel.Debugging
{
    /// <summary>
    /// Raise PropertyChanged a bit more easily.
    /// </summary>
    public interface INotifyable
    {
        /// <summary>
        /// Raises PropertyChanged for the given property name.
        /// </summary>
        void RaisePropertyChanged(string propertyName);
    }
}
