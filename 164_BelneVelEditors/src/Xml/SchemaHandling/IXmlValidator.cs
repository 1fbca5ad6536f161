/*
 * Validates XML text, with errors raised through the ValidationError event.
 */
using System;

namespace BelneVel.Editors.Xml.SchemaHandling
{
    public interface IXmlValidator
    {
        event EventHandler<XmlValidationErrorEventArgs> ValidationError;

        void Validate(string xmlText);
    }
}
