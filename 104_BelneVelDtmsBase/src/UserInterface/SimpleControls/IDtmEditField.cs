/*
 * A text entry control validated by a regular expression and an optional callback, with a tooltip
 * shown when validation fails. It binds to an object's property by name.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmEditField : IDtmControl
    {
        bool Enabled { get; set; }

        Regex Regex { get; set; }

        string Text { get; }

        Func<IDtmEditField, bool> ValidationCallback { get; set; }

        string ValidationErrorToolTip { get; set; }

        object Value { get; set; }

        void CleanText();

        void SetReference(object instance, string propertyName);

        void ValidateData();
    }
}
