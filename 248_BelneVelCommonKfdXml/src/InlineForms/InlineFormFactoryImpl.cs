using System;
using BelneVel.Common.KfdXml.Model;
using Syritia.Components;

namespace BelneVel.Common.KfdXml.InlineForms
{
    /// <summary>
    /// The inline form factory service: builds the WPF control of an inline form from the form's KFD-XML (its fields
    /// and groups read by <see cref="InlineFormXml"/>) and updates a shown form when the technology sends new XML.
    /// </summary>
    public class InlineFormFactoryImpl : SyritiaComponent, IInlineFormFactory
    {
        /// <summary>
        /// A control of type T (which takes the form model in its constructor) showing the form of the XML, as wide as
        /// <paramref name="width"/> (not set when it is not positive).
        /// </summary>
        public T CreateInlineFormWPFControl<T>(string xml, int width) where T : InlineFormControl
        {
            InlineForm form = xml.DeserializeXmlStringToInlineForm();
            var control = (T)Activator.CreateInstance(typeof(T), form);
            if (width > 0)
            {
                control.Width = width;
            }

            return control;
        }

        /// <summary>
        /// Puts the title, fields and groups of the XML into the form the control shows (the same model object, so the
        /// handlers attached to it stay); the focused field stays when the new form still has it.
        /// </summary>
        public void UpdateInlineFormWPFControl<T>(T control, string xml) where T : InlineFormControl
        {
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }

            InlineForm shown = control.InlineForm;
            InlineForm updated = xml.DeserializeXmlStringToInlineForm();
            int current = shown.CurrentFieldIndex;
            shown.Title = updated.Title;
            shown.DefaultFieldIndex = updated.DefaultFieldIndex;
            shown.AllFields.Clear();
            shown.AllFields.AddRange(updated.AllFields);
            shown.Groups.Clear();
            shown.Groups.AddRange(updated.Groups);
            shown.CurrentFieldIndex = current >= 0 && current < shown.AllFields.Count ? current : updated.DefaultFieldIndex;
            control.InvalidateVisual();
        }
    }
}
