/*
 * Backs the inline form that leaves a robot-team work space. It mirrors the enter form: the
 * parameters come from RoboTeamParameterBuilder.ForExitSpace, and the WorkSpace names are
 * refreshed on Configure and on WorkSpaces configuration changes. Here a workspace value of 0 has
 * its own display text.
 */
using System;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
  public class ExitSpaceInlineForm : RoboTeamInlineForm
  {
    public static readonly string Identifier = "EXITSPACE";

    public ExitSpaceInlineForm(ITechnology technology, ITpBasisConfiguration configuration) :
        base(technology, RoboTeamParameterBuilder.ForExitSpace(), configuration)
    {
      SetupUseInlineFormCodeGeneratorSync();
    }

    public bool Blending
    {
      // The fallback here is false.
      get { return GetParameterValue("Blending", p => false); }
      set { SetParameterValue("Blending", value); }
    }

    [PropertyChangedBy("WorkSpace")]
    public override string DisplayText
    {
      get
      {
        // NOTE Release all will be a special case. Don't confuse the user with releasing a specific WS.
        if (Workspace == 0)
        {
          return "Exit Space Release All";
        }

        // If the form has no WorkSpace parameter, the null-conditional yields null and the
        // concatenation gives just "Exit Space ".
        return "Exit Space " + this.GetParameter("WorkSpace")?.GetValueDisplayName();
      }
    }

    public override string Name
    {
      get { return Identifier; }
    }

    public int Workspace
    {
      // The fallback is 0, the same value that DisplayText shows as release all.
      get { return GetParameterValue("WorkSpace", p => 0); }
      set { SetParameterValue("WorkSpace", value); }
    }

    public override void Configure()
    {
      UpdateWorkSpaceNames();
    }

    protected override void ConfigurationChanged(string propertyName)
    {
      base.ConfigurationChanged(propertyName);
      // The base handling runs first. The ordinal match on the nameof string limits the refresh to
      // WorkSpaces changes.
      if (string.Equals(propertyName, nameof(TpBasisConfiguration.WorkSpaces), StringComparison.Ordinal))
      {
        UpdateWorkSpaceNames();
      }
    }

    protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
    {
      return new ExitSpaceCodeGenerator(ParameterDictionary);
    }

    protected override IKrlLanguageImporter GetKrlParameterImporter()
    {
      return new ExitSpaceParameterImporter(this);
    }

    private void UpdateWorkSpaceNames()
    {
      // This passes true, where EnterSpaceInlineForm passes false for the same call.
      RoboTeamParameters.UpdateWorkSpaceNames(this, Configuration, true);
    }
  }
}
