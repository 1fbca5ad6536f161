using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A builder type for RoboTeam related inline forms.
    /// </summary>
    public class RoboTeamParameterBuilder : ParameterBuilderBase
    {
        /// <summary>
        /// Creates a builder for a 'EnterSpace to' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForEnterSpace()
        {
            // Only this factory starts from a RoboTeamParameterBuilder and adds blending;
            // ExitSpace has no blending parameter.
            return new RoboTeamParameterBuilder()
                .AddProvider("belnevel.basistech.inlineforms.roboteam.enterspace")
                .AddWorkSpaceNumber(false)
                .AddBlending()
                .AddUseInlineForm()
                .AddCodeGeneratorType()
                .AddIconName("Statement/workspace-enter");
        }

        /// <summary>
        /// Creates a builder for a 'ExitSpace from' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForExitSpace()
        {
            return ParameterBuilder.CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.roboteam.exitspace")
                .AddWorkSpaceNumber(true)
                .AddUseInlineForm()
                .AddCodeGeneratorType()
                .AddIconName("Statement/workspace-exit");
        }

        /// <summary>
        /// Creates a builder for a 'ProgSync' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForProgSync()
        {
            return ParameterBuilder.CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.roboteam.progsync")
                .AddSyncLabel()
                .AddSyncList(out var syncListParameter, x =>
                             {
                                 x.WithKrlParameter(new CoopRobotsLogic
                                                    {
                                                        AlwaysIncludeLocalRobot = true
                                                    });
                             })
                .AddUseInlineForm()
                .AddCodeGeneratorType()
                .AddWait(syncListParameter)
                .AddIconName("Statement/ProgSync");
        }

        /// <summary>
        /// Creates a builder for a 'RemoteWait' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForRemoteWait()
        {
            // The remote factories share one provider string and differ by the command parameter;
            // RemoteStart also adds a module name.
            return ParameterBuilder.CreateNew()
                 .AddProvider("belnevel.basistech.inlineforms.roboteam.remote")
                 .AddRemoteIlfCommand("WAIT")
                 .AddTeamMemberIndex(out var memberIndexParameter)
                 .AddTeamMemberName(memberIndexParameter);
        }

        /// <summary>
        /// Creates a builder for a 'GeoLink' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForGeoLink()
        {
            return ParameterBuilder.CreateNew()
                 .AddProvider("belnevel.basistech.inlineforms.roboteam.geolink")
                 .AddRole()
                 .AddSyncLabel()
                 .AddMovementType()
                 .AddSyncList(x =>
                 {
                     // Starts with the sync list set to 3.
                     x.WithValue(3);
                 })
                 .AddLinkedBaseNumber()
                 .AddIconName("Statement/geolink");
        }

        /// <summary>
        /// Creates a builder for a 'RemoteStart' inline form.
        /// </summary>
        /// <returns>A builder to create the new inline form type.</returns>
        public static IParameterBuilder ForRemoteStart()
        {
            return ParameterBuilder.CreateNew()
                 .AddProvider("belnevel.basistech.inlineforms.roboteam.remote")
                 .AddRemoteIlfCommand("START")
                 .AddTeamMemberIndex(out var memberIndexParameter)
                 .AddTeamMemberName(memberIndexParameter)
                 .AddModuleName()
                 ;
        }
    }
}
