/*
 * Registers one template through the static TemplateRegistration helper during Execute and
 * unregisters it in Compensate, logging the template name after each step. The action runs at the
 * RegisterTemplate step, is flagged global, and marks the package as modified once it is
 * initialized.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Templates;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  internal class RegisterTemplateAction : InstallAction
  {
    private const bool GlobalAction = true;
    private readonly TemplateInstallationMetadata template;

    internal RegisterTemplateAction(TemplateInstallationMetadata template)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = template.Template.Name, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.RegisterTemplate), template.Template.Name, (int)InstallSequence.RegisterTemplate, GlobalAction)
    {
        this.template = template;
    }

    public override void Compensate()
    {
      TemplateRegistration.UnregisterTemplate(template, OptionInstallationLogger);
      // The log line comes after the unregister call, so it is written only if unregistering did
      // not throw.
      WriteInfoToAllLogs("[{0}]\tUnregistered Template '{1}'", Name, template.Template.Name);
    }

    public override void Execute(IInstallationSession session)
    {
      TemplateRegistration.RegisterTemplate(template, OptionInstallationLogger);
      WriteInfoToAllLogs("[{0}]\tRegistered Template '{1}'", Name, template.Template.Name);
    }

    public override void Initialize(IInstallationSession environment)
    {
      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
    }
  }
}
