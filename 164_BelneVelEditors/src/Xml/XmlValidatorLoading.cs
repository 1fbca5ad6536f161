using System;

using BelneVel.Editors.Events;
using BelneVel.Editors.Xml.SchemaHandling;


namespace BelneVel.Editors.Xml {

    /// <summary>
    /// This class is used to specify the <see cref="CompositePresentationEvent{TEventArgs}"/> for 
    /// which modules must wait for the loading of the <see cref="IXmlValidator"/>
    /// </summary>
    public class XmlValidatorLoading : CompositePresentationEvent<XmlValidatorLoadingEventArgs> { }

    /// <summary>
    /// The EventArgs for the <see cref="XmlValidatorLoading"/> event.
    /// </summary>
    public class XmlValidatorLoadingEventArgs {
        /// <summary>
        /// Both properties are settable and unchecked, so either may be null when the event is
        /// received.
        /// </summary>
        public string FilePath { get; set; }

        public IXmlValidator Validator { get; set; }
    }
}
