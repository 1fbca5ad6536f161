namespace BelneVel.Common.KfdXml.InlineForms
{
    /// <summary>
    /// Creates the WPF control of an inline form from its KFD-XML.
    /// </summary>
    public interface IInlineFormFactory
    {
        T CreateInlineFormWPFControl<T>(string xml, int width) where T : InlineFormControl;

        void UpdateInlineFormWPFControl<T>(T control, string xml) where T : InlineFormControl;
    }
}
