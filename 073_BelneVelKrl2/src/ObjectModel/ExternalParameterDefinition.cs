using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Keeps the type in a field of its own instead of the base implementation.
    /// </summary>
    internal class ExternalParameterDefinition : ParameterDefinition
    {
        private IKrlDataType type;

        public override IKrlDataType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
