/*
 * Produces the text of one robot motion command, plus the variables it declares, from a set of
 * named command parameters. GenerateCode first turns the incoming parameters into a dictionary. It
 * then writes into one shared StringBuilder in a fixed order: the fold header line, a parameter
 * block supplied by a subclass, the setup statements, the motion line and the closing ;ENDFOLD.
 * The variables are built afterwards from the same dictionary and returned with the text.
 * Subclasses supply the motion keyword, provider string, parameter block, movement-data display
 * name and velocity unit, and may override any step.
 */
namespace BelneVel.Common.Technology.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using JetBrains.Annotations;

    using BelneVel.Common.Technology.Commands.Contracts;

    public abstract class MovementBehaviour : CodeGenerator, IMovementBehaviour
    {
        /// <summary>
        /// Motion keyword written both in the fold header and at the start of the motion line, e.g.
        /// PTP in PtpBehaviour.
        /// </summary>
        public abstract string Movement { get; }

        /// <summary>
        /// Provider string; in the shown code only PtpBehaviour's parameter block writes it.
        /// </summary>
        public abstract string Provider { get; }

        protected MovementBehaviour([NotNull] IEnumerable<ICommandParameterDescription> parameters)
            : base(parameters)
        {
        }

        public override ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters)
        {
            var codeBuilder = new StringBuilder();
            // All later steps and CreateVariables read from this one dictionary, through extension
            // getters such as GetPointName and IsGlobal.
            var parametersDict = this.CreateAndValidateParameters(parameters);

            // The five steps append to the same builder, so their call order is the order of lines
            // in the output; moving a call reorders the generated program.
            this.GenerateFold(parametersDict, codeBuilder);
            this.GenerateParameters(parametersDict, codeBuilder);
            this.GenerateStatements(parametersDict, codeBuilder);
            this.GenerateMovement(parametersDict, codeBuilder);
            this.GenerateEndfold(parametersDict, codeBuilder);

            // CreateVariables is an iterator, so its Variable objects are built only when the
            // returned sequence is enumerated.
            var variables = this.CreateVariables(parametersDict);

            return new CodeGeneratorResult(codeBuilder.ToString(), variables);
        }

        /// <summary>
        /// The base set declares the point as E6POS with a fixed literal position, and frame data
        /// as FDAT whose BASE_NO and TOOL_NO come from the parameters. Both take their global flag
        /// from IsGlobal. No movement-data variable is declared here; PtpBehaviour adds one.
        /// </summary>
        protected virtual IEnumerable<IVariable> CreateVariables(IDictionary<string, ICommandParameter> parameters)
        {
            yield return new Variable
                         {
                             Name = parameters.GetPointName(),
                             TypeName = "E6POS",
                             IsGlobal = parameters.IsGlobal(),
                             Value = "{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }"
                         };

            yield return new Variable
                         {
                             Name = parameters.GetFrameDataName(),
                             TypeName = "FDAT",
                             IsGlobal = parameters.IsGlobal(),
                             Value = " {BASE_NO " + parameters.GetBaseIndex() + ", TOOL_NO " + parameters.GetToolIndex()
                                     + ", IPO_FRAME #BASE, POINT2[] \" \"}"
                         };
        }

        /// <summary>
        /// GenerateMovement reaches this only when blending is enabled. The two ifs never both
        /// append: with APX enabled the suffix is " C_Apx C_Dis", otherwise it is " C_Dis C_Dis".
        /// </summary>
        protected virtual void GenerateBlending(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            if (parameters.IsBlendingEnabled() && !parameters.IsAPXEnabled())
            {
                codeBuilder.Append(" C_Dis C_Dis");
            }

            if (parameters.IsAPXEnabled())

            {
                codeBuilder.Append(" C_Apx C_Dis");
            }
        }

        protected virtual void GenerateEndfold(IDictionary<string, ICommandParameter> parametersDict, StringBuilder codeBuilder)
        {
            codeBuilder.AppendLine(";ENDFOLD");
        }

        protected abstract void GenerateParameters(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder);

        /// <summary>
        /// Builds the single header line. For example, take a local point XP3 with blending,
        /// velocity string 100, unit %, movement data PDAT1, tool 1 and base 0 with no names, and
        /// CD set 0. The result is ";FOLD PTP P3 CONT Vel=100 % PDAT1 Tool[1] Base[0] ;%{PE}".
        /// </summary>
        protected virtual void GenerateFold(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            this.GenerateFoldMovementPart(parameters, codeBuilder);
            this.GenerateFoldBlendingPart(parameters, codeBuilder);
            codeBuilder.AppendFormat(" Vel={0} {1}", parameters.GetVelocityAsString(), this.GetVelocityUnit());

            var movementDataDisplayName = this.GetMovementDataDisplayName(parameters);
            codeBuilder.AppendFormat(" {0}", movementDataDisplayName);

            this.GenerateFoldToolBasePart(parameters, codeBuilder);

            if (parameters.IsExternalTcp())
            {
                codeBuilder.Append(" extTCP");
            }

            // Set number 0 means no ColDetect tag in the header, while GenerateStatements still
            // writes SET_CD_PARAMS with the number, 0 included.
            var cdSetNumber = parameters.GetCollisionDetectionSetNumber();
            if (cdSetNumber > 0)
            {
                codeBuilder.Append(string.Format(" ColDetect[{0}]", cdSetNumber));
                var cdSetName = parameters.GetCollisionDetectionSetName();
                if (!string.IsNullOrWhiteSpace(cdSetName))
                {
                    // The set name is only appended after a positive set number, giving e.g.
                    // ColDetect[2]:Heavy.
                    codeBuilder.Append(":" + cdSetName);
                }
            }

            // Ends the header with a line break, so the parameter block starts on its own line.
            codeBuilder.AppendLine(" ;%{PE}");
        }

        protected abstract string GetMovementDataDisplayName(IDictionary<string, ICommandParameter> parameters);

        protected abstract string GetVelocityUnit();

        /// <summary>
        /// Adds CONT whenever blending is on, whether or not APX is enabled.
        /// </summary>
        protected virtual void GenerateFoldBlendingPart(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            if (parameters.IsBlendingEnabled())
            {
                codeBuilder.Append(" CONT");
            }
        }

        /// <summary>
        /// A global point shows its display name in angle brackets, e.g. ";FOLD PTP &lt;P3&gt;"; a
        /// local one shows it bare.
        /// </summary>
        protected virtual void GenerateFoldMovementPart(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            var pointDisplayName = this.GetPointDisplayName(parameters.GetPointName());
            if (parameters.IsGlobal())
            {
                codeBuilder.AppendFormat(";FOLD {0} <{1}>", this.Movement, pointDisplayName);
            }
            else
            {
                codeBuilder.AppendFormat(";FOLD {0} {1}", this.Movement, pointDisplayName);
            }
        }

        /// <summary>
        /// Tool and base indices are always written. A name follows after a colon only when it is
        /// not blank, e.g. Tool[1]:Gripper Base[0].
        /// </summary>
        protected virtual void GenerateFoldToolBasePart(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            codeBuilder.AppendFormat(" Tool[{0}]", parameters.GetToolIndex());
            var toolName = parameters.GetToolName();
            if (!string.IsNullOrWhiteSpace(toolName))
            {
                codeBuilder.AppendFormat(":{0}", toolName);
            }

            codeBuilder.AppendFormat(" Base[{0}]", parameters.GetBaseIndex());

            var baseName = parameters.GetBaseName();
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                codeBuilder.AppendFormat(":{0}", baseName);
            }
        }

        /// <summary>
        /// The motion line uses the full point name with its prefix kept, e.g. "PTP XP3 C_DIS" for
        /// PTP with blending, and then ends the line.
        /// </summary>
        protected virtual void GenerateMovement(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            codeBuilder.Append(this.Movement + " " + parameters.GetPointName());
            if (parameters.IsBlendingEnabled())
            {
                this.GenerateBlending(parameters, codeBuilder);
            }

            codeBuilder.AppendLine();
        }

        /// <summary>
        /// Setup lines for path motions. LDAT_ACT and FDAT_ACT are assigned the movement and frame
        /// data variables by name, and BAS is called with #CP_PARAMS and GetVelocityAsString(1).
        /// PtpBehaviour replaces these with PDAT_ACT and #PTP_PARAMS.
        /// </summary>
        protected virtual void GenerateStatements(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            codeBuilder.AppendLine("$BWDSTART = FALSE");
            codeBuilder.AppendLine("LDAT_ACT = " + parameters.GetMovementDataName());
            codeBuilder.AppendLine("FDAT_ACT = " + parameters.GetFrameDataName());
            codeBuilder.AppendLine("BAS(#CP_PARAMS, " + parameters.GetVelocityAsString(1) + ")");

            var cdNumber = parameters.GetCollisionDetectionSetNumber();
            codeBuilder.AppendLine(string.Format("SET_CD_PARAMS ({0})", cdNumber));
        }

        /// <summary>
        /// Strips one prefix for display: a leading x or a leading gx, in any case. Both checks
        /// cannot match, since a name starting with gx does not start with x. XP3 and gxP3 both
        /// give P3, and P3 stays P3. A null name throws ArgumentNullException.
        /// </summary>
        protected virtual string GetPointDisplayName([NotNull] string pointName)
        {
            if (pointName == null)
            {
                throw new ArgumentNullException(nameof(pointName));
            }

            var result = pointName;
            if (pointName.StartsWith("x", StringComparison.InvariantCultureIgnoreCase))
            {
                result = pointName.Remove(0, 1);
            }

            if (pointName.StartsWith("gx", StringComparison.InvariantCultureIgnoreCase))
            {
                result = pointName.Remove(0, 2);
            }

            return result;
        }

        /// <summary>
        /// Strips the same prefixes as GetPointDisplayName, then wraps the result in angle brackets
        /// when isGlobal is true. ("gxP7", true) gives "&lt;P7&gt;" and ("XP7", false) gives "P7".
        /// </summary>
        protected virtual string GetPointName([NotNull] string pointName, bool isGlobal)
        {
            if (pointName == null)
            {
                throw new ArgumentNullException(nameof(pointName));
            }

            var originalPointname = pointName;
            if (pointName.StartsWith("x", StringComparison.InvariantCultureIgnoreCase))
            {
                originalPointname = pointName.Remove(0, 1);
            }

            if (pointName.StartsWith("gx", StringComparison.InvariantCultureIgnoreCase))
            {
                originalPointname = pointName.Remove(0, 2);
            }

            if (!isGlobal)
            {
                return originalPointname;
            }

            return "<" + originalPointname + ">";
        }
    }
}
