namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// A control inside a view that the view attaches to itself when it is connected.
    /// </summary>
    public interface IRegisteredViewElement
    {
        void AttachView(WPFViewBase view);

        void UpdateEnabledState();

        void UpdateLocalizedValues();
    }
}
