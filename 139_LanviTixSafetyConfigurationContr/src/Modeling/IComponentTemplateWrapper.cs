namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
    /// <summary>
    /// Provides primitive management and modifications for the safety modeling components
    /// </summary>
    public interface IComponentTemplateWrapper
    {
        /// <summary>
        /// Base of the tool and space container wrappers, which add creation and ApplyTo.
        /// </summary>
        void Select();
    }
}
