/*
 * Inline form for a PROGSYNC block with a single WAIT / NO WAIT choice on top of the SyncBase
 * fields. It emits a fold with one SYNCCMD call for the current sync mark. The call's mask is the
 * team bit mask, lowered by one when NO WAIT is chosen. The Wait flag travels as a bool in
 * properties and as "True"/"False" in parameters. The list field uses "1"/"0", and old-format
 * blocks use "1" for wait.
 */
namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
  #region using

  using System.Collections.Generic;
  using BelneVel.BasisTech.InlineForms.Helper;
  using BelneVel.Common.Technology.InlineFormGeneration;
  using BelneVel.Common.Technology.Krl;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.Krl;

  #endregion

  /// <summary>
  /// The prog sync.
  /// </summary>
  public class ProgSync : SyncBase
  {
    #region Constants

    private const string ProgSyncWaitIdentifier = "Wait";

    #endregion

    #region Fields

    /// <summary>
    /// Keys match what the field shows and OnWaitChanged expects: "1" means wait and any other key
    /// means no wait.
    /// </summary>
    private Dictionary<string, string> waitDictionary = new Dictionary<string, string> { { "0", "NO WAIT" }, { "1", "WAIT" } };

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgSync"/> class.
    /// </summary>
    public ProgSync()
    {
    }

    #endregion

    #region Public Properties

    public bool Wait { get; set; }

    #endregion

    #region Methods

    protected override void AddElementsAfter()
    {
      var label = this.InlineFormGenerator.AddListField(ProgSyncWaitIdentifier, this.waitDictionary, this.OnWaitChanged);
      // Maps the bool back to the dictionary key so the field opens on the current choice.
      label.Value = this.Wait ? "1" : "0";
      label.Translate = false;
      label.TranslateValues = false;
    }

    /// <summary>
    /// The initialize inline form generator.
    /// </summary>
    protected override void AddElementsBefore()
    {
      this.InlineFormGenerator.AddLabel("PROGSYNC").Translate = false;
    }

    protected override bool CanDoBlockChange(InlineFormParameters parameters)
    {
      if (parameters.ContainsKey(ProgSyncWaitIdentifier))
      {
        return true;
      }

      return base.CanDoBlockChange(parameters);
    }

    protected override InlineFormParameters GetParameters()
    {
      var parameters = base.GetParameters();

      // Stored as bool.ToString(), i.e. "True" or "False", the same form OnMigrateParameters
      // writes.
      parameters.Add(ProgSyncWaitIdentifier, this.Wait.ToString());

      return parameters;
    }

    protected override void InitializeProperties(InlineFormParameters parameters)
    {
      base.InitializeProperties(parameters);

      // Defaults to no wait when no stored value is found.
      this.Wait = ParameterHelper.GetInitialValue(
        ProgSyncWaitIdentifier,
        parameters,
        this.ModuleParameters,
        this.GlobalCache,
       false);
    }

    protected override void OnBlockChange(
      InlineFormParameters changedPointParameters,
      InlineFormParameters parametersOfMe,
      InlineFormParameters changedParameters)
    {
      // This passes changedPointParameters as the first argument, as GeoLink does.
      base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
      // Only a changed Wait value overwrites this block's stored one; the merged set is then
      // reloaded and regenerated into the current fold.
      if (changedParameters.ContainsKey(ProgSyncWaitIdentifier))
      {
        parametersOfMe.AddOrChange(ProgSyncWaitIdentifier, changedParameters[ProgSyncWaitIdentifier]);
      }

      this.InitializeProperties(parametersOfMe);

      var krl = this.GenerateKrl();
      this.Module.ReplaceCurrentFold(krl);
    }

    protected override void OnCloseInlineForm(bool accept)
    {
      base.OnCloseInlineForm(accept);
      if (accept)
      {
        // update this.Frame.
        this.InlineFormGenerator.UpdatePendingInputs();

        this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();

        // insert block into editor:
        var krl = this.GenerateKrl();
        this.WriteKrl(krl);
      }
    }

    protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
    {
      var migrated = base.OnMigrateParameters(parameters);

      // "6" should be Wait setting
      if (parameters.ContainsKey("6"))
      {
        // Old key "6" counts as wait only when it is exactly "1"; any other value becomes "False".
        migrated.Add(ProgSyncWaitIdentifier, parameters["6"] == "1" ? bool.TrueString : bool.FalseString);
      }

      return migrated;
    }

    protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
    {
      base.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
      this.SaveValueToGlobalCacheAndModulParameters(ProgSyncWaitIdentifier, this.Wait);
    }

    private string GenerateKrl()
    {
      var krl = new StatementList();

      // Produces a header such as "PROGSYNC S1 -> 1_2 NO WAIT ;%{PE}"; the doubled braces become
      // literal braces.
      krl.Add(new Krl.Fold
                {
                  Value = string.Format(
                    "PROGSYNC {0} {1} {2} {3} ;%{{PE}}",
                    this.ActualSyncSetting.SyncMark,
                    "->",
                    this.ActualSyncSetting.DisplaySyncListString,
                    this.Wait ? "WAIT" : "NO WAIT")
                });

      krl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

      // The mask comes from the current sync list; with NO WAIT it drops by one, so 7 becomes 6,
      // while WAIT sends it unchanged.
      var mask = this.ActualSyncSetting.SyncBitMask;
      if (!this.Wait)
      {
        mask--;
      }

      krl.AddCall("SYNCCMD", new Id("#ProgSync"), this.ActualSyncSetting.SyncMark, mask);
      krl.Add(new Krl.FoldEnd());

      return krl.ToKrl();
    }

    private void OnWaitChanged(ChildBase field, string oldValue, string newValue)
    {
      this.Wait = newValue == "1";
    }

    #endregion
  }
}
