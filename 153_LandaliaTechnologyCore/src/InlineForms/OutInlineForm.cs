/*
 * Backs the inline form for writing a $OUT output, and it has two modes. With UseInlineForm set,
 * the typed number, state, name and CONT fields are used. Without it, free-text number and state
 * expressions are used. A change of UseInlineForm swaps which fields are visible. Changes to the
 * expressions, CONT or the name re-decide whether the CodeGeneration parameter may be edited. The
 * constructor applies both updates once after registering the callbacks.
 */
using System;
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
  public class OutInlineForm : InlineFormBase
  {
    public static readonly string Identifier = "OUT";

    /// <summary>
    /// Uses the default OUT parameter set from ParameterBuilder.ForOut.
    /// </summary>
    public OutInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForOut())
    {
    }

    public OutInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters) :
        base(technology, parameters)
    {
      RegisterParameterChangedCallback("UseInlineForm", _ =>
      {
        UpdateVisibility();
      });

      // Each of the next four callbacks watches a value that CodeGeneratorSwitchEnabled reads.
      RegisterParameterChangedCallback("IoNumberExpression", _ =>
      {
        // re-evaluate code generator switch
        UpdateCodeGenerator();
      });

      RegisterParameterChangedCallback("IoStateExpression", _ =>
      {
        // re-evaluate code generator switch
        UpdateCodeGenerator();
      });

      RegisterParameterChangedCallback("IoCont", _ =>
      {
        // re-evaluate code generator switch
        UpdateCodeGenerator();
      });

      RegisterParameterChangedCallback("IoName", _ =>
      {
        // re-evaluate code generator switch
        UpdateCodeGenerator();
      });

      SetupUseInlineFormCodeGeneratorSync();

      // Both updates run once here, so visibility and the read-only state match the parameters
      // passed in before any change event arrives.
      UpdateVisibility();
      // update initial state of code generation parameter
      UpdateCodeGenerator();
    }

    public bool Cont
    {
      get { return GetParameterValue<bool>("IoCont"); }
      set { SetParameterValue("IoCont", value); }
    }

    [PropertyChangedBy("IoNumber", "IoState", "IoName", "IoNumberExpression", "IoStateExpression", "UseInlineForm", "IoCont")]
    public override string DisplayText
    {
      get { return ComputeDisplayText(); }
    }

    public override string Name
    {
      get { return Identifier; }
    }

    public int Number
    {
      get { return GetParameterValue<int>("IoNumber"); }
      set { SetParameterValue("IoNumber", value); }
    }

    public string NumberExpression
    {
      get { return GetParameterValue<string>("IoNumberExpression"); }
      set { SetParameterValue("IoNumberExpression", value); }
    }

    public bool State
    {
      get { return GetParameterValue<bool>("IoState"); }
      set { SetParameterValue("IoState", value); }
    }

    public string StateExpression
    {
      get { return GetParameterValue<string>("IoStateExpression"); }
      set { SetParameterValue("IoStateExpression", value); }
    }

    public bool UseInlineForm
    {
      get { return GetParameterValue<bool>("UseInlineForm"); }
      set { SetParameterValue("UseInlineForm", value); }
    }

    /// <summary>
    /// In inline mode this returns the typed Number. Otherwise it returns a number only for a
    /// literal integer expression: "5" gives 5, while "$IN[3]" or "i+1" gives null.
    /// </summary>
    public int? GetIoNumber()
    {
      if (UseInlineForm)
      {
        return Number;
      }

      if (int.TryParse(NumberExpression, out var ioNumber))
      {
        return ioNumber;
      }

      return null;
    }

    protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
    {
      return new OutCodeGenerator(ParameterDictionary);
    }

    protected override IKrlLanguageImporter GetKrlParameterImporter()
    {
      return new OutParameterImporter(this);
    }

    /// <summary>
    /// In inline mode the switch is enabled only without CONT and without an IoName. In expression
    /// mode both texts must parse: "7" with "FALSE" enables it, because bool.TryParse ignores case,
    /// while "7" with "$IN[1]" does not.
    /// </summary>
    private bool CodeGeneratorSwitchEnabled()
    {
      if (UseInlineForm)
      {
        return !Cont && string.IsNullOrEmpty(ParameterDictionary.GetIoName());
      }

      return int.TryParse(NumberExpression, out var _) && bool.TryParse(StateExpression, out var _);
    }

    private string ComputeDisplayText()
    {
      if (UseInlineForm)
      {
        string ioNameOrNumberDisplayName = GetIoDisplayName();
        // For example, IoNumber 3 with no name, State true and Cont false gives "OUT[3]
        // STATE=TRUE"; setting Cont appends " CONT".
        return ioNameOrNumberDisplayName + " STATE=" + State.ToString().ToUpperInvariant() + (Cont ? " CONT" : string.Empty);
      }
      else
      {
        // Expression mode shows the raw texts, e.g. "$OUT[5] = TRUE".
        return "$OUT[" + NumberExpression + "] = " + StateExpression;
      }
    }

    private string GetIoDisplayName()
    {
      var ioName = ParameterDictionary.GetIoName();
      // A non-empty IoName takes precedence over the number.
      if (!string.IsNullOrEmpty(ioName))
      {
        return ioName;
      }

      return string.Format("OUT[{0}]", ParameterDictionary.GetIoNumber());
    }

    private void UpdateCodeGenerator()
    {
      bool createInlineFormCode = CodeGeneratorSwitchEnabled();
      // CodeGeneration stays read-only whenever the switch is not enabled.
      ParameterDictionary["CodeGeneration"].SetIsReadonly(!createInlineFormCode);
    }

    private void UpdateVisibility()
    {
      bool useInlineForm = GetParameterValue<bool>("UseInlineForm");

      // The typed fields are shown only in inline mode. The expression fields and Comment are
      // shown only in expression mode.
      SetIsVisible("IoNumber", useInlineForm);
      SetIsVisible("IoCont", useInlineForm);
      SetIsVisible("IoName", useInlineForm);
      SetIsVisible("IoState", useInlineForm);
      SetIsVisible("IoStateExpression", !useInlineForm);
      SetIsVisible("IoNumberExpression", !useInlineForm);
      SetIsVisible("Comment", !useInlineForm);
    }
  }
}
