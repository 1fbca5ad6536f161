using System;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// RoboTeam parameters encapsulates shared formulations of parameters that are used in context
    /// of RoboTeam technology functions like GeoLink or ProgSync.
    /// </summary>
    public static class RoboTeamParameterBuilderExtensions
    {
        /// <summary>
        /// Adds a workspace number parameter.
        /// </summary>
        /// <param name="builder">The builder instance.</param>
        /// <param name="releaseAll">Is this instance a "Release all" component?</param>
        /// <returns>The appended builder.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddWorkSpaceNumber([Properties.NotNull] this IParameterBuilder builder, bool releaseAll)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // WorkSpaceLogic is given "ExitSpace" for release-all and "EnterSpace" otherwise; the
            // workspace number starts at 1.
            return builder.CreateIntParameter("WorkSpace")
                          .WithDisplayName("WorkSpace")
                          .WithKrlParameter(new WorkSpaceLogic(releaseAll ? "ExitSpace" : "EnterSpace"))
                          .WithValue(1)
                          .Done();
        }

        /// <summary>
        /// Adds a blending selection parameter.
        /// </summary>
        /// <param name="builder">The builder instance.</param>
        /// <returns>The appended builder.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddBlending([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // False is the default, so a new statement starts without blending.
            return builder.CreateBoolParameter("Blending")
                          .WithDisplayName("Blending")
                          .WithKrlParameter(new BlendingLogic())
                          .WithKrlParameterName("EnterSpaceCont", 99002)
                          .WithAllowedValue(false, Resources.NoBlendingText)
                          .WithAllowedValue(true, Resources.BlendingText)
                          .WithValue(false)
                          .Done();
        }

        /// <summary>
        /// Adds the module name to be executed on the remote controller.
        /// </summary>
        /// <param name="builder">The builder on which to add the parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static IParameterBuilder AddModuleName([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Defaults to "MsgLib"; the validation rejects an empty name.
            return builder.CreateStringParameter("ModuleName")
                          .WithDisplayName(Resources.Program)
                          .WithKrlParameterName("Remote.Command", 100010)
                          .WithValue("MsgLib")
                          .WithValidation(RoboTeamValidations.NotEmptyString)
                          .Done();
        }

        /// <summary>
        /// Adds sync list paramter and wait selection parameter.
        /// </summary>
        /// <param name="builder">The builder instance.</param>
        /// <param name="syncListParameter">Here the sync list referencs parameter is returns.</param>
        /// <returns>The appended builder.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddWait([Properties.NotNull] this IParameterBuilder builder, ICommandParameter syncListParameter)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Only bit 0 of the sync-list value holds the wait flag; the other bits are kept. For
            // example 6 becomes 7 when true, and 7 becomes 6 when false.
            void SetValue(ICommandParameter syncList, bool? value)
            {
                // A null value from the editor leaves the sync list unchanged.
                if (!value.HasValue)
                {
                    return;
                }

                if (value.Value)
                {
                    syncList.Value = syncList.GetValue<int>() | 1;
                }
                else
                {
                    syncList.Value = syncList.GetValue<int>() & ~1;
                }
            }

            return builder.CreateBoolReferenceParameter("Wait", syncListParameter)
                          .WithDisplayName("Wait")                          
                          .WithKrlParameterName("Wait", 99904)
                          .WithGetter(syncList => (syncList.GetValue<int>() & 1) > 0)
                          .WithSetter(SetValue)
                          .WithVisibility(true)
                          .Done();
        }        

        /// <summary>
        /// Adds a memeber index parameter (e.g. 1, 2, ...).
        /// </summary>
        /// <param name="builder">The parameter builder instance.</param>
        /// <param name="memberIndexParameter">Gets the index parameter instance.</param>
        /// <returns>The changed builder.</returns>
        public static T AddTeamMemberIndex<T>([Properties.NotNull] this T builder,
                                              out ICommandParameter memberIndexParameter)
            where T: class, IParameterBuilder
        {
            // No null check here, so a null builder fails on this call. The range starts at 2 and
            // so does the value, so the lowest member index that can be chosen is 2.
            builder.CreateIntParameter("TeamMember")
                   .WithDisplayName(Resources.TeamMember)
                   .WithKrlParameter(new RemoteRobotLogic())
                   .WithVisibility(true)
                   .WithRange(2, int.MaxValue)
                   .WithValue(2)
                   .Done(out memberIndexParameter);

            return builder;
        }

        /// <summary>
        /// Adds a human readble team member name (e.g. R1, R2, ...).
        /// </summary>
        /// <param name="builder">The parameter builder instance.</param>
        /// <param name="memberIndexParameter">The index parameter referenced by the new one.</param>
        /// <returns>The changed builder.</returns>
        public static T AddTeamMemberName<T>([Properties.NotNull] this T builder,
                                             ICommandParameter memberIndexParameter)
            where T: class, IParameterBuilder
        {
            builder.CreateStringReferenceParameter("TeamMemberName", memberIndexParameter)
                   .WithVisibility(false)
                   .WithGetter(indexParameter =>
                   {
                       // Returns an empty name when no index parameter is referenced.
                       if (indexParameter == null)
                       {
                           return string.Empty;
                       }

                       var possibleValue = indexParameter.GetAllowedValues()
                                                         .FirstOrDefault(x => Equals(x.Value, indexParameter.Value));

                       // Uses the display name of a matching allowed value if there is one,
                       // otherwise "R" plus the index; for example index 3 with no allowed values
                       // gives "R3".
                       return possibleValue?.DisplayName ?? $"R{indexParameter.Value}";
                   })
                   .Done();

            return builder;
        }

        /// <summary>
        /// Adds a <c>role</c> selection which is the executed role of the controller (e.g. master).
        /// Since GeoLink only supports master/slave this string is the counterpart to
        /// <c>GeoLinkType</c> as boolean (in KRL) and subsequently bool variable.
        /// </summary>
        /// <param name="builder">The builder instance on which to add the parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static IParameterBuilder AddRole([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            
            // Only "MASTER" and "SLAVE" are offered, and "MASTER" is the default.
            return builder.CreateStringParameter("Role")
                          .WithDisplayName(Resources.RoboTeamRole)
                          .WithAllowedValue("MASTER", "Master")
                          .WithAllowedValue("SLAVE", "Slave")
                          .WithValue("MASTER")
                          .WithKrlParameterName("GeoLink.Type",99904)
                          .Done();
        }

        /// <summary>
        /// Adds the movement type.
        /// </summary>
        /// <param name="builder">The builder instance.</param>
        /// <returns>The parameter builder instance.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddMovementType([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Hidden, and "OLD" is the default.
            return builder.CreateStringParameter("MotionKind")
                          .WithDisplayName(Resources.MotionType)
                          .WithAllowedValue("OLD", "Classic")
                          .WithAllowedValue("NEW", "Spline")
                          .WithValue("OLD")
                          .WithKrlParameterName("GeoLink.Movement", 99905)
                          .WithVisibility(false)
                          .Done();
        }

        /// <summary>
        /// Adds linked base paramer. This is similar to <b>$BASE_NO</b> in KRL.
        /// </summary>
        /// <param name="builder">The builder instance on which to add the parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static IParameterBuilder AddLinkedBaseNumber([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            return builder.CreateIntParameter("LinkedBase")
                          .WithDisplayName(Resources.LinkedBase)
                          .WithValue(1)
                          .WithKrlParameterName("GeoLink.BaseNo", 99906)
                          .WithVisibility(false)
                          .Done();
        }

        /// <summary>
        /// Adds the synchronization label parameter.
        /// </summary>
        /// <param name="builder">The builder instance on which to add the parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddSyncLabel([Properties.NotNull] this IParameterBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            return builder.CreateStringParameter("SyncId")
                          .WithDisplayName(Resources.SyncMark)
                          .WithKrlParameterName("SyncLabel", 1500)
                          .WithValue("Label")
                          .WithValidation(RoboTeamValidations.NotEmptyString)
                          .Done();
        }

        /// <summary>
        /// Adds a hidden parameter holding the remote inline form command.
        /// </summary>
        /// <param name="builder">The builder instance on which to add the parameter.</param>
        /// <param name="command">The command to execute on the remote controller.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="builder"/> is <c>null</c>.</exception>
        public static IParameterBuilder AddRemoteIlfCommand([Properties.NotNull] this IParameterBuilder builder, string command)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Hidden and fixed by the factory method, such as "WAIT" or "START"; a null command is
            // stored as it is.
            return builder.CreateStringParameter("RemoteIlfCommand")
                          .WithKrlParameterName("IlfCommand", 99001)
                          .WithValue(command)
                          .WithVisibility(false)
                          .Done();
        }
    }
}
