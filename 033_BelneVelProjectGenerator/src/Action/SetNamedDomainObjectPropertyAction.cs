/*
 * Describes a step that sets one property, addressed by a URI, to a string, integer or boolean
 * value. Each constructor stores the URI and the value and derives the action name from the URI's
 * local path.
 */
using System;
using System.Globalization;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    public class SetNamedDomainObjectPropertyAction : ActionDescription
    {
        private readonly string name;
        public SetNamedDomainObjectPropertyAction(Mapping mapping, Uri uri, string value, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetElementParameters)
            : base(mapping, executionOrder)
        {
            this.Uri = uri;
            Value = value;
            // GetName reads uri.LocalPath, so a null uri throws here in the constructor rather
            // than later.
            name = GetName(uri);
        }

        public SetNamedDomainObjectPropertyAction(Mapping mapping, Uri uri, int value, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetElementParameters)
            : base(mapping, executionOrder)
        {
            this.Uri = uri;
            Value = value;
            name = GetName(uri);
        }

        public SetNamedDomainObjectPropertyAction(Mapping mapping, Uri uri, bool value, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetElementParameters)
            : base(mapping, executionOrder)
        {
            this.Uri = uri;
            Value = value;
            name = GetName(uri);
        }

        /// <summary>
        /// Name of the changed object
        /// </summary>
        public override string Name
        {
            get { return name; }
        }

        public Uri Uri { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            // ToString splits the URI into its authority and its local path instead of printing it
            // whole.
            return string.Format(@"Set property for ""{0}"" at ""{1}"" to ""{2}""", Uri.Authority, Uri.LocalPath, Value);
        }

        private static string GetName(Uri uri)
        {
            // The current platform's directory separator characters are removed first, then
            // everything from the last colon on is cut. A local path of "Axis1:Speed" gives
            // "Axis1", "A:B:C" gives "A:B", and a path without a colon is kept whole apart from
            // the separator removal.
            var name = uri.LocalPath;
            var separator = System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture);
            name = name.Replace(separator, string.Empty);
            var index = name.LastIndexOf(':');
            if (index != -1)
            {
                name = name.Substring(0, index);
            }

            return name;
        }
    }
}
