using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using Landalia.TechnologyCore;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Provides several extension methods for <see cref="InlineFormMotionStatement"/> instances.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Converts the statement to the passed <paramref name="motion" />.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <param name="motion">The motion.</param>
        public static void ConvertTo(this InlineFormMotionStatement motionStatement, Landalia.TechnologyCore.Motion motion)
        {
            // The enum name is upper-cased to match the identifier form, so Motion.Lin becomes
            // "LIN" and then "BasisTech/LIN".
            motionStatement.ConvertTo(motion.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Converts the statement to the passed <paramref name="motion" />.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <param name="motion">The motion.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="motionStatement" /> or <paramref name="motion" /> is null.</exception>
        public static void ConvertTo(this InlineFormMotionStatement motionStatement, string motion)
        {
            if (motionStatement == null)
            {
                throw new ArgumentNullException(nameof(motionStatement));
            }

            if (motion == null)
            {
                throw new ArgumentNullException(nameof(motion));
            }

            // A statement without an inline form cannot be looked up through a technology, so it
            // is built from scratch instead; only the six motions handled by InitializeTo are
            // accepted on that path.
            if (motionStatement.InlineForm == null)
            {
                InitializeTo(motionStatement, motion);
            }
            else
            {
                var name = $"BasisTech/{motion}";
                // allowNull is false, so an unknown technology or form throws
                // InvalidOperationException instead of returning null, and the cast below always
                // gets a non-null value.
                var inlineForm = motionStatement.TechnologyManager.GetInlineFormFromIdentifier(name, motionStatement.GetRobot(), false);
                motionStatement.ConvertTo((Landalia.TechnologyCore.IMotionInlineForm)inlineForm);
            }
        }

        /// <summary>
        /// Converts the statement to a classic circ motion.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="motionStatement" /> is null.</exception>
        public static void ConvertToClassicCirc(this InlineFormMotionStatement motionStatement)
        {
            motionStatement.ConvertTo(Landalia.TechnologyCore.Motion.Circ);
        }

        /// <summary>
        /// Converts the statement to a classic lin motion.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="motionStatement" /> is null.</exception>
        public static void ConvertToClassicLin(this InlineFormMotionStatement motionStatement)
        {
            motionStatement.ConvertTo(Landalia.TechnologyCore.Motion.Lin);
        }

        /// <summary>
        /// Converts the statement to a classic ptp motion.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="motionStatement" /> is null.</exception>
        public static void ConvertToClassicPtp(this InlineFormMotionStatement motionStatement)
        {
            motionStatement.ConvertTo(Landalia.TechnologyCore.Motion.Ptp);
        }

        /// <summary>
        /// Initializes the statement to the passed <paramref name="motion" />.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <param name="motion">The motion.</param>
        public static void InitializeTo(this InlineFormMotionStatement motionStatement, Landalia.TechnologyCore.Motion motion)
        {
            motionStatement.InitializeTo(motion.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Initializes the statement to the passed <paramref name="motion" />.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <param name="motion">The motion.</param>
        public static void InitializeTo(this InlineFormMotionStatement motionStatement, string motion)
        {
            // The input is upper-cased here as well, so "lin" and "LIN" behave the same; any other
            // motion throws NotSupportedException, and a null motion throws when ToUpperInvariant
            // is called.
            switch (motion.ToUpperInvariant())
            {
                case "PTP":
                    motionStatement.InitializeToClassicPtp();
                    break;
                case "LIN":
                    motionStatement.InitializeToClassicLin();
                    break;
                case "CIRC":
                    motionStatement.InitializeToClassicCirc();
                    break;
                case "SPTP":
                    motionStatement.InitializeToSplinePtp();
                    break;
                case "SLIN":
                    motionStatement.InitializeToSplineLin();
                    break;
                case "SCIRC":
                    motionStatement.InitializeToSplineCirc();
                    break;
                default:
                    throw new NotSupportedException($"The motion {motion} is not supported.");
            }
        }

        /// <summary>
        /// Gets the best matching inline form name for the given motion.
        /// </summary>
        /// <param name="motionStatement">The motion statement.</param>
        /// <param name="motion">The motion.</param>
        /// <returns>The best matching inline form name.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="motionStatement"/> is null.</exception>
        internal static string? GetBestMatchingInlineFormName(this InlineFormMotionStatement motionStatement, Landalia.TechnologyCore.Motion motion)
        {
            if (motionStatement == null)
            {
                throw new ArgumentNullException(nameof(motionStatement));
            }

            var inlineForm = motionStatement.InlineForm;
            if (inlineForm == null)
            {
                return null;
            }

            // The statement's own technology may name a conversion target, for example one of its
            // own forms for the motion, and that target is tried before the basis form.
            if (inlineForm.Technology is Landalia.TechnologyCore.IMotionInlineFormConverter technology
                && technology.TryGetConversionTargetName(inlineForm, motion, out var target))
            {
                return $"{inlineForm.Technology.Name}/{target}";
            }

            // Fallback: Motion.Ptp gives "BasisTech/PTP".
            return $"BasisTech/{motion.ToString().ToUpperInvariant()}";
        }

        /// <summary>
        /// Returns the technologies available to the statement's robot; throws
        /// ArgumentNullException when the statement is null.
        /// </summary>
        internal static IEnumerable<Landalia.TechnologyCore.ITechnology> GetAvailableTechnologies(this InlineFormMotionStatement motionStatement)
        {
            if (motionStatement == null)
            {
                throw new ArgumentNullException(nameof(motionStatement));
            }

            var robot = motionStatement.GetRobot();

            return motionStatement.TechnologyManager.GetTechnologies(robot);
        }

        /// <summary>
        /// Gets the inline form described by an identifier of the form "technology/inlineform".
        /// </summary>
        /// <param name="technologyManager">The technology manager.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="robot">The robot.</param>
        /// <param name="allowNull">If set to <c>true</c> null is returned when nothing is found.</param>
        /// <returns>The inline form.</returns>
        internal static Landalia.TechnologyCore.IInlineForm? GetInlineFormFromIdentifier(this ITechnologyManager technologyManager, string identifier, ISimComponent robot, bool allowNull)
        {
            if (technologyManager == null)
            {
                throw new ArgumentNullException(nameof(technologyManager));
            }

            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            // The technology name comes before the first slash and the form name after it; any
            // further segments are ignored, so "BasisTech/LIN/x" still resolves to LIN.
            var parts = identifier.Split('/');
            if (parts.Length < 2)
            {
                throw new InvalidOperationException($"The identifier {identifier} has an invalid format.");
            }

            // The technology name is compared with ==, so the match is ordinal and case-sensitive,
            // and the first technology with that name wins.
            var technology = technologyManager.GetTechnologies(robot).FirstOrDefault(t => t.Name == parts[0]);
            if (technology == null)
            {
                // With allowNull set, a missing technology and a missing form both give null; a
                // bad format still throws.
                if (allowNull)
                {
                    return null;
                }

                throw new InvalidOperationException($"The technology {parts[0]} could not be found.");
            }

            if (technology.TryGetInlineForm(parts[1], out var inlineForm))
            {
                return inlineForm;
            }

            if (allowNull)
            {
                return null;
            }

            throw new InvalidOperationException($"The inline form {parts[1]} could not be found in technology {technology.Name}.");
        }

        /// <summary>
        /// Gets the inline form matching the passed statements.
        /// </summary>
        /// <param name="controllerTechnologyManager">The controller technology manager.</param>
        /// <param name="statements">The statements.</param>
        /// <returns>The inline form or null.</returns>
        internal static Landalia.TechnologyCore.IInlineForm? GetInlineFormForStatements(this IControllerTechnologyManager controllerTechnologyManager, IEnumerable<IKrlStatement> statements)
        {
            var info = controllerTechnologyManager.GetTechnologyInfo(statements);
            if (info.IsValid())
            {
                // Provider, command and variant details take priority over the technology/form
                // name pair; the name pair is used only when they are absent.
                if (info.TryGetProviderInfo(out var provider, out var command, out var variant))
                {
                    return controllerTechnologyManager.GetInlineForm(provider, command, variant);
                }

                if (info.TryGetIdentifierInfo(out var technologyName, out var inlineFormName))
                {
                    var technology = controllerTechnologyManager.GetTechnology(technologyName);
                    if (technology != null && technology.TryGetInlineForm(inlineFormName, out var inlineForm))
                    {
                        return inlineForm;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the inline form matching the passed statements of the robot.
        /// </summary>
        /// <param name="technologyManager">The technology manager.</param>
        /// <param name="robot">The robot.</param>
        /// <param name="statements">The statements.</param>
        /// <returns>The inline form or null.</returns>
        internal static Landalia.TechnologyCore.IInlineForm? GetInlineFormForStatements(this ITechnologyManager technologyManager, ISimComponent robot, IEnumerable<IKrlStatement> statements)
        {
            if (technologyManager == null)
            {
                throw new ArgumentNullException(nameof(technologyManager));
            }

            // The controller manager is taken for this robot, so the lookup only sees technologies
            // available to that robot.
            return technologyManager.GetTechnologyManager(robot).GetInlineFormForStatements(statements);
        }

        private static Landalia.TechnologyCore.TechnologyInfo GetTechnologyInfo(this IControllerTechnologyManager technologyManager, IEnumerable<IKrlStatement> statements)
        {
            var statementArray = statements.ToArray();
            var statementCount = TransformationUtils.GetTechnologyInfo(statementArray, out var provider, out var command, out var variant);
            // A positive count means the statements themselves carry technology information, and
            // the technology list is not searched.
            if (statementCount > 0)
            {
                return new Landalia.TechnologyCore.TechnologyInfo
                {
                    StatementCount = statementCount,
                    Provider = provider,
                    Command = command,
                    Variant = variant,
                };
            }

            var bestInfo = Landalia.TechnologyCore.TechnologyInfo.Empty;
            // Each expert technology looks only at the first statement; the one claiming the most
            // statements wins, and on a tie the earlier one is kept because the comparison is
            // strict.
            foreach (var technology in technologyManager.GetTechnologies().OfType<Landalia.TechnologyCore.IExpertTechnology>())
            {
                // For an empty statement list, FirstOrDefault passes null to each technology.
                var info = technology.GetTechnologyInfo(statementArray.FirstOrDefault());
                if (info.IsValid() && info.StatementCount > bestInfo.StatementCount)
                {
                    bestInfo = info;
                }
            }

            return bestInfo;
        }
    }
}
