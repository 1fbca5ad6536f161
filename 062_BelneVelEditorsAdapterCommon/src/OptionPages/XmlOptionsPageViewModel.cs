/*
 * Exposes the three XML settings as Option objects for the XML options page. InitializeParameters
 * seeds each one from CurrentOptions, and each change callback writes the new value back to
 * CurrentOptions and then calls Publish, so CurrentOptions must be set before InitializeParameters
 * runs.
 */
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// ViewModel class for rendering xml options page
    /// </summary>
    public class XmlOptionsPageViewModel : OptionsPageViewModel, INotifyable
    {
        #region All Options

        public Option<bool> EnableXmlParsing { get; set; }

        public Option<string> SchemaPath { get; set; }

        public Option<bool> WriteXmlMessages { get; set; }

        #endregion

        #region Constructor

        public XmlOptionsPageViewModel()
        {
            OptionsTitle = Editors.Properties.Resources.XmlOptionsPageTitle;
        }

        #endregion

        #region Methods

        public override void InitializeParameters()
        {
            // Each callback assigns before calling Publish, so anything reacting to Publish reads
            // the new value. These properties are replaced on every call, so calling
            // InitializeParameters again discards the earlier Option objects and their callbacks.
            EnableXmlParsing = new Option<bool>(this.CurrentOptions.EnableXmlParsing, Editors.Properties.Resources.EnableXmlParsingDescription, Editors.Properties.Resources.EnableXmlParsing, this, (OptionChangedEventArgs<bool> e) =>
            {
                this.CurrentOptions.EnableXmlParsing = e.NewValue;
                Publish();
            });

            WriteXmlMessages = new Option<bool>(this.CurrentOptions.WriteXmlMessages, Editors.Properties.Resources.WriteXmlMessagesDesctiption, Editors.Properties.Resources.WriteXmlMessages, this, (OptionChangedEventArgs<bool> e) =>
            {
                this.CurrentOptions.WriteXmlMessages = e.NewValue;
                Publish();
            });

            SchemaPath = new Option<string>(this.CurrentOptions.SchemaPath, Editors.Properties.Resources.SchemaPathDescription, Editors.Properties.Resources.SchemaPath, this, (OptionChangedEventArgs<string> e) =>
            {
                this.CurrentOptions.SchemaPath = e.NewValue;
                Publish();
            });
        }

        #endregion
    }
}
