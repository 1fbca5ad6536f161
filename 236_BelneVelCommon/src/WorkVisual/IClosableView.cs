namespace BelneVel.Common.WorkVisual
{
    /// <summary>
    /// A view its view model can close.
    /// </summary>
    public interface IClosableView
    {
        void Close();
    }
}
