using System.Collections.Generic;
using System.Text;

using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// A specific command behaviour for linear move with parameter validation and code generation.
    /// </summary>
    public class LinBehaviour : MovementBehaviour
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinBehaviour"/> class.
        /// </summary>
        /// <param name="parameters">
        /// The default parameters of the behaviour.
        /// </param>
        public LinBehaviour(IEnumerable<ICommandParameterDescription> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinBehaviour"/> class.
        /// </summary>
        public LinBehaviour()
            : this(ParameterBuilder.ForPathMovement(false))
        {
        }

        /// <summary>
        /// Gets the name of the motion to use in the KRL (lin, ptp, circ ...).
        /// </summary>
        public override string Movement { get; } = "LIN";

        /// <summary>
        /// Gets the name of the motion provider that generates the condition and _X code.
        /// </summary>
        public override string Provider { get; } = "belnevel.basistech.inlineforms.movement.old";

        /// <summary>
        /// Generates a parameter comment and adds it to the given code using the specified parameters.
        /// </summary>
        /// <param name="parameters">
        /// The command parameters.
        /// </param>
        /// <param name="codeBuilder">
        /// The code to which the parameter comment should be added.
        /// </param>
        protected override void GenerateParameters(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            // The bool values below are formatted with string.Format and so appear as "True" or
            // "False".
            var isGlobal = parameters.IsGlobal();

            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            // The parameter entries are appended to one line separated by "; " and the line ends
            // only after IlfCommand.
            codeBuilder.Append(";Params IlfProvider=" + Provider);
            codeBuilder.Append(string.Format("; Landalia.IsGlobalPoint={0}", isGlobal));
            codeBuilder.Append("; Landalia.PointName=" + GetPointDisplayName(parameters.GetPointName()));
            codeBuilder.Append(string.Format("; Landalia.BlendingEnabled={0}", parameters.IsBlendingEnabled()));
            codeBuilder.Append("; Landalia.MoveDataName=" + GetMovementDataDisplayName(parameters));
            // The unpadded string is used, so a velocity of 2 is written as "2" and not "2.0".
            codeBuilder.Append("; Landalia.VelocityPath=" + parameters.GetVelocityAsString());
            codeBuilder.Append(string.Format("; Landalia.CurrentCDSetIndex={0}", parameters.GetCollisionDetectionSetNumber()));
            codeBuilder.Append("; Landalia.MovementParameterFieldEnabled=True");

            codeBuilder.Append("; IlfCommand=" + Movement);
            codeBuilder.AppendLine();
            codeBuilder.AppendLine(";ENDFOLD");
        }

        /// <summary>
        /// Overwrite this method to add additional variable(s) to the code you want to generate.
        /// </summary>
        /// <param name="parameters">
        /// The command parameters.
        /// </param>
        /// <returns>
        /// The variables to add.
        /// </returns>
        protected override IEnumerable<IVariable> CreateVariables(IDictionary<string, ICommandParameter> parameters)
        {
            foreach (var variable in base.CreateVariables(parameters))
            {
                yield return variable;
            }

            // Only VEL varies with the parameters; the other LDAT fields are fixed values. A
            // missing MovementDataName throws here.
            yield return new Variable
                             {
                                 Name = parameters.GetMovementDataName(),
                                 TypeName = "LDAT",
                                 IsGlobal = false,
                                 Value = "{APO_FAC 50.0, APO_DIST 500, AXIS_ACC 100.0, AXIS_VEL 100.0, CIRC_TYP #BASE, JERK_FAC 50.0, ORI_TYP #VAR, VEL " + parameters.GetVelocityAsString() + ", ACC 100, GEAR_JERK 100, EXAX_IGN 0}"
                             };
        }

        /// <summary>
        /// The unit of the velocity value.
        /// </summary>
        /// <returns>
        /// The unit as string as a suffix of the value.
        /// </returns>
        protected override string GetVelocityUnit()
        {
            return "m/s";
        }

        /// <summary>
        /// Gets the name of the data set to display in technology for the given parameters.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The parameter name trimmed by "l" if applicable.
        /// </returns>
        protected override string GetMovementDataDisplayName(IDictionary<string, ICommandParameter> parameters)
        {
            // A missing MovementDataName throws, so name is not null when it reaches StartsWith.
            var name = parameters.GetValue<string>("MovementDataName");
            // One leading "l" or "L" is removed, so "lMyData" is shown as "MyData"; a name of just
            // "l" becomes empty.
            if (name.StartsWith("l", System.StringComparison.InvariantCultureIgnoreCase))
            {
                name = name.Remove(0, 1);
            }

            return name;
        }
    }
}
