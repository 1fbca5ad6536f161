/*
 * Extension methods that turn an inline form's command parameters into module variables and read
 * them back for code generation. The Create methods run against an IVariableGenerationContext.
 * They read typed values from the parameter dictionary through the GetValue helpers, build KRL
 * structs, create or update the matching variables in the responsible module (or in
 * Global_Points.dat for global points), and store each resulting IVariable in the context under an
 * '@' key such as @pointVariable or @frameData. The helpers on ICodeGenerationContext read those
 * same keys back to get variable names. Parameter getters built on the required GetValue form
 * throw ParameterNotFoundException for a missing key, the optional ones fall back to fixed
 * defaults, and the setters write into parameters that already exist.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Declares no fields, so it keeps no state between calls; all shared data lives in the
    /// contexts, modules and dictionaries passed in.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True when the inline form returns a non-null parameter for the name; a parameter whose
        /// value is null still counts as present.
        /// </summary>
        public static bool ContainsParameter(this IInlineForm inlineForm, string parameterName)
        {
            return inlineForm.GetParameter(parameterName) != null;
        }

        public static void CreateHDat(this IVariableGenerationContext context)
        {
            IVariableCommandParameter value;

            // The indexer result must be an IVariableCommandParameter or the cast throws; its
            // VariableName, not the HopDataName parameter, names the variable.
            value = (IVariableCommandParameter) context.Parameters["HopData"];

            var hDat = value.GetValue<IKrlHDat>();


            // When the target fields are hidden, height, approximation, velocity and acceleration
            // targets are set equal to their start values, so a hop with HeightStart 50 gets
            // HeightTarget 50. GetHopTargetParamsVisible has no default and throws
            // ParameterNotFoundException if the parameter is absent.
            if (!context.Parameters.GetHopTargetParamsVisible())
            {
                hDat.HeightTarget = hDat.HeightStart;
                hDat.ApproximationTarget = hDat.ApproximationStart;
                hDat.VelocityTarget = hDat.VelocityStart;
                hDat.AccelerationTarget = hDat.AccelerationStart;
            }

            // The owning module is chosen by FindModuleVariablesForVariableName: a public module
            // that declares the name as global wins, otherwise the current module is used.
            IVariable result = context.ModuleVariables.CreateOrUpdateVariable(context.ModuleVariables
                    .FindModuleVariablesForVariableName(
                        value
                            .VariableName),
                value
                    .VariableName, hDat,
                VariableModifiers.Type);

            context.SetValue("@hopData", result);
        }


        public static void CreateTransferredTypeVariable(this IVariableGenerationContext context)
        {
            var variableModifiers = VariableModifiers.Type;
            // Written straight into the current module's own variables without the global lookup;
            // an existing variable of that name is set back to -1.
            var transferredValue = -1;

            var variableName2 = "H" + context.Parameters.GetPointName();

            var variable2 = context.ModuleVariables.CreateOrUpdateVariable(variableName2, transferredValue,
                variableModifiers);

            context.SetValue("@transferredType", variable2);
        }

        public static void CreateHelpPointVariable(this IVariableGenerationContext context)
        {
            var variable = context.CreateHelpPoint(context.Parameters.IsGlobal());

            context.SetValue("@helpPointVariable", variable);
        }

        public static IKrlLDat CreateLDat(this IVariableGenerationContext context)
        {
            string variableName;
            // Throws MissingParameterValueException when MovementDataName is null; the variable
            // name itself comes from the MovementData parameter.
            var lDat = context.EnsureMovementDataName<IKrlLDat>(out variableName);
            lDat.Velocity = context.Parameters.GetPathVelocity(() => 2);
            var variable = context.ModuleVariables.CreateOrUpdateVariable(
                context.ModuleVariables.FindModuleVariablesForVariableName(variableName),
                variableName, lDat, VariableModifiers.Type);

            context.SetValue("@movementData", variable);
            return lDat;
        }

        /// <summary>
        /// Looks the name up in this module only. An existing variable gets its value replaced
        /// through Change and keeps its old modifiers, so the modifiers argument only takes effect
        /// when a new variable is created. Throws ArgumentNullException for a null module or name.
        /// </summary>
        public static IVariable CreateOrUpdateVariable<T>(this IModuleVariables moduleVariables, string variableName,
            T value,
            VariableModifiers modifiers)
        {
            if (moduleVariables == null)
            {
                throw new ArgumentNullException("moduleVariables");
            }

            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }


            IVariable variable = moduleVariables.GetVariable(variableName);
            if (variable != null)
            {
                variable.Change(value);
                return variable;
            }


            return moduleVariables.CreateVariable(variableName, value, modifiers);
        }

        /// <summary>
        /// Creates or updates a variable in the given responsible module variables (see
        /// <see cref="FindModuleVariablesForVariableName"/>); without them in the module variables themselves.
        /// </summary>
        public static IVariable CreateOrUpdateVariable<T>(this IModuleVariables moduleVariables,
            IModuleVariables responsibleVariables, string variableName, T value, VariableModifiers modifiers)
        {
            // Lookup and write happen only in the chosen module; when responsibleVariables is
            // given, a same-named variable in this module is neither updated nor consulted.
            return (responsibleVariables ?? moduleVariables).CreateOrUpdateVariable(variableName, value, modifiers);
        }

        /// <summary>
        /// Finds the module variables that hold the variable of the given name: the module's own when it
        /// declares it (or nobody does), else those of the module of the model that declares it as global.
        /// </summary>
        public static IModuleVariables FindModuleVariablesForVariableName(this IModuleVariables moduleVariables,
            string variableName)
        {
            if (moduleVariables == null)
            {
                throw new ArgumentNullException("moduleVariables");
            }

            // A null or empty name, a name this module already declares, or a module without model
            // variables all return this module, so a local declaration shadows any global one
            // elsewhere.
            if (string.IsNullOrEmpty(variableName) || moduleVariables.ContainsVariable(variableName) ||
                moduleVariables.ModelVariables == null)
            {
                return moduleVariables;
            }

            // Takes the first public module in model order that declares the name with the Global
            // flag set; a non-global declaration elsewhere, or one in a non-public module, is
            // skipped, and with no match the call falls back to this module.
            return moduleVariables.ModelVariables.GetModuleVariables()
                       .FirstOrDefault(m => m.IsPublic && m.ContainsVariable(variableName) &&
                                            (m.GetVariable(variableName).Modifiers & VariableModifiers.Global) != 0) ??
                   moduleVariables;
        }

        public static void CreatePDat(this IVariableGenerationContext context)
        {
            string variableName;
            var pDat = context.EnsureMovementDataName<IKrlPDat>(out variableName);
            pDat.Velocity = context.Parameters.GetPtpVelocity(() => 100);
            var variable = context.ModuleVariables.CreateOrUpdateVariable(
                context.ModuleVariables.FindModuleVariablesForVariableName(variableName),
                variableName, pDat, VariableModifiers.Type);

            context.SetValue("@movementData", variable);
        }

        public static void CreatePointVariable(this IVariableGenerationContext context)
        {
            IVariable variable = context.CreatePoint(context.Parameters.IsGlobal());

            context.SetValue("@pointVariable", variable);
        }

        /// <summary>
        /// Variables for a motion inside a spline block: frame data, then PDat for PTP blocks or
        /// LDat otherwise. No point variable is created here.
        /// </summary>
        public static void CreateSplineBlockVariablesFor(this IVariableGenerationContext context, bool isPtpSplineBlock)
        {
            // Always the F prefix and always non-global, even when IsGlobal is set.
            var frameDataName = "F" + context.Parameters.GetSplineBlockPointName();
            // Calls the three-argument overload directly, so the InsideSplineBlock check of
            // CreateFrameData(bool) does not apply.
            context.CreateFrameData(false, frameDataName);
            if (isPtpSplineBlock)
            {
                context.CreatePDat();
            }
            else
            {
                context.CreateLDat();
            }
        }


        /// <summary>
        /// Creates the variables a motion needs, chosen by the ending of motionName compared
        /// case-insensitively. LIN yields point, frame data and LDat. CIRC adds a help point and
        /// still takes LDat, because only PTP and HOP endings select other movement data. SPTP
        /// yields PDat, and a HOP ending yields HDat instead of LDat.
        /// </summary>
        public static void CreateVariablesFor(this IVariableGenerationContext context, string motionName)
        {
            // Read once and passed to CreateFrameData; the point creators read IsGlobal
            // themselves.
            bool isGlobal = context.Parameters.IsGlobal();

            context.CreatePointVariable();
            if (motionName.EndsWith("CIRC", StringComparison.OrdinalIgnoreCase))
            {
                context.CreateHelpPointVariable();
            }
            // Does nothing when the context says InsideSplineBlock; the frame data name prefix
            // follows the IsGlobal parameter.
            context.CreateFrameData(isGlobal);

            if (motionName.EndsWith("PTP", StringComparison.OrdinalIgnoreCase))
            {
                context.CreatePDat();
            }
            else if (motionName.EndsWith("HOP", StringComparison.OrdinalIgnoreCase))
            {
                context.CreateHDat();
            }
            else
            {
                context.CreateLDat();
            }
        }

        /// <summary>
        /// Falls back to 100 only when Acceleration is absent; a present parameter with a null
        /// value gives 0 through ICommandParameter.GetValue.
        /// </summary>
        public static double GetAcceleration(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("Acceleration", () => 100);
        }

        /// <summary>
        /// Formats with the invariant culture. When format is given and the text has no '.', a
        /// point and format zeros are appended: 100 with format 2 becomes 100.00, and format 0
        /// gives 100. with a trailing point. Text that already has a point, such as 12.5, is never
        /// padded or trimmed.
        /// </summary>
        public static string GetAccelerationAsString(this IDictionary<string, ICommandParameter> parameters,
            int? format)
        {
            // The invariant culture keeps '.' as the decimal separator, which the padding check
            // below relies on.
            var accelerationAsString = parameters.GetAcceleration().ToString(CultureInfo.InvariantCulture);
            if (!format.HasValue)
            {
                return accelerationAsString;
            }

            // ".".PadRight(format + 1, '0') builds the point plus exactly format zeros, for
            // example ".000" for format 3.
            return !accelerationAsString.Contains<char>('.')
                ? accelerationAsString + ".".PadRight((int) format + 1, '0')
                : accelerationAsString;
        }

        /// <summary>
        /// Unpadded form, equal to the invariant ToString of GetAcceleration.
        /// </summary>
        public static string GetAccelerationAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetAccelerationAsString(default(int?));
        }

        /// <summary>
        /// Required value: throws ParameterNotFoundException when AnalogChannel is missing, and a
        /// null value gives 0.
        /// </summary>
        public static int GetAnalogChannel(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<int>("AnalogChannel");
        }

        public static string GetAnalogChannelAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            // Channel 3 gives Channel_3.
            return string.Format("Channel_{0}", parameters.GetAnalogChannel());
        }

        public static string GetAnalogControl(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("AnalogControl");
        }

        public static double GetAnalogDelay(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AnalogDelay");
        }

        public static double GetAnalogFactor(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AnalogFactor");
        }

        public static double GetAnalogOffset(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AnalogOffset");
        }

        public static string GetAnalogOnOff(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("AnalogOnOff");
        }

        public static double GetAnalogValue(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AnalogValue");
        }

        /// <summary>
        /// Returns Angle only when UseAngle exists and its value unboxes to true; otherwise null,
        /// so callers can tell no angle from an angle of 0. A UseAngle value that is null or not a
        /// bool makes the unboxing cast throw.
        /// </summary>
        public static int? GetAngle(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter useAngleParameter;
            if (parameters.TryGetValue("UseAngle", out useAngleParameter) && (bool) useAngleParameter.Value)
            {
                // Angle falls back to 0 when missing; T is inferred as int from the lambda.
                return parameters.GetValue("Angle", () => 0);
            }

            return default(int?);
        }

        public static double GetApproximationDistance(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("ApproximationDistance");
        }

        public static string GetApproximationDistanceAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetApproximationDistanceAsString(default(int?));
        }

        /// <summary>
        /// Same padding rule as GetAccelerationAsString: 5 with format 1 gives 5.0, and 2.5 stays
        /// 2.5.
        /// </summary>
        public static string GetApproximationDistanceAsString(this IDictionary<string, ICommandParameter> parameters,
            int? format)
        {
            var distanceAsString = parameters.GetApproximationDistance().ToString(CultureInfo.InvariantCulture);
            if (!format.HasValue)
            {
                return distanceAsString;
            }

            if (distanceAsString.Contains<char>('.'))
            {
                return distanceAsString;
            }
            return distanceAsString + ".".PadRight((int) (format + 1), '0');
        }

        public static double GetAxisVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("AxisVelocity");
        }

        public static string GetAxisVelocityAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetAxisVelocity().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Falls back to 0 when absent; CreateFrameData copies it into the frame data's BaseNumber.
        /// </summary>
        public static int GetBaseIndex(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("BaseIndex", () => 0);
        }

        public static string GetBaseName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("BaseName", () => string.Empty);
        }

        /// <summary>
        /// Optional text getters like this return their literal fallback only when the key is
        /// absent; a present key with a null value yields null.
        /// </summary>
        public static string GetBaseType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("BaseType", () => "NORMAL");
        }

        public static string
            GetCircType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("CircType", () => "#BASE");
        }

        public static string GetCollisionDetectionSetName(this IDictionary<string, ICommandParameter> parameters)
        {
            // Null is the fallback here, so callers get null both for a missing key and for a null
            // value.
            return parameters.GetValue<string>("CollisionDetectionSetName", () => null);
        }

        public static int GetCollisionDetectionSetNumber(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("CollisionDetectionSetNumber", () => 0);
        }

        /// <summary>
        /// Returns the text only when the parameter exists, holds a string and is not empty or
        /// whitespace. Every other case, including a non-string value, gives an empty string, never
        /// null.
        /// </summary>
        public static string GetComment(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter commentParameter;
            if (parameters.TryGetValue("Comment", out commentParameter))
            {
                var commentValue = commentParameter.Value as string;
                if (commentValue != null && !string.IsNullOrWhiteSpace(commentValue))
                {
                    return commentValue;
                }
            }
            return string.Empty;
        }

        public static string GetCommentName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("CommentName");
        }

        public static string GetContent(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("Content");
        }

        public static string GetHelpPointName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("HelpPointName");
        }

        public static string GetHopDataName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("HopDataName");
        }

        public static bool GetHopMoveIndirect(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<bool>("HopMoveIndirect");
        }

        public static double GetHopStartApproximation(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopStartApproximation");
        }

        public static double GetHopStartHeight(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopStartHeight");
        }

        public static double GetHopStartVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopStartVelocity");
        }

        public static double GetHopTargetApproximation(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopTargetApproximation");
        }

        public static double GetHopTargetHeight(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopTargetHeight");
        }

        /// <summary>
        /// No fallback: a form without HopTargetParamsVisible makes CreateHDat throw
        /// ParameterNotFoundException.
        /// </summary>
        public static bool GetHopTargetParamsVisible(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<bool>("HopTargetParamsVisible");
        }

        public static double GetHopTargetVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("HopTargetVelocity");
        }

        /// <summary>
        /// Reads IconName from the inline form; only a missing parameter gives
        /// Statement/InlineForms, while a present parameter with a null value returns null.
        /// </summary>
        public static string GetIconName(this IInlineForm inlineForm)
        {
            ICommandParameter iconNameParameter = inlineForm.GetParameter("IconName");
            if (iconNameParameter != null)
            {
                return iconNameParameter.GetValue<string>();
            }

            return "Statement/InlineForms";
        }

        public static string GetIlfProvider(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("IlfProvider");
        }

        public static bool GetIoCont(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IoCont", () => false);
        }

        public static int GetIoDelay(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IoDelay", () => 0);
        }

        public static string GetIoExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("IoExpression");
        }

        public static string GetIoName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IoName", () => string.Empty);
        }

        public static int GetIoNumber(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<int>("IoNumber");
        }

        public static string GetIoNumberExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("IoNumberExpression");
        }

        public static int GetIoPath(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IoPath", () => 0);
        }

        public static bool GetIoState(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<bool>("IoState");
        }

        public static string GetIoStateExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("IoStateExpression");
        }

        /// <summary>
        /// Falls back to START when absent.
        /// </summary>
        public static string GetIoTriggerType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IoTriggerType", () => "START");
        }

        public static bool GetIsExternalTcp(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsExternalTcp", () => false);
        }

        public static bool GetIsTimeStamp(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsTimeStamp", () => false);
        }

        /// <summary>
        /// Reads the key TraceIterations and falls back to 1 when it is absent.
        /// </summary>
        public static int GetIterations(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("TraceIterations", () => 1);
        }

        public static string GetMotionMode(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("MotionMode");
        }

        public static string GetMotionModeExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("MotionModeExpression");
        }

        /// <summary>
        /// Gets the name of the IKrlMovementData struct.
        /// </summary>
        public static string GetMovementDataName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("MovementDataName");
        }

        public static string GetOriType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("OriType", () => "#VAR");
        }

        /// <summary>
        /// The caller supplies the fallback, which is invoked only when PathVelocity is absent;
        /// CreateLDat passes 2.
        /// </summary>
        public static double GetPathVelocity(this IDictionary<string, ICommandParameter> parameters,
            Func<double> defaultValue)
        {
            return parameters.GetValue("PathVelocity", defaultValue);
        }

        /// <summary>
        /// Same padding rule as GetAccelerationAsString, applied to the path velocity: 2 with
        /// format 1 gives 2.0.
        /// </summary>
        public static string GetPathVelocityAsString(this IDictionary<string, ICommandParameter> parameters, int? format,
            Func<double> defaultValue)
        {
            var velocityAsString = parameters.GetPathVelocity(defaultValue).ToString(CultureInfo.InvariantCulture);
            if (!format.HasValue)
            {
                return velocityAsString;
            }

            return !velocityAsString.Contains<char>('.')
                ? velocityAsString + ".".PadRight((int) format + 1, '0')
                : velocityAsString;
        }

        public static string GetPathVelocityAsString(this IDictionary<string, ICommandParameter> parameters,
            Func<double> defaultValue)
        {
            return parameters.GetPathVelocityAsString(default(int?), defaultValue);
        }

        public static string GetPointName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("PointName");
        }

        /// <summary>
        /// The caller supplies the fallback; CreatePDat passes 100.
        /// </summary>
        public static double GetPtpVelocity(this IDictionary<string, ICommandParameter> parameters,
            Func<double> defaultValue)
        {
            return parameters.GetValue("PtpVelocity", defaultValue);
        }

        /// <summary>
        /// Same padding rule: 100 with format 2 gives 100.00.
        /// </summary>
        public static string GetPtpVelocityAsString(this IDictionary<string, ICommandParameter> parameters, int? format,
            Func<double> defaultValue)
        {
            var velocityAsString = parameters.GetPtpVelocity(defaultValue).ToString(CultureInfo.InvariantCulture);
            if (!format.HasValue)
            {
                return velocityAsString;
            }

            return !velocityAsString.Contains<char>('.')
                ? velocityAsString + ".".PadRight((int) format + 1, '0')
                : velocityAsString;
        }

        public static string GetPtpVelocityAsString(this IDictionary<string, ICommandParameter> parameters,
            Func<double> defaultValue)
        {
            return parameters.GetPtpVelocityAsString(default(int?), defaultValue);
        }

        public static double GetPulseTime(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("PulseTime");
        }

        public static string GetPulseTimeAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetPulseTime().ToString(CultureInfo.InvariantCulture);
        }

        public static string GetPulseTimeExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("PulseTimeExpression");
        }

        public static string GetSplineBlockPointName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("SplineBlockPointName");
        }

        /// <summary>
        /// Returns the stored TimeStamp when it has a non-null value; a non-string value yields
        /// null through the as cast.
        /// </summary>
        public static string GetTimeStamp(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter timeStampParameter;
            if (parameters.TryGetValue("TimeStamp", out timeStampParameter) &&
                timeStampParameter.Value != null)
            {
                return timeStampParameter.Value as string;
            }
            // Formats the current local time with the current culture. Day, hour and minute appear
            // without leading zeros, month and two-digit year with them, h is the 12-hour clock
            // with no AM/PM marker, and ':' is replaced by the culture's time separator.
            return DateTime.Now.ToString("d.MM.yy h:m");
        }

        /// <summary>
        /// Falls back to 0 when absent; CreateFrameData copies it into ToolNumber.
        /// </summary>
        public static int GetToolIndex(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("ToolIndex", () => 0);
        }

        public static string GetToolName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("ToolName", () => string.Empty);
        }

        public static string GetTraceDefinition(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceDefinition");
        }

        public static string GetTraceName(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceName");
        }

        public static string GetTraceType(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TraceType");
        }

        /// <summary>
        /// Reads the key HopTransferVelocity and falls back to 0.0 when it is absent.
        /// </summary>
        public static double GetTransferVelocity(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("HopTransferVelocity", () => 0.0);
        }

        public static string GetTransferVelocityAsString(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetTransferVelocityAsString(null);
        }

        /// <summary>
        /// Same padding rule: 0 with format 1 becomes 0.0.
        /// </summary>
        public static string GetTransferVelocityAsString(this IDictionary<string, ICommandParameter> parameters,
            int? format)
        {
            var velocityAsString = parameters.GetTransferVelocity().ToString(CultureInfo.InvariantCulture);
            if (!format.HasValue)
            {
                return velocityAsString;
            }

            return !velocityAsString.Contains<char>('.')
                ? velocityAsString + ".".PadRight((int) format + 1, '0')
                : velocityAsString;
        }

        /// <summary>
        /// Core lookup behind the getters. When the key exists, its parameter is converted by
        /// ICommandParameter.GetValue&lt;T&gt;, so a null value becomes default(T) and the fallback
        /// is not used. defaultValue runs only for a missing key and only then, so it may throw or
        /// compute.
        /// </summary>
        public static T GetValue<T>(this IDictionary<string, ICommandParameter> parameters, string name,
            [NotNull] Func<T> defaultValue)
        {
            ICommandParameter parameter;
            if (parameters.TryGetValue(name, out parameter))
            {
                return parameter.GetValue<T>();
            }

            return defaultValue();
        }

        public static T GetValue<T>(this IDictionary<string, ICommandParameter> parameters, string name)
        {
            // The fallback throws ParameterNotFoundException with the key name, so every getter on
            // this form fails on a missing key but still returns default(T) for a present null
            // value.
            return parameters.GetValue<T>(name, () => { throw new ParameterNotFoundException(name); });
        }


        /// <summary>
        /// Builds a qualified name by walking up owners. If the parameter's container is an
        /// ICommandParameterValue with an Owner, the owner's full name, the container's
        /// NameSeparator and this name are joined, recursively. With a separator of '.', a
        /// parameter X whose container is owned by a top-level Point gives Point.X. Parameters in
        /// any other container return their bare name.
        /// </summary>
        public static string GetFullName(this ICommandParameter parameter)
        {
            // Guards the recursion as well, since each level passes the owner back in.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            var parameterValue = parameter.Container as ICommandParameterValue;
            if (parameterValue != null && parameterValue.Owner != null)
            {
                return parameterValue.Owner.GetFullName() + parameter.Container.NameSeparator + parameter.Name;
            }

            return parameter.Name;
        }

        /// <summary>
        /// Gets the full name of an parameter using a custom parameter container as prefix.
        /// </summary>
        /// <param name="container">The container containing the parameter. If null is passed, the parameter is used as source.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="System.ArgumentNullException"><param name="parameter" /></exception>
        internal static string GetFullName(this IParameterContainer container, ICommandParameter parameter)
        {
            // A null container defers to the single-argument form, which walks the parameter's own
            // container.
            if (container == null)
            {
                return GetFullName(parameter);
            }

            // Otherwise the prefix comes from the given container's owner, not from
            // parameter.Container, so a parameter can be named as if it sat in that container.
            var commandParameterValue = container as ICommandParameterValue;
            if (commandParameterValue != null && commandParameterValue.Owner != null)
            {
                return commandParameterValue.Owner.GetFullName() + container.NameSeparator + parameter.Name;
            }

            return parameter.Name;
        }

        /// <summary>
        /// Returns the parameter that owns the container when it is an ICommandParameterValue, and
        /// null for any other container kind; throws for a null container.
        /// </summary>
        public static ICommandParameter GetOwner(this IParameterContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            var commandConatiner = container as ICommandParameterValue;

            if (commandConatiner == null)
            {
                return null;
            }

            return commandConatiner.Owner;
        }

        /// <summary>
        /// Converts the raw value to T. Null gives default(T) (0, false or null), and a value
        /// already of type T is cast directly. Anything else goes through Convert.ChangeType, which
        /// uses the current culture for strings and throws when no conversion exists; an int 5 read
        /// as double returns 5.0.
        /// </summary>
        public static T GetValue<T>(this ICommandParameter parameter)
        {
            object value = parameter.Value;
            if (value == null)
            {
                return default(T);
            }

            if (value is T)
            {
                var valueT = (T) value;
                return valueT;
            }

            return (T) Convert.ChangeType(value, typeof (T));
        }

        /// <summary>
        /// Like the form above, except a null value returns defaultValue() instead of default(T);
        /// the fallback is invoked only in that case.
        /// </summary>
        public static T GetValue<T>(this ICommandParameter parameter, Func<T> defaultValue)
        {
            var value = parameter.Value;
            if (value == null)
            {
                return defaultValue();
            }

            if (value is T)
            {
                var valueT = (T) value;
                return valueT;
            }

            return (T) Convert.ChangeType(value, typeof (T));
        }

        public static string GetWaitForCondition(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("WaitForCondition");
        }

        /// <summary>
        /// Reads the key Time, required.
        /// </summary>
        public static double GetWaitTime(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<double>("Time");
        }

        /// <summary>
        /// Reads the key TimeExpression, required.
        /// </summary>
        public static string GetWaitTimeExpression(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue<string>("TimeExpression");
        }

        /// <summary>
        /// Fills CircMode only while it is still null, so a second call keeps values already set.
        /// The new mode sets the auxiliary point's Ori to CPTP and E1 to E6 to S, and every target
        /// point entry to Comp.
        /// </summary>
        public static void InitCircMode(this IKrlLDat lDat)
        {
            if (lDat.CircMode != null)
            {
                return;
            }

            lDat.CircMode = new KrlCircMode
            {
                AuxiliaryPoint = new KrlAuxiliaryPointMode
                {
                    Ori = KrlAuxiliaryPointValues.CPTP,
                    E1 = KrlAuxiliaryPointValues.S,
                    E2 = KrlAuxiliaryPointValues.S,
                    E3 = KrlAuxiliaryPointValues.S,
                    E4 = KrlAuxiliaryPointValues.S,
                    E5 = KrlAuxiliaryPointValues.S,
                    E6 = KrlAuxiliaryPointValues.S
                },
                TargetPoint = new KrlTargetPointMode
                {
                    Ori = KrlTargetPointValues.Comp,
                    E1 = KrlTargetPointValues.Comp,
                    E2 = KrlTargetPointValues.Comp,
                    E3 = KrlTargetPointValues.Comp,
                    E4 = KrlTargetPointValues.Comp,
                    E5 = KrlTargetPointValues.Comp,
                    E6 = KrlTargetPointValues.Comp
                }
            };
        }

        /// <summary>
        /// A missing key means false, so these flag getters never throw for an absent parameter.
        /// </summary>
        public static bool IsApxEnabled(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("ApxEnabled", () => false);
        }

        public static bool IsBlendingEnabled(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsBlendingEnabled", () => false);
        }

        /// <summary>
        /// True when Point exists and its value is not an IKrlAxis, which includes a null value;
        /// false when Point is absent.
        /// </summary>
        public static bool IsCartesianMotion(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter parameter;
            return parameters.TryGetValue("Point", out parameter) && !(parameter.Value is IKrlAxis);
        }

        public static bool IsExternalTcp(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsExternalTcp", () => false);
        }

        public static bool IsGlobal(this IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("IsGlobal", () => false);
        }

        /// <summary>
        /// False for a missing Point and for a null value, so a null Point counts as cartesian, not
        /// joint.
        /// </summary>
        public static bool IsJointMotion(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter parameter;
            return parameters.TryGetValue("Point", out parameter) && parameter.Value is IKrlAxis;
        }

        /// <summary>
        /// Writes into an existing BaseIndex parameter and returns the same dictionary for
        /// chaining; throws ParameterNotFoundException if it is missing.
        /// </summary>
        public static IDictionary<string, ICommandParameter> SetBaseIndex(
            this IDictionary<string, ICommandParameter> parameters, int baseIndex)
        {
            return parameters.SetParameterValue("BaseIndex", baseIndex);
        }

        public static IDictionary<string, ICommandParameter> SetBaseName(
            this IDictionary<string, ICommandParameter> parameters, string baseName)
        {
            return parameters.SetParameterValue("BaseName", baseName);
        }

        /// <summary>
        /// Accepts only IKrlFrame or IKrlAxis values, so null fails the check with
        /// ArgumentException; a form without a HelpPoint parameter also throws ArgumentException
        /// naming inlineForm.
        /// </summary>
        public static void SetHelpPoint(this IMotionInlineForm inlineForm, IKrlStruct point)
        {
            if (!(point is IKrlFrame) && !(point is IKrlAxis))
            {
                throw new ArgumentException("Point must be a cartesian or axis specific position struct", "point");
            }

            var parameter = inlineForm.GetParameter("HelpPoint");
            if (parameter == null)
            {
                throw new ArgumentException("The specified inline form does not have a help point parameter.",
                    "inlineForm");
            }

            parameter.Value = point;
        }

        /// <summary>
        /// Unlike the other setters, this one adds the parameter when it is missing: a string
        /// parameter created with SetIsVisible(false) is put under IconName, then its value is set.
        /// Returns the same dictionary.
        /// </summary>
        public static IDictionary<string, ICommandParameter> SetIconName(
            this IDictionary<string, ICommandParameter> parameters, string iconName)
        {
            ICommandParameter parameter;
            if (!parameters.TryGetValue("IconName", out parameter))
            {
                parameter = new CommandParameter("IconName", typeof (string)).SetIsVisible(false);
                parameters["IconName"] = parameter;
            }
            parameter.Value = iconName;
            return parameters;
        }

        /// <summary>
        /// Sets an existing inline form parameter; a name the form does not have throws
        /// ArgumentException.
        /// </summary>
        public static void SetParameterValue(this IInlineForm inlineForm, string name, object value)
        {
            var parameter = inlineForm.GetParameter(name);
            if (parameter == null)
            {
                throw new ArgumentException("name");
            }

            parameter.Value = value;
        }

        public static IDictionary<string, ICommandParameter> SetParameterValue<T>(
            this IDictionary<string, ICommandParameter> parameters, string name, T value)
        {
            return parameters.SetParameterValue<T>(name, value, false);
        }

        /// <summary>
        /// With ignoreNotFound true, a missing key is skipped and the dictionary is returned
        /// unchanged; with false, it throws ParameterNotFoundException. Parameters are never added
        /// here.
        /// </summary>
        public static IDictionary<string, ICommandParameter> SetParameterValue<T>(
            this IDictionary<string, ICommandParameter> parameters, string name, T value, bool ignoreNotFound)
        {
            ICommandParameter parameter;
            if (!parameters.TryGetValue(name, out parameter))
            {
                if (!ignoreNotFound)
                {
                    throw new ParameterNotFoundException(name);
                }
            }
            else
            {
                parameter.Value = value;
            }
            return parameters;
        }

        /// <summary>
        /// Same type check as SetHelpPoint, writing to the Point parameter.
        /// </summary>
        public static void SetPoint(this IMotionInlineForm inlineForm, IKrlStruct point)
        {
            if (!(point is IKrlFrame) && !(point is IKrlAxis))
            {
                throw new ArgumentException("Point must be a cartesian or axis specific position struct", "point");
            }

            inlineForm.GetParameter("Point").Value = point;
        }

        public static IDictionary<string, ICommandParameter> SetToolIndex(
            this IDictionary<string, ICommandParameter> parameters, int toolIndex)
        {
            return parameters.SetParameterValue("ToolIndex", toolIndex);
        }

        public static IDictionary<string, ICommandParameter> SetToolName(
            this IDictionary<string, ICommandParameter> parameters, string toolName)
        {
            return parameters.SetParameterValue("ToolName", toolName);
        }

        /// <summary>
        /// Formats with the invariant culture, so 1.5 stays 1.5 even where the current culture uses
        /// a comma; null becomes an empty string.
        /// </summary>
        public static string ToInvariantString(this object value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }

        /// <summary>
        /// Defaults to true: only a present UseInlineForm whose value converts to false turns it
        /// off, and a present null value converts to false as well.
        /// </summary>
        public static bool UseInlineForm(this IDictionary<string, ICommandParameter> parameters)
        {
            ICommandParameter parameter;
            return !parameters.TryGetValue("UseInlineForm", out parameter) || parameter.GetValue<bool>();
        }

        internal static void CreateFrameData(this IVariableGenerationContext context, bool isGlobal)
        {
            if (context.GetValue<bool>("InsideSplineBlock"))
            {
                return;
            }
            var frameDataName = (context.Parameters.IsGlobal() ? "gF" : "F") + context.Parameters.GetPointName();

            context.CreateFrameData(isGlobal, frameDataName);
        }

        /// <summary>
        /// Same naming without the spline-block check; isGlobal is taken from the parameters, so
        /// prefix, modifiers and target module agree.
        /// </summary>
        internal static void CreateFrameDataVariable(this IVariableGenerationContext context)
        {
            bool isGlobal = context.Parameters.IsGlobal();
            var frameDataName = (isGlobal ? "gF" : "F") + context.Parameters.GetPointName();

            context.CreateFrameData(isGlobal, frameDataName);
        }

        internal static void CreateFrameData(this IVariableGenerationContext context, bool isGlobal,
            string frameDataName)
        {
            int baseIndex = context.Parameters.GetBaseIndex();
            int toolIndex = context.Parameters.GetToolIndex();

            KrlIpoMode ipoFrame = context.Parameters.IsExternalTcp() ? KrlIpoMode.Tcp : KrlIpoMode.Flange;
            var structValue = new KrlFDat
            {
                BaseNumber = baseIndex,
                ToolNumber = toolIndex,
                IpoFrame = ipoFrame,
                Point2 = string.Empty
            };

            // Global frame data get Global and Type and, through FindResponsibleVariables, go to
            // Global_Points.dat; local ones get Type only.
            VariableModifiers modifiers = isGlobal ? VariableModifiers.Global | VariableModifiers.Type : VariableModifiers.Type;

            var variable = context.ModuleVariables.CreateOrUpdateVariable(context.FindResponsibleVariables(frameDataName, isGlobal),
                frameDataName,
                structValue, modifiers);

            context.SetValue("@frameData", variable);
        }

        /// <summary>
        /// Name is X plus HelpPointName with a g prefix when global, so help point A1 becomes XA1
        /// or gXA1. The value comes from HelpPoint through GetPointValueOrDefault; an E6POS or an
        /// E6AXIS is stored with its own type, and any other result throws NotSupportedException.
        /// </summary>
        internal static IVariable CreateHelpPoint(this IVariableGenerationContext context, bool isGlobal)
        {
            string variableName = (isGlobal ? "g" : string.Empty) + "X" + context.Parameters.GetHelpPointName();

            IKrlStruct pointStruct = context.GetPointValueOrDefault("HelpPoint");
            IModuleVariables moduleVariables = context.FindResponsibleVariables(variableName, isGlobal);
            VariableModifiers modifiers = isGlobal ? VariableModifiers.Global | VariableModifiers.Type : VariableModifiers.Type;

            var point = pointStruct as IKrlE6Pos;
            if (point != null)
            {
                return moduleVariables.CreateOrUpdateVariable(variableName, point, modifiers);
            }

            var axis = pointStruct as IKrlE6Axis;
            if (axis != null)
            {
                return moduleVariables.CreateOrUpdateVariable(variableName, axis, modifiers);
            }

            throw new NotSupportedException("The type " + pointStruct?.GetType().FullName +
                                            " is not supported for point variables.");
        }

        /// <summary>
        /// Same as CreateHelpPoint for the target: name X plus PointName, value from the Point
        /// parameter.
        /// </summary>
        internal static IVariable CreatePoint(this IVariableGenerationContext context, bool isGlobal)
        {
            string variableName = (isGlobal ? "g" : string.Empty) + "X" + context.Parameters.GetPointName();

            IKrlStruct pointStruct = context.GetPointValueOrDefault("Point");
            VariableModifiers modifiers = isGlobal ? VariableModifiers.Global | VariableModifiers.Type : VariableModifiers.Type;
            IModuleVariables moduleVariables = context.FindResponsibleVariables(variableName, isGlobal);

            var point = pointStruct as IKrlE6Pos;
            if (point != null)
            {
                return moduleVariables.CreateOrUpdateVariable(variableName, point, modifiers);
            }

            var axis = pointStruct as IKrlE6Axis;
            if (axis != null)
            {
                return moduleVariables.CreateOrUpdateVariable(variableName, axis, modifiers);
            }

            throw new NotSupportedException("The type " + pointStruct?.GetType().FullName +
                                            " is not supported for point variables.");
        }

        /// <summary>
        /// Global variables always go to the module variables registered for
        /// R1\System\Global_Points.dat. Non-global names use the module that already declares them
        /// globally, else the current module.
        /// </summary>
        internal static IModuleVariables FindResponsibleVariables(this IVariableGenerationContext context,
            string variableName,
            bool isGlobal)
        {
            if (isGlobal)
            {
                // A null result for that path throws InvalidOperationException instead of falling
                // back to the current module.
                return context.GetModuleVariables("R1\\System\\Global_Points.dat") ??
                       throw new
                           InvalidOperationException("The required file Global_Points.dat does not exist.");
            }

            return context.ModuleVariables.FindModuleVariablesForVariableName(variableName);
        }

        internal static string GetFrameDataName(this ICodeGenerationContext context)
        {
            return context.GetValue<IVariable>("@frameData").Name;
        }

        /// <summary>
        /// Throws for a null context, then reads SplineActions from its parameters.
        /// </summary>
        internal static SplineActions GetSplineActions(this ICodeGenerationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return context.Parameters.GetSplineActions();
        }

        /// <summary>
        /// Returns null when SplineActions is absent or holds null; a value of another type goes
        /// through Convert.ChangeType.
        /// </summary>
        internal static SplineActions GetSplineActions(this IDictionary<string, ICommandParameter> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            ICommandParameter splineActionsParameter;
            if (!parameters.TryGetValue("SplineActions", out splineActionsParameter))
            {
                return null;
            }

            return splineActionsParameter.GetValue<SplineActions>();
        }

        /// <summary>
        /// Null when there are no spline actions; otherwise their ConditionalStop, which may itself
        /// be null.
        /// </summary>
        internal static ConditionalStop GetConditionalStop(this ICodeGenerationContext context)
        {
            var splineActions = context.GetSplineActions();

            if (splineActions == null)
            {
                return null;
            }

            return splineActions.ConditionalStop;
        }

        /// <summary>
        /// A Triggers parameter takes precedence. When present, its triggers are used and
        /// SplineActions is not consulted, even if Triggers holds null, which gives an empty
        /// sequence. Without it, the triggers come from SplineActions.SplineTriggers, empty when
        /// either of those is null.
        /// </summary>
        internal static IEnumerable<SplineTrigger> GetSplineTriggers(this ICodeGenerationContext context)
        {
            ICommandParameter triggersParameter;
            if (context.Parameters.TryGetValue("Triggers", out triggersParameter))
            {
                var splineTriggers = triggersParameter.GetValue<SplineTriggers>();
                if (splineTriggers == null)
                {
                    return Enumerable.Empty<SplineTrigger>();
                }

                return splineTriggers.Triggers ?? Enumerable.Empty<SplineTrigger>();
            }

            var splineActions = context.GetSplineActions();

            if (splineActions == null)
            {
                return Enumerable.Empty<SplineTrigger>();
            }

            var splineTriggers2 = splineActions.SplineTriggers;
            if (splineTriggers2 == null)
            {
                return Enumerable.Empty<SplineTrigger>();
            }

            return splineTriggers2.Triggers;
        }

        /// <summary>
        /// Null when there are no spline actions; otherwise their ConstantVelocity.
        /// </summary>
        internal static ConstantVelocity GetConstantVelocity(this ICodeGenerationContext context)
        {
            var splineActions = context.GetSplineActions();

            if (splineActions == null)
            {
                return null;
            }

            return splineActions.ConstantVelocity;
        }

        internal static bool TryGetFrameDataName(this ICodeGenerationContext context, out string name)
        {
            IVariable variable;
            bool member = context.TryGetValue("@frameData", out variable);
            name = (((variable != null) ? variable.Name : null));
            return member;
        }

        /// <summary>
        /// These name getters read back the keys written by CreateHelpPointVariable, CreateHDat,
        /// CreateLDat or CreatePDat, and CreatePointVariable.
        /// </summary>
        internal static string GetHelpPointVariableName(this ICodeGenerationContext context)
        {
            return context.GetValue<IVariable>("@helpPointVariable").Name;
        }

        internal static string GetHopDataName(this ICodeGenerationContext context)
        {
            return context.GetValue<IVariable>("@hopData").Name;
        }

        internal static string GetMovementDataName(this ICodeGenerationContext context)
        {
            return context.GetValue<IVariable>("@movementData").Name;
        }

        internal static string GetPointVariableName(this ICodeGenerationContext context)
        {
            return context.GetValue<IVariable>("@pointVariable").Name;
        }

        internal static bool TryGetMovementDataName(this ICodeGenerationContext context, out string movementDataName)
        {
            IVariable variable;
            bool result = context.TryGetValue("@movementData", out variable);
            movementDataName = (((variable != null) ? variable.Name : null));
            return result;
        }

        /// <summary>
        /// Checks MovementDataName first: it throws ParameterNotFoundException if the key is
        /// missing and MissingParameterValueException if its value is null. Only then is the
        /// MovementData parameter read, which must be an IVariableCommandParameter. The out name is
        /// that parameter's VariableName, and the struct is its value converted to T.
        /// </summary>
        private static T EnsureMovementDataName<T>(this IVariableGenerationContext context, out string variableName)
        {
            if (context.Parameters.GetMovementDataName() == null)
            {
                throw new MissingParameterValueException(new[] {"MovementDataName"});
            }

            var parameter = (IVariableCommandParameter) context.Parameters["MovementData"];

            variableName = parameter.VariableName;
            return parameter.GetValue<T>();
        }

        /// <summary>
        /// Gets the current value of the parameter named pointValueName if existing and exchanges the undefined E6POS with the default.
        /// </summary>
        private static IKrlStruct GetPointValueOrDefault(this IVariableGenerationContext context,
            string pointValueName)
        {
            // Only an IKrlE6Pos or IKrlE6Axis value is returned as it is, with E6POS checked
            // first.
            ICommandParameter parameter;
            if (context.Parameters.TryGetValue(pointValueName, out parameter))
            {
                var point = parameter.Value as IKrlE6Pos;
                if (point != null)
                {
                    return point;
                }

                var axis = parameter.Value as IKrlE6Axis;
                if (axis != null)
                {
                    return axis;
                }
            }

            // A missing parameter, a null value or any other value type falls through to this
            // fixed E6POS parsed from the literal.
            return KrlE6Pos.FromString(
                "{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }");
        }
    }
}
