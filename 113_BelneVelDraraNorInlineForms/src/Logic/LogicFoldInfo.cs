using System.Collections.Generic;
using System.Globalization;
using System;

using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Parser.Params;

using System.Linq;
using System.Text.RegularExpressions;

using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.Logic
{
  public class LogicFoldInfo : IInlineformFoldInfo
  {
    public List<FoldModelFold> ChildList;

    /// <summary>
    /// Form-Variablen-Dictionary
    /// </summary>
    private readonly Dictionary<string, string> foldModulVariants;

    /// <summary>
    /// Owner of this object. Members that read parent.Module see the cursor as it is at call time,
    /// while CurrentFold and LogicMovementFold stay fixed from construction.
    /// </summary>
    private readonly ILogicBase parent;

    
    /// <summary>
    /// Parameter der zugehörigen movefold.
    /// </summary>
    private FoldParams foldparams;

    /// <summary>
    /// The order of steps matters: GetParentFold creates the shared foldparams instance, and
    /// ParseChildren both reuses it and needs LogicMovementFold to be set.
    /// </summary>
    public LogicFoldInfo(ILogicBase parent)
    {
      this.parent = parent;

      // Built with the default, case-sensitive comparer, so a lookup such as "ibgn" matches only
      // an IlfVariant spelled exactly that way.
      foldModulVariants = new Dictionary<string, string>();
      LogicMovementFold = GetParentFold();

      // Null when the current cursor line is not inside a fold; members below check for that
      // before reading it.
      CurrentFold = parent.Module.FoldModel.GetFoldByLineNumber(parent.Module.LineCursorIsOn);
      ParseChildren();

      ChildList = new List<FoldModelFold>();
    }

    /// <summary>
    /// Bezugsfold aus Makro, also die Move8-Fold
    /// </summary>
    public FoldModelFold LogicMovementFold { get; private set; }

    /// <summary>
    /// Die dem Logik-Typ zugeordnete Fold, ohne Kommentar!
    /// </summary>
    public FoldModelFold CurrentFold { get; private set; }

    /// <summary>
    /// UP
    /// </summary>
    public bool IsUpAndIbgnAllowed
    {
      // True only in an UP/FOLGE module with no "ibgn" child variant. Without a movement fold the
      // dictionary is empty, so only the file name decides.
      get { return IsModuleInUpOrFolge() && !foldModulVariants.ContainsKey("ibgn"); }
    }

    /// <summary>
    /// Letzter Inlineform-Parameter der Bezugsfold. move8
    /// </summary>
    public InlineFormParameters GetParentParameters
    {
      get
      {
        // Uses a fresh FoldParams, so the shared foldparams keeps whatever it last parsed.
        FoldParams oyIlfParameter = new FoldParams();
        if (LogicMovementFold == null)
        {
          return null;
        }

        oyIlfParameter.Parse(LogicMovementFold.StartLine.Text);
        return oyIlfParameter;
      }
    }

    /// <summary>
    /// IBGN UP
    /// </summary>
    public bool IsIbgnAndUpAllowed
    {
      get
      {
        String ilfVariant;
        String fold;
        Boolean isIlfVariantUp = false;
        Boolean isIlfVariantCycupUp = false;

        // Without a movement fold this returns false, and the shared foldparams is then never
        // touched.
        if (LogicMovementFold == null)
          return false;
        
        // Every child entry is parsed in turn into the shared foldparams. The scan stops at the
        // first child that blocks.
        foreach (FoldModelEntryBase childFold in LogicMovementFold.Children)
        {
          this.foldparams.Parse(childFold.Text);
          
          this.foldparams.TryGetValue("IlfVariant", out ilfVariant);
          this.foldparams.TryGetValue("Fold", out fold);
          // UP schon gesetzt
          if (ilfVariant != null && ilfVariant.StartsWith("UP", System.StringComparison.InvariantCultureIgnoreCase))
          {
            isIlfVariantUp = true;
            break;
          }

          // CYCUP schon aber nicht in Macro gesetzt
          if (fold != null && ilfVariant != null && ilfVariant.StartsWith("CYCUP", System.StringComparison.InvariantCultureIgnoreCase) && fold.IndexOf("MAKRO", System.StringComparison.InvariantCultureIgnoreCase) < 0)
          {
            // A CYCUP child blocks only when its Fold parameter lacks "MAKRO". For example, Fold
            // "CYCUP MAKRO 3" is skipped and the scan goes on.
            isIlfVariantCycupUp = true;
            break;
          }
        }

        // UP oder CYCUP im vorhanden (nicht in MAKRO)
        if (isIlfVariantUp || isIlfVariantCycupUp)
        {
          return false;
        }

        // No child blocked, so the result depends only on the module file name.
        return IsModuleInUpOrFolge();
      }
    }

    /// <summary>
    /// FOLGE
    /// </summary>    
    public bool IsFoldInFolgeOrUp
    {
      get { return IsModuleInUpOrFolge(); }
    }

    public bool IsFoldInFolge
    {
      // The test looks only at the file name, ignoring case; the fold structure plays no part.
      get { return this.parent.Module.FileName.IndexOf("FOLGE", System.StringComparison.InvariantCultureIgnoreCase) >= 0; }
    }

    public bool IsCursorBeforeFolgeStart
    {
      get
      {
        // Stays 0 when no top-level fold holds the marker text; then the comparison below is false
        // for any line number of 0 or more.
        int folgeLineCount = 0;
        foreach (FoldModelFold folds in parent.Module.FoldModel.TopLevelFolds)
        {
          if (folds.Text.ToUpper().Contains("WARTE AUF FOLGENSTART"))
          {
            folgeLineCount = folds.StartLine.LineNumber;
            break;
          }
        }
        int lineOfCurrentFold;
        if (CurrentFold != null)
        {
          lineOfCurrentFold = CurrentFold.StartLine.LineNumber;
        }
        else
        {
          lineOfCurrentFold = parent.Module.LineCursorIsOn;
        }
        return lineOfCurrentFold < folgeLineCount;
      }
    }

    /// <summary>
    /// End-Fold-Zeile
    /// </summary>
    public bool IsCursorOnEndFold
    {
      // True only when the cursor sits exactly on the end line of the movement fold.
      get { return (LogicMovementFold != null && parent != null) && parent.Module.LineCursorIsOn.Equals(LogicMovementFold.EndLine.LineNumber); }
    }

    public bool IsCursorOnHiddenFold
    {
      get
      {
        if (parent != null)
        {
          // Looks up the fold under the cursor again at call time; a "{H}" in its start line, in
          // any case, is enough.
          var fold = parent.Module.FoldModel.GetFoldByLineNumber(parent.Module.LineCursorIsOn);
          if (fold != null && fold.StartLine.Text.ToUpper().Contains("{H}"))
            return true;
        }

        int hiddenTeachLine = 0;

        // Otherwise, inside a move8 current fold, it remembers the last line containing ";FOLD
        // {H}", with that exact spelling.
        if (CurrentFold != null && CurrentFold.StartLine.Text.ToUpper().Contains("move8".ToUpper()))
        {
          foreach (FoldModelTextLine textLine in CurrentFold.Lines)
          {
            if (textLine.Text.Contains(";FOLD {H}"))
            {
              hiddenTeachLine = textLine.LineNumber;
            }
          }
        }

        // The cursor must be strictly below that line. With the hidden line at 120, cursor 121
        // gives true and cursor 120 gives false.
        if (((parent != null) && (hiddenTeachLine != 0)) && (parent.Module.LineCursorIsOn > hiddenTeachLine))
        {
          return true;
        }
        return false;
      }
    }

    public bool IsCurrentFoldMovementFold
    {
      // Also true whenever a movement fold was found at opening, no matter what CurrentFold holds.
      get { return (CurrentFold != null && (CurrentFold.Text.ToLower().Contains("move8") || CurrentFold.Text.ToLower().Contains("suchen8"))) || (LogicMovementFold != null); }
    }

    public bool IsCurrentFoldSplineFold
    {
      // A "spline" match at index 0 does not count, since the test is > 0. End-spline folds are
      // included through IsCurrentFoldEndSplineFold.
      get { return (CurrentFold != null && (CurrentFold.Text.IndexOf("spline", StringComparison.InvariantCultureIgnoreCase) > 0 || IsCurrentFoldEndSplineFold)); }
    }

    public bool IsCurrentFoldEndSplineFold
    {
      get { return (CurrentFold != null && CurrentFold.Text.IndexOf("endspline", StringComparison.InvariantCultureIgnoreCase) > 0); }
    }

    public bool IsCurrentFoldSingleSplineFold
    {
      // Delegates the text test to Functions; false when there is no current fold.
      get { return (CurrentFold != null && Functions.IsCurrentFoldSingleSplineFold(CurrentFold.Text)); }
    }
    /// <summary>
    ///  Makro noch im Header/vor "Anfangsfold"
    /// </summary>
    public bool IsSPSBeforeMakroBegin
    {
      // Needs at least one top-level fold. True when the cursor line comes before the first
      // top-level fold's start line.
      get { return parent.Module.FoldModel.TopLevelFolds[0].StartLine.LineNumber > parent.Module.LineCursorIsOn; }
    }
    /// <summary>
    ///  Makro hinter dem unsichtbaren Teach-Bereich
    /// </summary>
    public bool IsSPSInMakroAfterHiddenFold
    {
      get
      {
        var folds = parent.Module.FoldModel.TopLevelFolds;
        // Needs at least one top-level fold. True when the cursor is at or below the start line of
        // the last one.
        return folds[folds.Count - 1].StartLine.LineNumber <= parent.Module.LineCursorIsOn;
      }
    }

    /// <summary>
    /// FB-erlaubt?
    /// </summary>
    public bool IsFBAllowed
    {
      // Same rule as IsUpAndIbgnAllowed, but with the key "fb".
      get { return IsModuleInUpOrFolge() && !foldModulVariants.ContainsKey("fb"); }
    }

    public bool IsSPSLastElementInStep
    {
      get
      {
        // Counts every entry in Children, text lines and folds alike, against the limit of 4.
        if(LogicMovementFold != null)
          return LogicMovementFold.Children.Count <= 4;
        else
          return false;
      }
    }

    public bool IsSPSBeforeFirstTrigger
    {
      get
      {
        foreach (FoldModelFold fold in parent.Module.FoldModel.TopLevelFolds)
        {
          // Only the first top-level fold containing "Trigger 1" (case-sensitive) decides; with
          // none, the result is false.
          if (fold.Text.IndexOf("Trigger 1", StringComparison.InvariantCulture) >= 0)
          {
            return (parent.Module.LineCursorIsOn < fold.StartLine.LineNumber);
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Rules that exclude variants, shared by the next members. A servogun child blocks weave, bs
    /// and another servogun. A weav child blocks servogun, and a bsbo or bsari child blocks
    /// servogun.
    /// </summary>
    public bool IsWeaveAllowed
    {
      get
      {
        return (foldModulVariants.ContainsKey("servogun") == false);
      }
    }

    public bool IsServoGunWithWeavAllowed
    {
      get { return !this.foldModulVariants.ContainsKey("weav"); }
    }

    public bool ExistServoGun
    {
      get { return this.foldModulVariants.ContainsKey("servogun"); }
    }

    public bool ExistAnaVprop
    {
      get { return this.foldModulVariants.ContainsKey("anavprop"); }
    }

    public bool IsServoGunWithBsAllowed
    {
      get { return !this.foldModulVariants.ContainsKey("bsbo") && !this.foldModulVariants.ContainsKey("bsari"); }
    }

    public bool IsServoGunWithServoGunAllowed
    {
      get { return !this.foldModulVariants.ContainsKey("servogun"); }
    }

    public bool IsBsAllowed
    {
      get { return !this.foldModulVariants.ContainsKey("servogun"); }
    }

    public bool IsSPSInMakroTriggerOnEmptyLineAllowed
    {
      get
      {
        // A cursor inside any fold is allowed outright; the scan below runs only on lines outside
        // folds.
        var currentFold = parent.Module.FoldModel.GetFoldByLineNumber(parent.Module.LineCursorIsOn);
        if (currentFold != null)
          return true;
        
        var topLevelFolds = parent.Module.FoldModel.TopLevelFolds;
        var vTriggerBefore = false;
        // Walks top-level folds until one ends at or after the cursor. A VTRIGGER start line sets
        // the flag and a later "{H}" start line clears it. Example: VTRIGGER fold ending at 10,
        // cursor at 12, gives true; a {H} fold between them gives false.
        foreach (var fold in topLevelFolds)
        {
          if(fold != null && fold.EndLine.LineNumber >= parent.Module.LineCursorIsOn)
            break;
          if(fold != null && !String.IsNullOrEmpty(fold.Text) && fold.StartLine.Text.IndexOf("VTRIGGER", StringComparison.InvariantCultureIgnoreCase) >= 0)
            vTriggerBefore = true;
          if(fold != null && !String.IsNullOrEmpty(fold.Text) && fold.StartLine.Text.IndexOf("{H}", StringComparison.InvariantCultureIgnoreCase) >= 0)
            vTriggerBefore = false;
        }
        if(vTriggerBefore) //Wenn der VTrigger einen Teach vorher schon existiert
          return true;

        return false;
      }
    }

    /// <summary>
    /// WBOASG-Fold auf der oberen Ebene vorhanden?
    /// Bei der positionsunabhängigen Aufnahme von Wboasg Fold auf den Roboter soll die Variante in der gleichen (i.e. Makro) Module erlaubt sein id = 619630
    /// Als paramter muss das Line-Number von Wboasg übergegeben wird
    /// </summary>
    public bool IsWboasgAllowed(int lineNumber)
    {
      const string WBOASG_KEY = "WBOASG";//-> Es ist erlaubt, den ONL Keyword mit verschiedenen Buchstabe Groß und Klein zu schreiben
      // Shortcut: in UP/FOLGE modules, any module without a "wboasg" child is allowed at once.
      if (IsModuleInUpOrFolge() && !foldModulVariants.ContainsKey("wboasg"))
      {
        return true;
      }
      if (LogicMovementFold == null)
      {
        return false;
      }
      bool hasWboasgAlreadyExisted = false;

      // Only direct child folds are scanned here, unlike the Children walks elsewhere.
      foreach (var childFold in LogicMovementFold.DirectChildFolds)
      {
        foldparams.Parse(childFold.Text);
        string ilfVariant;
        this.foldparams.TryGetValue("IlfVariant", out ilfVariant);

        if (ilfVariant != null && ilfVariant.StartsWith(WBOASG_KEY, System.StringComparison.InvariantCultureIgnoreCase) &&
            childFold.Text.Contains("ONL"))
        {
          if (lineNumber == childFold.StartLine.LineNumber &&
              parent.OpenReason.OpenAction == OpenActions.ActionModify)
          {
            continue;
          }
          hasWboasgAlreadyExisted = true;
          break;
        }
      }

      if (hasWboasgAlreadyExisted)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// IBGN-, CYCUP-Fold erlaubt?.
    /// </summary>
    /// <param name="expression">Ausdruck der InlineForm addieren mit dem Ausdruck der Makro, falls der Parameter vorhanden ist.</param>
    public bool IsIbgnAndCycUpAllowed(string expression = null)
    {
      string expressionOfCurrentForm;
      if (String.IsNullOrEmpty(expression))
      {
        // With no expression given, the code of the form's current field list is checked.
        expressionOfCurrentForm = this.parent.IlfGenerator.GetExpressionCode(parent.IlfGenerator.FieldList);
      }
      else
      {
        expressionOfCurrentForm = expression;
      }
      string macroVariant, ibgnVariant, cycupVariant;
      // The values are child fold texts stored by ParseChildren, so the "makro" test on
      // cycupVariant searches that fold's text.
      foldModulVariants.TryGetValue("ibgn", out ibgnVariant);
      foldModulVariants.TryGetValue("up", out macroVariant);
      foldModulVariants.TryGetValue("cycup", out cycupVariant);

      //Wenn in der aktuellen Form Makro vorhanden ist oder noch kein IBGN existiert -> IBGN immer erlauben
      if (expressionOfCurrentForm != null && (containsWithInvarianCulture(expressionOfCurrentForm, "makro") || ibgnVariant == null))
      {
        // Rule 1: the form mentions makro, or no ibgn child exists yet.
        return true;
      }

      //Wenn in der aktuellen Form IBGN vorhanden ist, dann IBGN erlauben, 
      //wenn die Macro UP nicht vorhanden und CYCUP nicht vorhanden oder in der Makro ist
      if (expressionOfCurrentForm != null && containsWithInvarianCulture(expressionOfCurrentForm, "ibgn") && macroVariant == null && (cycupVariant == null || containsWithInvarianCulture(cycupVariant, "makro")))
      {
        // Rule 2: the form mentions ibgn, there is no "up" child, and any cycup child lies in a
        // makro.
        return true; 
      }
      // wenn im Expression etwas anderes enthalten ist, als MAKRO, UP oder IBGN, dann IBGN erlauben
      if ((expressionOfCurrentForm != null && !containsWithInvarianCulture(expressionOfCurrentForm, "makro")
          && !containsWithInvarianCulture(expressionOfCurrentForm, "up")
          && !containsWithInvarianCulture(expressionOfCurrentForm, "ibgn"))
         )
      {
        // Rule 3 matches substrings, so "CYCUP 1" contains "up". With an ibgn child present, all
        // three rules fail for "CYCUP 1" and the result is false.
        return true;
      }

      return false;
    }

    public bool IsBsSwitchPointInPtpAllowed(ref string inlineFormExpression, string logicType = null)
    {
      // No movement fold, or an empty start line, means nothing is checked. Otherwise the shared
      // foldparams now holds the movement fold's start line.
      if (LogicMovementFold != null && !String.IsNullOrEmpty(LogicMovementFold.StartLine.Text))
        foldparams.Parse(LogicMovementFold.StartLine.Text);
      else
      {
        return true;
      }
      string logicTypeValue = logicType;
      if (String.IsNullOrEmpty(logicType))
      {
        logicTypeValue = parent.IlfGenerator.LogicType.ToString();
      }
      string schaltpktValue = string.Empty;
      string ilfVariantValue;
      int schaltpktValueIndex = 0;
      bool isPtpOrKptpOrSptp = false;

      foldparams.TryGetValue("IlfVariant", out ilfVariantValue);
      if (ilfVariantValue != null)
      {
        // The PTP, KPTP and SPTP prefixes are compared ignoring case.
        if (ilfVariantValue.StartsWith("PTP", System.StringComparison.InvariantCultureIgnoreCase) || ilfVariantValue.StartsWith("KPTP", System.StringComparison.InvariantCultureIgnoreCase)
            || ilfVariantValue.StartsWith("SPTP", System.StringComparison.InvariantCultureIgnoreCase))
        {
          isPtpOrKptpOrSptp = true;
        }
      }
      //Wenn Logik ist und es wurden noch keine Änderungen durch das Formular gemacht
      if (string.IsNullOrEmpty(inlineFormExpression))
      {
        // The uppercased logic type is compared with the BSARI and BSBO enum names.
        if (logicTypeValue.ToUpper().Equals(LogicTypes.BSARI.ToString()) || logicTypeValue.ToUpper().Equals(LogicTypes.BSBO.ToString()))
        {
          //Schaltpunkt finden
          LogicFieldList fieldList = this.parent.IlfGenerator.FieldList;
          int counter = 0;
          for (counter = 0; counter < fieldList.Count; counter++)
          {
            // The field holding the label "Schaltpkt:" is found; its value sits in the next field.
            if (fieldList[counter].Value.Equals("Schaltpkt:"))
            {
              schaltpktValue = fieldList[counter + 1].Value;
              schaltpktValueIndex = counter + 1;
              break;
            }
          }
          // The & operator always evaluates both sides. Any value other than "0" on a PTP-type
          // motion leads to the dialog.
          if (schaltpktValue != "0" & isPtpOrKptpOrSptp)
          {
            //Show Message
            if (parent.MessageHelper.DlgBsSwitchPointValuePtpInvalid(schaltpktValue, ilfVariantValue.ToUpper()) != MessageBoxButtons.OK)
            {
              // Any answer other than OK cancels and leaves the field unchanged.
              return false;
            }
            parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoPathInPTP", ilfVariantValue.ToUpper());

            // On OK, the form field itself is reset to "0", so the caller's field list changes.
            fieldList[schaltpktValueIndex].Value = "0";
            return true;
          }
        }
      }
      else if (!string.IsNullOrEmpty(inlineFormExpression) && logicType != null)
      {
        if (logicType.ToUpper().Equals(LogicTypes.BSARI.ToString()) || logicType.ToUpper().Equals(LogicTypes.BSBO.ToString()))
        {
          // Runs only when logicType was passed. Example: "Schaltpkt: 15" becomes "Schaltpkt: 0"
          // in the ref expression whenever no zero value is already present.
          Regex matchSchaltpunkt = new Regex(@"Schaltpkt:\s*(\-?\d+)");
          Regex matchZero = new Regex(@"Schaltpkt:\s*(0)");
          if (!matchZero.IsMatch(inlineFormExpression) & isPtpOrKptpOrSptp)//ILF- Expression enthält die Bsari oder bsbo und auch nicht den Wert 0
          {
            inlineFormExpression = matchSchaltpunkt.Replace(inlineFormExpression, "Schaltpkt: 0");
            parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoPathInPTP", ilfVariantValue.ToUpper());

          }
          // Returns true in this branch even after the expression was rewritten.
          return true;
        }
      }
      return true;
    }

    /// <summary>
    /// prüft, ob das Logik-Feld bzw. die Parameter der Logik, bzw. die Logik selber eine positive Schaltabstand zuläsig ist
    /// </summary>
    /// <param name="inlineFormExpression">Logik-Feldexpression</param>
    /// <param name="logicType">der Typ der Logik (Bsari, Bsbo)</param>
    public bool IsBsPositiveDistanceAllowed(ref string inlineFormExpression, string logicType = null)
    {
      if (LogicMovementFold != null && !String.IsNullOrEmpty(LogicMovementFold.StartLine.Text))
        foldparams.Parse(LogicMovementFold.StartLine.Text);
      else
      {
        return true;
      }

      string logicTypeValue = logicType;
      if (String.IsNullOrEmpty(logicType))
      {
        logicTypeValue = parent.IlfGenerator.LogicType.ToString();
      }
      string commandTypeValue;
      bool allowPositiveDistance = false;
      string pathValue;
      // The flag is set only for move8/suchen8/endspline commands whose parameter "6" is "0". Only
      // then are positive distances rejected.
      if (foldparams.TryGetValue("command", out commandTypeValue) && foldparams.TryGetValue("6", out pathValue))
      {
        if (Functions.ContainsParamsString(commandTypeValue, new string[] { "move8", "suchen8", "endspline" }) && pathValue == "0")
          allowPositiveDistance = true; ;
      }
      //Wenn Logik ist und es wurden noch keine Änderungen durch das Formular gemacht
      if (string.IsNullOrEmpty(inlineFormExpression))
      {
        if (logicTypeValue.ToUpper().Equals(LogicTypes.BSARI.ToString()) || logicTypeValue.ToUpper().Equals(LogicTypes.BSBO.ToString()))
        {
          inlineFormExpression = String.Empty;
          int distanceValue = 0;
          int distanceValueIndex = 0;
          LogicFieldList fieldList = this.parent.IlfGenerator.FieldList;
          if (allowPositiveDistance)
          {
            for (int counter = 0; counter < fieldList.Count; counter++)
            {
              if (fieldList[counter].Value.Equals("Schaltpkt:"))
              {
                // A value that is not a number leaves 0, so no dialog follows.
                int.TryParse(fieldList[counter + 1].Value, out distanceValue);
                distanceValueIndex = counter + 1;
                break;
              }
            }
          }
          if (distanceValue > 0 & allowPositiveDistance)
          {
            //Show Message
            MessageBoxButtons button;
            string commandValue;
            foldparams.TryGetValue("variant", out commandValue);
            // The "Genau" dialog is used for endspline or a KLIN/KCIR/SPTP/SLIN/SCIR variant;
            // every other case gets the "Ve" dialog.
            if (commandTypeValue.Trim().ToUpper().Equals("endspline".ToUpper()) || (commandValue != null && Functions.ContainsParamsString(commandValue, new string[] { "KLIN", "KCIR", "SPTP", "SLIN", "SCIR" })))
            {
              button = parent.MessageHelper.DlgBsSwitchPointValueGenauInvalid(distanceValue.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
              button = parent.MessageHelper.DlgBsSwitchPointValueVeInvalid(distanceValue.ToString(CultureInfo.InvariantCulture));
            }
            if (button != MessageBoxButtons.OK)
            {
              return false;
            }
            parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoPositiveDistanceAllowed");
            // On OK, the distance field is reset to "0" inside the form's field list.
            fieldList[distanceValueIndex].Value = "0";
            return true;
          }
        }
      }
      else if (!string.IsNullOrEmpty(inlineFormExpression) && logicType != null)
      {
        if (logicType.ToUpper().Equals(LogicTypes.BSARI.ToString()) || logicType.ToUpper().Equals(LogicTypes.BSBO.ToString()))
        {
          Regex matchSchaltpunkt = new Regex(@"Schaltpkt:\s*(\-?\d+)");
          // A zero or negative value is accepted. "Schaltpkt: 30" becomes 0, while "Schaltpkt: -5"
          // stays unchanged.
          Regex matchZero = new Regex(@"Schaltpkt:\s*(\-\d+|0)");
          if (!matchZero.IsMatch(inlineFormExpression) & allowPositiveDistance)//ILF- Expression enthält die Bsari oder bsbo und auch nicht den Wert 0
          {
            inlineFormExpression = matchSchaltpunkt.Replace(inlineFormExpression, "Schaltpkt: 0");
            parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoPositiveDistanceAllowed");
          }
        }
      }
      return true;
    }

    public bool IsAnaVropDelayAllowed(string ilfVariant, ref string expression)
    {
      // TPVW zeigt die Anavprop-Info nur in der Form des INLINE_FORMS
      var tpvwType = BelneVel.VWCodeGenerator.Functions.GetVWType(parent.Module.FileName);

      // Only modules of type INLINE_FORMS are checked; for every other file type this returns
      // true.
      if (tpvwType == BelneVel.VWCodeGenerator.Functions.KnownTypes.INLINE_FORMS)
      {
        if (!String.IsNullOrEmpty(expression))
        {
          // ilfVariant must not be null once this line is reached, because ToUpper is called on
          // it.
          if (ilfVariant.ToUpper().Equals(LogicTypes.ANAVPROP.ToString()))
          {
            // Matches "DELAY", a colon, optional spaces, the number and "[ms]", ignoring case.
            // "-*" accepts leading minus signs.
            Regex matchEntirePart = new Regex(@"DELAY\s*:\s*\s*(?<DelayValue>-*\d+)\s*\[\s*ms\s*\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            Match match = matchEntirePart.Match(expression);
            if (match.Success && match.Groups["DelayValue"].Success)
            {
              int delayValue;
              // If parsing fails, delayValue stays 0, which counts as allowed.
              int.TryParse(match.Groups["DelayValue"].Value, out delayValue);
              if (delayValue >= 0)
              {
                return true;
              }
              if(parent.MessageHelper.DlgAnaVpropDelayValueInvalid() != MessageBoxButtons.OK)
              {
                return false;
              }
              else
              {
                Regex matchNumber = new Regex(@"DELAY:\s*(\-?\d+)");
                parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoNegativeDelayInMakroAllowed");
                // On OK the negative value is set to zero; for example "DELAY:-20 [ms]" becomes
                // "DELAY:0 [ms]".
                expression = matchNumber.Replace(expression, "DELAY:0");
                return true;
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Liste die Child-Folds der Move-8-Fold
    /// </summary>
    public List<FoldModelFold> GetListOfTheChilds()
    {
      var childs = new List<FoldModelFold>();
      // Returns null when there is no movement fold, but an empty list when that fold has no child
      // folds, so callers must handle both.
      if (LogicMovementFold == null)
      {
        return null;
      }
      // Only FoldModelFold entries are kept; plain text lines are skipped.
      foreach (FoldModelEntryBase item in LogicMovementFold.Children)
      {
        FoldModelFold childItem = item as FoldModelFold;
        if (childItem != null)
        {
          childs.Add(childItem);
        }
      }
      return childs;
    }

    private FoldModelFold GetParentFold()
    {
      // Uses the cursor line from opening, not the current one, so the movement fold can differ
      // from CurrentFold.
      FoldModelFold currentFold = parent.Module.FoldModel.GetFoldByLineNumber(parent.Module.LineCursorWasOnOpening);
      if (currentFold != null)
      {
        string currentFoldText = currentFold.Text;
        // This is the only place foldparams is created. It stays null when no fold exists at the
        // opening line, but every later use first checks LogicMovementFold.
        foldparams = new FoldParams();
        foldparams.Parse(currentFoldText);
        string commandtyp;
        if (this.foldparams.TryGetValue("command", out commandtyp) && IsParentCommand(commandtyp))
        {
          return currentFold;
        }
        // Searches only one level up; folds above the direct parent are not examined.
        if (currentFold.Parent != null)
        {
          foldparams.Parse(currentFold.Parent.Text);
          if (this.foldparams.TryGetValue("command", out commandtyp) && IsParentCommand(commandtyp))
          {
            return currentFold.Parent;
          }
        }
      }
      return null;
    }

    private bool IsParentCommand(string commandtyp)
    {
      // The trimmed command is tested by Functions.ContainsParamsString against the five motion
      // keywords.
      if (!string.IsNullOrEmpty(commandtyp) && Functions.ContainsParamsString(commandtyp.Trim(), new string[] { "move8", "step", "suchen8", "endspline", "spline" }))
      {
        return true;
      }
      return false;
    }
    
    private bool IsModuleInUpOrFolge()
    {
      // The text is searched anywhere in the file name, ignoring case. For example, "FOLGE_3"
      // matches through "FOLGE".
      return parent.Module.FileName.IndexOf("UP", System.StringComparison.InvariantCultureIgnoreCase) >= 0 || (parent.Module.FileName.IndexOf("FOLGE", System.StringComparison.InvariantCultureIgnoreCase) >= 0);
    }
    
    /// <summary>
    /// parst die Child-Fold der Move8 heraus nach IlfVariant und in diese Liste einträgt
    /// </summary>
    private void ParseChildren()
    {
      if (LogicMovementFold != null)
      {
        // The first child per variant wins, so later duplicates are dropped. Children without an
        // IlfVariant, or with an empty one, are skipped.
        foreach (FoldModelEntryBase childFold in LogicMovementFold.Children)
        {
          foldparams.Parse(childFold.Text);
          string ilfVariant;
          if(this.foldparams.TryGetValue("IlfVariant", out ilfVariant))
          {
            if (!String.IsNullOrEmpty(ilfVariant) && !foldModulVariants.ContainsKey(ilfVariant))
              foldModulVariants.Add(this.foldparams["IlfVariant"], childFold.Text);
          }
        }
      }
    }

    private bool containsWithInvarianCulture(string line, string find)
    {
      // A null or empty line gives false; otherwise this is a case-insensitive substring test. For
      // example, "CycUp" contains "up".
      return !String.IsNullOrEmpty(line) && !(line.IndexOf(find, System.StringComparison.InvariantCultureIgnoreCase) < 0);
    }
  };
}
