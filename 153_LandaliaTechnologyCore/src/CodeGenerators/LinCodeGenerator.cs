/*
 * Generates a LIN motion with MotionCodeGenerator's default assignments, calls and motion
 * statement, after EnsureLinParameters prepares the parameter set.
 */
using Landalia.TechnologyCore.ParameterAttributes;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class LinCodeGenerator
          : MotionCodeGenerator
          , IMotionSync
    {
        public LinCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters.EnsureLinParameters())
        {
        }

        public LinCodeGenerator()
            : this(ParameterBuilder.ForLinMovement().ToDictionary())
        {
        }

        public override string Movement
        {
            get;
        } = "LIN";

        /// <summary>
        /// Uses the same "MotionSync" key that the base class reads for the sync command and the
        /// fold text.
        /// </summary>
        public MotionSync MotionSync
        {
            get { return this.GetParameterValue("MotionSync", (ICommandParameter c) => (MotionSync)null); }
            set { this.SetParameterValue("MotionSync", value); }
        }
    }
}
