/*
 * Unregisters one template's installation metadata on Execute and registers the same metadata
 * again on Compensate, through the static TemplateRegistration class with null as the third
 * argument. Both directions log the template name first. Initialize does nothing.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Templates;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Action to unregister templates.
    /// </summary>
    internal class UnregisterTemplateAction : InstallAction
    {
        private const bool GlobalAction = true;
        private readonly TemplateInstallationMetadata template;

        /// <summary>
        /// The template name is the manifest action and the display name, with UnregisterTemplate
        /// as the sequence. UninstallOptionAction creates one of these per template definition,
        /// after that template's file deletes.
        /// </summary>
        internal UnregisterTemplateAction(TemplateInstallationMetadata template)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = template.Template.Name, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UnregisterTemplate), template.Template.Name, (int)InstallSequence.UnregisterTemplate, GlobalAction)
        {
            this.template = template;
        }

        /// <inheritDoc/>
        public override void Compensate()
        {
            WriteInfoToAllLogs("[{0}]\tCompensating unregister template '{1}'",
                               Name,
                               template.Template.Name);

            TemplateRegistration.RegisterTemplate(template, OptionInstallationLogger, null);
        }

        /// <inheritDoc/>
        public override void Execute(IInstallationSession session)
        {
            WriteInfoToAllLogs("[{0}]\tExecuting unregister template '{1}'",
                               Name,
                               template.Template.Name);

            // Uses the metadata stored at construction, so Compensate registers exactly what was
            // unregistered here.
            TemplateRegistration.UnregisterTemplate(template, OptionInstallationLogger, null);
        }

        /// <inheritDoc />
        public override void Initialize(IInstallationSession environment)
        {
            /* Do nothing.                                                                                        */
            /* This action is used during reverse order of uninstall or update action. Its creation is enough.    */
        }
    }
}
