/*
 * Reads and writes simulation view settings stored in a KRL comment line, as either a named
 * predefined view or a set of camera parameters. ConvertToKrl writes the marker, then either the
 * view expression or 'Key=value' pairs joined by ';', then an optional '/animate' suffix. ParseKrl
 * undoes these steps in reverse: it strips the marker, then the slash suffix, then splits the
 * fields. The public static helpers work on any ISimulationViewStatementConfig, and the
 * transformer overrides route through them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;
using static System.StringSplitOptions;

// ReSharper disable StringLiteralTypo
namespace LanviTix.Programming.Statements.Transformation
{
    /// <summary>
    /// Transformer for <see cref="SetSimulationViewStatement" />.
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class SetSimulationViewStatementTransformer : StatementTransformer<SetSimulationViewStatement, IKrlEmptyLine>
    {
        /// <inheritdoc />
        public override int Priority
        {
            get { return 500; }
        }

        /// <summary>
        /// Determines whether the comment is related to this transformer.
        /// </summary>
        /// <param name="comment">The comment to evaluate.</param>
        /// <returns><c>True</c> if the comment is related to an instance of a <see cref="SetSimulationViewStatement"/>; otherwise <c>false</c>.</returns>
        public static bool IsSetSimulationViewComment(string comment)
        {
            // Leading spaces, tabs and ';' are removed first, so the text is recognised with or
            // without the comment character. A null comment becomes empty and returns false, and
            // the marker must be followed by a space.
            var trimmedComment = comment?.TrimStart(' ', ';', '\t') ?? string.Empty;

            return
                trimmedComment.StartsWith("@SETSIMULATIONVIEW ", StringComparison.OrdinalIgnoreCase) ||
                trimmedComment.StartsWith("@SETSIMULATIONVIEW_C ", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Converts the instance of <paramref name="config"/> to KRL code.
        /// </summary>
        /// <param name="config">The configuration of the set simulation view statement.</param>
        /// <returns>The created KRL code.</returns>
        public static string ConvertToKrl(ISimulationViewStatementConfig config)
        {
            // A predefined view 'Front' with animation, not motion related, gives
            // ';@SETSIMULATIONVIEW Front /animate'.
            if (config.UsePredefinedView)
                return $@";@SETSIMULATIONVIEW{GetCont(config)}{config.ViewExpression}{GetAnimate(config)}";
            
            // For camera mode, a motion related config with only position and far plane set gives
            // ';@SETSIMULATIONVIEW_C CameraPosition=0,0,1000;CameraFarPlane=5000'.
            return $@";@SETSIMULATIONVIEW{GetCont(config)}{GetCameraParameters(config)}{GetAnimate(config)}";
        }

        /// <summary>
        /// Parses the configuration from KRL code.
        /// </summary>
        /// <param name="krl">The KRL code to parse.</param>
        /// <returns>The parsed configuration from the KRL code.</returns>
        public static ISimulationViewStatementConfig ParseKrl(string krl)
        {
            // Uses the same trimming and marker test as IsSetSimulationViewComment, so null comes
            // back exactly for the comments that method rejects.
            var parsed = krl?.TrimStart(' ', ';', '\t') ?? string.Empty;

            if (!parsed.StartsWith("@SETSIMULATIONVIEW ", StringComparison.OrdinalIgnoreCase) &&
                !parsed.StartsWith("@SETSIMULATIONVIEW_C ", StringComparison.OrdinalIgnoreCase))
                return null;

            var config = new ParsedConfig();

            if (parsed.StartsWith("@SETSIMULATIONVIEW_C ", StringComparison.OrdinalIgnoreCase))
            {
                // Only the marker and its trailing space are cut off, leaving for example
                // 'CameraPosition=0,0,1000 /animate'.
                parsed = parsed.Substring("@SETSIMULATIONVIEW_C ".Length);
                config.MotionRelated = true;
            }
            else
            {
                parsed = parsed.Substring("@SETSIMULATIONVIEW ".Length);
                config.MotionRelated = false;
            }
            
            bool animate;
            // The slash suffix must be removed before field parsing. Only the text before the
            // first '/' or '\' goes on, so a field value containing a slash is cut at that point.
            parsed = ParseAnimated(parsed, out animate);
            config.Animate = animate;

            var fields = ParseFields(parsed);

            // Any valid Key=value pair switches to camera mode. A body such as 'Front' contains no
            // '=' and is therefore taken as a predefined view expression.
            if (fields.Count > 0)
            {
                config.UsePredefinedView = false;
                string value;

                // Keys match regardless of case, an absent key becomes an empty string, and keys
                // other than these four are ignored.
                config.CameraPosition = fields.TryGetValue("CameraPosition", out value) ? value : string.Empty;
                config.CameraNearPlane = fields.TryGetValue("CameraNearPlane", out value) ? value : string.Empty;
                config.CameraFarPlane = fields.TryGetValue("CameraFarPlane", out value) ? value : string.Empty;
                config.CameraFieldOfViewY = fields.TryGetValue("CameraFieldOfViewY", out value) ? value : string.Empty;                
            }
            else
            {
                config.UsePredefinedView = true;
                config.ViewExpression = parsed.Trim();
            }

            return config;
        }

        /// <inheritdoc />
        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // if a set simulation view statement is found in the statement we add the first one found. this should be the only found instance.
            var emptyline = context.PrimaryStatement as IKrlEmptyLine;

            // A primary statement that is not an IKrlEmptyLine gives a null comment here, which
            // yields 0.
            return IsSetSimulationViewComment(emptyline?.Comment) ? 1 : 0;
        }

        /// <inheritdoc />
        public override void TransformToKrl(SetSimulationViewStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append(ConvertToKrl(statement));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            var simStatement = context.AddStatement<SetSimulationViewStatement>();
            // The statement is added before parsing; if ParseKrl returns null, it keeps its
            // default values.
            var config = ParseKrl(statement.Comment);

            if (config == null)
                return;

            simStatement.MotionRelated = config.MotionRelated;
            simStatement.UsePredefinedView = config.UsePredefinedView;
            simStatement.Animate = config.Animate;
            simStatement.CameraFarPlane = config.CameraFarPlane;
            simStatement.CameraFieldOfViewY = config.CameraFieldOfViewY;
            simStatement.CameraNearPlane = config.CameraNearPlane;
            simStatement.CameraPosition = config.CameraPosition;
            simStatement.ViewExpression = config.ViewExpression;
        }           
        
        private static Dictionary<string, string> ParseFields(string krl)
        {
            var fields = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Empty segments from doubled or trailing ';' are dropped, and segments without a
            // usable Key=value form are skipped.
            var pairs = krl.Split(new[] { ';' }, RemoveEmptyEntries);

            foreach (var pair in pairs)
            {
                string key, value;

                if (TryParseKeyValue(pair, out key, out value))
                    fields.Add(key, value);
            }

            return fields;
        }

        private static bool TryParseKeyValue(string pair, out string key, out string value)
        {
            // Empty pieces are removed, so 'CameraNearPlane=' has one piece and is rejected; for
            // 'A=1=2' only '1' is kept as the value.
            var keyValue = pair.Split(new[] { '=' }, RemoveEmptyEntries);

            if (keyValue.Length < 2)
            {
                key = null;
                value = null;
                return false;
            }

            key = keyValue[0].Trim();
            value = keyValue[1].Trim();

            return true;
        }

        private static string ParseAnimated(string krl, out bool animate)
        {
            // 'Front /animate' splits into 'Front ' and 'animate'. The first piece is never
            // tested, so a body of just '/animate' splits into 'animate' alone, leaves animate
            // false and returns 'animate'.
            var parts = krl.Split(new[] {'/', '\\'}, RemoveEmptyEntries);

            animate = false;

            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i].Trim().Equals("ANIMATE", StringComparison.InvariantCultureIgnoreCase))
                    animate = true;
            }

            // Empty input yields no pieces; FirstOrDefault then returns null, and the empty string
            // is used instead.
            return parts.FirstOrDefault() ?? string.Empty;
        }

        private static string GetCameraParameters(ISimulationViewStatementConfig config)
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(config.CameraPosition))
                sb.Append($"{nameof(ISimulationViewStatementConfig.CameraPosition)}=" + config.CameraPosition);

            if (!string.IsNullOrWhiteSpace(config.CameraNearPlane))
            {
                // A ';' goes in only between two present parameters, so there is never a leading
                // or trailing separator.
                if (sb.Length > 0)
                    sb.Append(";");

                sb.Append($"{nameof(ISimulationViewStatementConfig.CameraNearPlane)}=" + config.CameraNearPlane);
            }

            if (!string.IsNullOrWhiteSpace(config.CameraFarPlane))
            {
                if (sb.Length > 0)
                    sb.Append(";");

                sb.Append($"{nameof(ISimulationViewStatementConfig.CameraFarPlane)}=" + config.CameraFarPlane);
            }

            if (!string.IsNullOrWhiteSpace(config.CameraFieldOfViewY))
            {
                if (sb.Length > 0)
                    sb.Append(";");

                sb.Append($"{nameof(ISimulationViewStatementConfig.CameraFieldOfViewY)}=" + config.CameraFieldOfViewY);
            }

            return sb.ToString();
        }

        private static string GetAnimate(ISimulationViewStatementConfig config)
        {
            if (!config.Animate)
                return string.Empty;

            // The suffix is written in lower case; ParseAnimated compares without regard to case.
            return @" /animate";
        }

        private static string GetCont(ISimulationViewStatementConfig config)
        {
            // The returned text always ends with the space that IsSetSimulationViewComment and
            // ParseKrl expect after the marker.
            if (!config.MotionRelated)
                return @" ";

            return "_C ";
        }

        /// <summary>
        /// Holds ParseKrl's result; properties that ParseKrl does not set keep their defaults of
        /// false or null.
        /// </summary>
        private class ParsedConfig : ISimulationViewStatementConfig
        {
            public bool UsePredefinedView { get; set; }
            public string ViewExpression { get; set; }
            public bool Animate { get; set; }
            public bool MotionRelated { get; set; }
            public string CameraPosition { get; set; }
            public string CameraNearPlane { get; set; }
            public string CameraFarPlane { get; set; }
            public string CameraFieldOfViewY { get; set; }
        }        
    }
}
