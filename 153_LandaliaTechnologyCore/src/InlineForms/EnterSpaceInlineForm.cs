/*
 * Backs the inline form that enters a robot-team work space. It starts from the parameter set of
 * RoboTeamParameterBuilder.ForEnterSpace. It refreshes the WorkSpace names from the configuration
 * when Configure runs, and again whenever the WorkSpaces configuration property changes. The code
 * generator and the importer it hands out both work on this form's parameters.
 */
using System;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
  public class EnterSpaceInlineForm : RoboTeamInlineForm
  {
    public static readonly string Identifier = "ENTERSPACE";

    public EnterSpaceInlineForm(ITechnology technology, ITpBasisConfiguration configuration) :
        base(technology, RoboTeamParameterBuilder.ForEnterSpace(), configuration)
    {
      SetupUseInlineFormCodeGeneratorSync();
    }

    [PropertyChangedBy("WorkSpace", "Blending")]
    public override string DisplayText
    {
      get
      {
        // The ordinal == check means only the exact string "CONTINUE" adds the suffix; any other
        // value adds nothing, including null. For example, a workspace shown as "Cell" with
        // CONTINUE gives "Enter Space Cell CONT".
        var blendingDisplayText = ParameterDictionary["Blending"].GetValue<string>() == "CONTINUE" ? " CONT" : string.Empty;
        return "Enter Space " + ParameterDictionary["WorkSpace"].GetValueDisplayName() + blendingDisplayText;
      }
    }

    public override string Name
    {
      get { return Identifier; }
    }

    public int Workspace
    {
      // The fallback given to GetParameterValue here is -1, while ExitSpaceInlineForm uses 0 and
      // treats that value as release all.
      get { return GetParameterValue("WorkSpace", p=> -1); }
      set { SetParameterValue("WorkSpace", value); }
    }

    public override void Configure()
    {
      UpdateWorkSpaceNames();
    }

    protected override void ConfigurationChanged(string propertyName)
    {
      base.ConfigurationChanged(propertyName);
      // The base handling runs first. The name comparison is ordinal, so only a change of
      // WorkSpaces refreshes the names.
      if (string.Equals(propertyName, nameof(TpBasisConfiguration.WorkSpaces), StringComparison.Ordinal))
      {
        UpdateWorkSpaceNames();
      }
    }

    protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
    {
      return new EnterSpaceCodeGenerator(ParameterDictionary);
    }

    protected override IKrlLanguageImporter GetKrlParameterImporter()
    {
      return new EnterSpaceParameterImporter(this);
    }

    private void UpdateWorkSpaceNames()
    {
      // This passes false, where ExitSpaceInlineForm passes true for the same call.
      RoboTeamParameters.UpdateWorkSpaceNames(this, Configuration, false);
    }
  }
}
