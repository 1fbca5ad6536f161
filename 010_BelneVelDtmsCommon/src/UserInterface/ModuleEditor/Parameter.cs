using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    /// <summary>
    /// Encapsulates a parameter of a module (function block, platform module).
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Specifies the default value of the parameter which is used when the editor dialog is opened.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Provides a description of the parameter.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Provides a display name of the parameter.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Specifies whether the value of the parameter can be changed.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The code here does not show how the editor uses this value.
        /// </summary>
        public ResolutionStepperDelegate ResolutionStepper { get; set; }

        /// <summary>
        /// Provides application specific data for the parameter.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Specifies the type of the parameter which has to be a <see cref="string">System.String</see>, 
        /// <see cref="bool">System.Boolean</see>, <see cref="byte">System.Byte</see>, <see cref="sbyte">System.SByte</see>,
        /// or one of the signed or unsigned integer types. Alternatively, the type can be defined by an enumeration in which
        /// case at least one value has to be present.
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// Provides a validation function used to check the value of the parameter.
        /// </summary>
        public ValueValidationDelegate Validator { get; set; }

        /// <summary>
        /// Provides a a list of possible values for the parameter.
        /// </summary>
        public IEnumerable<EnumerationValue> Values { get; set; }
    }
}
