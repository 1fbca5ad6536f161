/*
 * Builds and drives an inline form for a user call. Two selector lists pick a main and a sub group
 * from the VW_UserIni data held by the code generator. Nine arithmetic parameter groups and one
 * boolean parameter group each let the user choose an operand and a number. All fields are
 * addressed by fixed one-based numbers set up in CreateDefaultFields. Input arrives either as a
 * whole call string through SetVWParam or as single field edits of the form %P field:value through
 * ChangedVWUserForm, and lastMainGroup and lastSubGroup decide when lists are rebuilt and
 * parameters refreshed. Results are read back as a parameter string, a display line and a fold
 * holding the generated call lines.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.VWCodeGenerator.Interfaces;
using BelneVel.VWUser;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
  public class VW_UserInlineForm : InlineForm
  {
    #region Fields
    #region support fields
    /// <summary>
    /// Splits an arithmetic parameter such as p22 into Operand p and OpNumber 22. The digits are
    /// required, while the operand prefix and a leading minus are not, so -5 gives an empty operand
    /// and the number -5. Matching is case-insensitive and not anchored.
    /// </summary>
    private const string VWAriOperandRegFilter = @"\s*((?<Operand>(binin|anain|ana|bin|p|i|t))*(?<OpNumber>-*\d+))\s*";
    /// <summary>
    /// Splits a boolean parameter such as !E5 into Neg !, Operand E and OpNumber 5. Every part is
    /// optional, so the pattern can match an empty span; callers test each group's length before
    /// using it.
    /// </summary>
    private const string VWBoolOperandRegFilter = @"\s*((?<Neg>!)*(?<Operand>(EIN|AUS|E|A|M|F|T|S))*(?<OpNumber>\d+)*)\s*";
    /// <summary>
    /// Reads a field edit such as %P 2:5 into FieldNo 2 and FieldValue 5.
    /// </summary>
    private const string ILFParamRegFilter = @"\s*%P\s*(?<FieldNo>\d+)\s*:\s*(?<FieldValue>-*\d+)\s*";
    /// <summary>
    /// Range given to a number field when no operand prefix applies, that is, when the value is a
    /// plain constant.
    /// </summary>
    public const int MinNumber = -2000000000;
    public const int MaxNumber = 2000000000;

    /// <summary>
    /// Upper limits for the number of an arithmetic parameter, chosen by its operand prefix in
    /// SetAriNumberLimits; the lower limit is then 1.
    /// </summary>
    public const int Maxbinin = 64;
    public const int Maxbin = 64;
    public const int Maxanain = 16;
    public const int Maxana = 16;
    public const int Maxp = 256;
    public const int Maxi = 128;
    public const int Maxt = 60;

    /// <summary>
    /// Upper limits for the boolean parameter's number, chosen by operand in SetBoolNumberLimits;
    /// EIN and AUS use 2 instead.
    /// </summary>
    public const int MaxE = 8192;
    public const int MaxA = 8192;
    public const int MaxM = 250;
    public const int MaxF = 1024;
    public const int MaxT = 60;
    public const int MaxS = 32;

    /// <summary>
    /// Supplies the VW_UserIni group data, the display texts and the KRL operands; its callbacks
    /// are set in the constructor and released by RemoveCallbacks.
    /// </summary>
    private VWKrlGenerator codeGenerator = null;
    #endregion

    private System.Text.RegularExpressions.Regex userAriParamEx = null;
    private System.Text.RegularExpressions.Regex userBoolParamEx = null;
    private System.Text.RegularExpressions.Regex ilfParamEx = null;
    /// <summary>
    /// Hold the last match of each pattern; the constructor seeds them with sample input so they
    /// are not null before first use.
    /// </summary>
    private Match userAriMatches = null;
    private Match userBoolMatches = null;
    private Match ilfParamMatches = null;
    /// <summary>
    /// Main and sub positions last shown. SetSubGroup rebuilds the sub list only when the main
    /// position differs from lastMainGroup. UpdateAllParameter refreshes parameters only when the
    /// sub position differs from lastSubGroup. The start value -1 makes the constructor's first
    /// refresh run, and resetting either field to 0 forces a rebuild.
    /// </summary>
    private int lastMainGroup = 0;
    private int lastSubGroup = -1;
    #endregion

    #region Constructor
    public VW_UserInlineForm(VWKrlGenerator codeGenerator) : base()
    {
      // The patterns are compiled once here and reused for every parse.
      userAriParamEx = new System.Text.RegularExpressions.Regex(VWAriOperandRegFilter, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      userBoolParamEx = new System.Text.RegularExpressions.Regex(VWBoolOperandRegFilter, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      ilfParamEx = new System.Text.RegularExpressions.Regex(ILFParamRegFilter, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      userAriMatches = userAriParamEx.Match("p22");
      userBoolMatches = userBoolParamEx.Match("EIN");
      ilfParamMatches = ilfParamEx.Match("%P 2:5");
      this.codeGenerator = codeGenerator;
      // The generator callbacks and the VW_UserIni check run before any field is created, because
      // building the list fields reads group data from VW_UserIni.
      this.codeGenerator.SetVWUserCallbacks();
      codeGenerator.CheckVW_User();
      // The fields must exist before UpdateAllParameter, which addresses them by number. Because
      // lastSubGroup starts at -1, this first call fills every parameter group for main and sub
      // position 1.
      CreateDefaultFields();
      UpdateAllParameter();
    }

    /// <summary>
    /// Releases the generator callbacks registered in the constructor.
    /// </summary>
    public void RemoveCallbacks()
    {
      if (codeGenerator != null)
      {
        codeGenerator.RemoveCallbacks();
      }
    }
    #endregion

    #region Create Ilf
    /// <summary>
    /// The order of these calls fixes every field number used elsewhere. Field 1 is the main list
    /// and field 2 the sub list. For parameter n from 1 to 9, the label is 4n-1, the operand list
    /// 4n, the number 4n+1 and the unit 4n+2, so P1 uses fields 3 to 6 and P9 uses 35 to 38. P10
    /// uses 39 for the label, 40 for the negation list, 41 for the operand list, 42 for the number
    /// and 43 for the unit. Field 44 holds the function name text and fields 45 to 54 hold the
    /// display texts of P1 to P10.
    /// </summary>
    private void CreateDefaultFields()
    {
      #region Init form
      AddMainListField();
      AddSubListField();
      AddAriFieldGroup(1);
      AddAriFieldGroup(2);
      AddAriFieldGroup(3);
      AddAriFieldGroup(4);
      AddAriFieldGroup(5);
      AddAriFieldGroup(6);
      AddAriFieldGroup(7);
      AddAriFieldGroup(8);
      AddAriFieldGroup(9);
      AddBoolFieldGroup();
      // Field 44, followed by fields 45 to 54 for P1 to P10. UpdateFunctionNameText and the
      // Update...ParamText methods fill them, and GetVWDisplay reads them back.
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_Namen", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P1", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P2", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P3", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P4", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P5", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P6", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P7", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P8", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P9", "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, "Text_P10", "", this));
      #endregion
    }

    private void AddMainListField()
    {
      ListField listField = new ListField(true, "SKL62", true, "mainGroup", "", this);
      this.Fields.Add(listField);
      // Fills the items right away so the position can be set to the first main group.
      this.SetMainGroupItems(1);
    }

    /// <summary>
    /// The title is preferred, then the name, then "Main&lt;i&gt;". Duplicate names get a suffix.
    /// With no main groups a single disabled "MELLETOR" item keeps position 1 valid.
    /// </summary>
    private void SetMainGroupItems(int actItemPos)
    {
      // Item i is added in loop order, so list position i stays equal to main group number i,
      // which ActMainGroup and the CN encoding rely on.
      for (int i = 1; i <= codeGenerator.VW_UserIni.MainGroupsCout; i++)
      {
        string mainName = codeGenerator.VW_UserIni.GetMainGroup(i).Tilte;
        if (mainName == "")
          mainName = codeGenerator.VW_UserIni.GetMainGroup(i).Name;
        if (mainName == "")
          mainName = string.Format("Main{0}", i);
        int nameCout = 0;
        // A duplicate display name is made unique, so a second Spot becomes Spot_1; the clash is
        // only traced, not rejected.
        string name = CheckListValue((ListField)(IlfField(1)), mainName, mainName, ref nameCout);
        if (name != mainName)
        {
          Trace.TraceError("VW-User.ini error: Maingroup({0}) name ({1}) already exist.", i, mainName);
        }
        ((ListField)(IlfField(1))).ListItems.Add(new ListFieldItem(name, string.Format("MainLI{0}", i), this));
      }
      if (((ListField)(IlfField(1))).ListItems.Count == 0)
      {
        ((ListField)(IlfField(1))).ListItems.Add(new ListFieldItem("VW", "MainLI1", this));
        IlfField(1).Enable = false;
      }
      ((ListField)(IlfField(1))).Position = actItemPos;
    }

    private void AddSubListField()
    {
      ListField listField = new ListField(true, "SKL62", true, "subGroup", "", this);
      this.Fields.Add(listField);
      // Relies on field 1 already being filled, because SetSubGroupItems reads ActMainGroup from
      // it.
      this.SetSubGroupItems(1);
    }

    private void SetSubGroupItems(int actItemPos)
    {
      MainGroup mainGroup = codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup);
      // When no main group matches the position, a single disabled USER item keeps position 1
      // selectable.
      if (mainGroup == null)
      {
        ((ListField)(IlfField(2))).ListItems.Add(new ListFieldItem("USER", string.Format("Sub{0}", 1), this));
        IlfField(2).Enable = false;
        return;
      }
      // A single main group that carries its parameters directly: the sub list shows only the main
      // group's name and is disabled.
      if (IsMainGroupWithParam)
      {
        ((ListField)(IlfField(2))).ListItems.Add(new ListFieldItem(mainGroup.Name, "SubLI1", this));
        IlfField(2).Enable = false;
      }
      else
      {
        // As with the main groups, item i is sub group i, so ActSubGroup indexes GetSubGroup
        // directly.
        for (int i = 1; i <= mainGroup.Count; i++)
        {
          string subName = mainGroup.GetSubGroup(i).Name;
          if (subName == "")
            subName = string.Format("Sub{0}", i);
          int nameCout = 0;
          string name = CheckListValue((ListField)(IlfField(2)), subName, subName, ref nameCout);
          if (name != subName)
          {
            Trace.TraceError("VW-User.ini error: Maingroup({0}) subgroup ({1}) name ({2}) already exist.", ActMainGroup, i, subName);
          }
          ((ListField)(IlfField(2))).ListItems.Add(new ListFieldItem(name, string.Format("SubLI{0}", i), this));
        }
      }
      ((ListField)(IlfField(2))).Position = actItemPos;
    }

    /// <summary>
    /// Recursively appends _1, _2 and so on to name until newName is not yet in the list. Because
    /// nameCout is shared by reference, the result is A_2 when A and A_1 are already present. The
    /// list itself is not modified here.
    /// </summary>
    private string CheckListValue(ListField listField, string name, string newName, ref int nameCout)
    {
      if (listField.ListItems.Contains(newName))
      {
        nameCout++;
        return CheckListValue(listField, name, string.Format("{0}_{1}", name, nameCout), ref nameCout);
      }
      return newName;
    }

    /// <summary>
    /// Adds the four fields of parameter n at numbers 4n-1 to 4n+2; n = 3 gives label 11, operand
    /// list 12, number 13 and unit 14.
    /// </summary>
    private void AddAriFieldGroup(int paramNumber)
    {
      string fieldName = string.Format("P{0}", paramNumber);
      this.Fields.Add(new StaticField(fieldName, "SKL62", true, fieldName, "", this, VisualGroupModifier.Begin));
      this.Fields.Add(new ListField(true, "SKL64", true, string.Format("{0}LI", fieldName), "", this));
      // The operand list is field 4n and is already in Fields, so it can be filled and positioned
      // before number field 4n+1 is added.
      this.AddAriDefaultOP(paramNumber);
      ((ListField)(IlfField((4 * paramNumber)))).Position = 1;
      // The number starts at 1 within 1 to MaxE; SetAriNumberLimits narrows or widens this range
      // once an operand is known.
      this.Fields.Add(new NumberField("1", 1, MaxE, 1, true, "SKL62", true, string.Format("{0}N", fieldName), "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, string.Format("{0}U", fieldName), "", this, VisualGroupModifier.End));
    }

    /// <summary>
    /// P10 has five fields, 39 to 43, one more than the other groups. The extra negation list at 40
    /// moves the operand list to 41 and the number to 42.
    /// </summary>
    private void AddBoolFieldGroup()
    {
      string fieldName = "P10";
      this.Fields.Add(new StaticField(fieldName, "SKL62", true, fieldName, "", this, VisualGroupModifier.Begin));
      ListField listField = new ListField(true, "SKL64", true, string.Format("{0}_Neg", fieldName), "", this);
      // Position 1 means no negation and position 2 means !; SetVWBoolParam resets to 1 when the
      // input has no !.
      listField.ListItems.Add(new ListFieldItem("", "empty", this));
      listField.ListItems.Add(new ListFieldItem("!", "!", this));
      listField.Position = 1;
      this.Fields.Add(listField);
      this.Fields.Add(new ListField(true, "SKL64", true, string.Format("{0}LI", fieldName), "", this));
      this.AddBoolDefaultOP();
      ((ListField)(IlfField((1 + (4 * 10))))).Position = 1;
      this.Fields.Add(new NumberField("1", 1, MaxE, 1, true, "SKL62", true, string.Format("{0}N", fieldName), "", this));
      this.Fields.Add(new StaticField("", "SKL62", true, string.Format("{0}U", fieldName), "", this, VisualGroupModifier.End));
      // Negation and number stay hidden while the operand list is at EIN or AUS (positions 1 and
      // 2), and the default position 1 is EIN.
      IlfField(40).Visible = false;
      IlfField(42).Visible = false;
    }

    /// <summary>
    /// Writes an arithmetic expression into operand list 4n and number field 4n+1 of parameter n.
    /// With a user list, the whole text is the item key; otherwise the operand prefix becomes the
    /// list value.
    /// </summary>
    private void SetVWAriParam(int paramNumber, string param)
    {
      userAriMatches = userAriParamEx.Match(param);
      if (userAriMatches != Match.Empty)
      {
        string operand = userAriMatches.Groups["Operand"].Value;
        string opNumber = userAriMatches.Groups["OpNumber"].Value;
        if (((ListField)(IlfField((4 * paramNumber)))).IsUserList)
        {
          // A bare number such as 7 is looked up as key num7, the same form that GetVWAriExp turns
          // back into 7.
          if (operand == "")
            param = string.Format("num{0}", opNumber);
          ((ListField)(IlfField(4 * paramNumber))).SetItemKey(param);
        }
        else
        {
          IlfField(4 * paramNumber).Value = operand;
        }
        // Limits are set before the number is written, so the number is stored against the
        // operand's range. For example, p22 gets 1 to Maxp, and a bare -5 gets MinNumber to
        // MaxNumber.
        SetAriNumberLimits(1 + (4 * paramNumber), operand);
        IlfField(1 + (4 * paramNumber)).Value = opNumber;
      }
    }

    /// <summary>
    /// Used for values coming from SetVWParam. After the fields are written, UpdateAriParam
    /// rebuilds labels and list items for the current group and re-applies the value it reads back.
    /// </summary>
    private void SetVWAriParamAndUpdate(int paramNumber, string param)
    {
      SetVWAriParam(paramNumber, param);
      UpdateAriParam(paramNumber);
    }

    /// <summary>
    /// Sets the range of NumberField fieldNumber from an operand prefix: bin gives 1 to Maxbin, and
    /// any unlisted operand, including the empty one, gives MinNumber to MaxNumber. The switch is
    /// case-sensitive, and a field that is not a NumberField is left alone.
    /// </summary>
    private void SetAriNumberLimits(int fieldNumber, string param)
    {
      int min = 1;
      int max = 2;
      if (IlfField(fieldNumber) is NumberField)
      {
        switch (param)
        {
          case "binin":
            max = Maxbinin;
            break;
          case "bin":
            max = Maxbin;
            break;
          case "anain":
            max = Maxanain;
            break;
          case "ana":
            max = Maxana;
            break;
          case "p":
            max = Maxp;
            break;
          case "i":
            max = Maxi;
            break;
          case "t":
            max = MaxT;
            break;
          default:
            min = MinNumber;
            max = MaxNumber;
            break;
        }
        ((NumberField)(IlfField(fieldNumber))).Min = min;
        ((NumberField)(IlfField(fieldNumber))).Max = max;
      }
    }

    /// <summary>
    /// Maps a position in the default operand list built by AddAriDefaultOP to its operand text;
    /// position 1 (the plain number) and any other value give an empty string.
    /// </summary>
    private string GetAriVWParamWithListNumber(int ariItemNumber)
    {
      switch (ariItemNumber)
      {
        case 2:
          return "i";
        case 3:
          return "bin";
        case 4:
          return "t";
        case 5:
          return "ana";
        case 6:
          return "anain";
        case 7:
          return "binin";
        case 8:
          return "p";
        default:
          return "";
      }
    }

    /// <summary>
    /// Writes a boolean expression into fields 40 to 42, and only parameter 10 is handled. Each
    /// regex part is applied only when present. EIN resets the negation to none and sets only the
    /// operand. !M3 sets negation !, operand M with limits 1 to MaxM, and number 3.
    /// </summary>
    private void SetVWBoolParam(int paramNumer, string param)
    {
      userBoolMatches = userBoolParamEx.Match(param);
      string negKey = string.Empty;
      string operand = string.Empty;
      string opNumber = string.Empty;
      if (userBoolMatches != Match.Empty)
      {
        if (paramNumer == 10)
        {
          if (userBoolMatches.Groups["Neg"].Length > 0)
          {
            negKey = userBoolMatches.Groups["Neg"].Value;
            IlfField(paramNumer * 4).Value = negKey;
          }
          else
          {
            ((ListField)(IlfField(paramNumer * 4))).Position = 1;
          }
          if (userBoolMatches.Groups["Operand"].Length > 0)
          {
            operand = userBoolMatches.Groups["Operand"].Value;
            if (((ListField)(IlfField(1 + (paramNumer * 4)))).IsUserList)
            {
              ((ListField)(IlfField(1 + (paramNumer * 4)))).SetItemKey(param);
            }
            else
            {
              IlfField(1 + (paramNumer * 4)).Value = operand;
            }
            SetBoolNumberLimits(2 + (paramNumer * 4), operand);
          }
          if (userBoolMatches.Groups["OpNumber"].Length > 0)
          {
            opNumber = userBoolMatches.Groups["OpNumber"].Value;
            IlfField(2 + (paramNumer * 4)).Value = opNumber;
          }
        }
      }
    }

    /// <summary>
    /// Applies the expression and then refreshes labels, lists and the display text of P10 for the
    /// current group.
    /// </summary>
    private void SetVWBoolParamAndUpdate(int paramNumer, string param)
    {
      SetVWBoolParam(paramNumer, param);
      UpdateBoolParam();
    }

    /// <summary>
    /// Sets the range of the boolean number field: EIN and AUS get 1 to 2, each other listed
    /// operand gets 1 to its Max constant, and anything else gets MinNumber to MaxNumber. Fields
    /// that are not number fields are skipped.
    /// </summary>
    private void SetBoolNumberLimits(int fieldNumber, string param)
    {
      int min = 1;
      int max = 1;
      if (IlfField(fieldNumber) is NumberField)
      {
        switch (param)
        {
          case "EIN":
            max = 2;
            break;
          case "AUS":
            max = 2;
            break;
          case "E":
            max = MaxE;
            break;
          case "A":
            max = MaxA;
            break;
          case "M":
            max = MaxM;
            break;
          case "F":
            max = MaxF;
            break;
          case "T":
            max = MaxT;
            break;
          case "S":
            max = MaxS;
            break;
          default:
            min = MinNumber;
            max = MaxNumber;
            break;
        }
        ((NumberField)(IlfField(fieldNumber))).Min = min;
        ((NumberField)(IlfField(fieldNumber))).Max = max;
      }
    }

    /// <summary>
    /// Decodes the CN value as main*100+sub, so 305 selects main 3 and sub 5. Values up to and
    /// including 100 leave the selection unchanged, and non-numeric text makes int.Parse throw.
    /// </summary>
    private void SetVWGroupsParam(string param)
    {
      int cn = int.Parse(param, NumberStyles.Integer);
      int maniGroupNumber = 1;
      int subGroupNumber = 1;
      if (cn > 100)
      {
        maniGroupNumber = (cn / 100);
        subGroupNumber = (cn % 100);
        SetMainGroup(maniGroupNumber, subGroupNumber);
      }
    }

    /// <summary>
    /// Unless the main list accepts missing items, a main number beyond the configured groups falls
    /// back to 1, and lastMainGroup is cleared so the sub list gets rebuilt.
    /// </summary>
    private void SetMainGroup(int mainNo, int subNo)
    {
      if (!((ListField)(IlfField(1))).AddMissingItem)
      {
        if (codeGenerator.VW_UserIni.MainGroupsCout < mainNo)
        {
          mainNo = 1;
          lastMainGroup = 0;
        }
      }
      ActMainGroup = mainNo;
      this.SetSubGroup(subNo);
    }

    /// <summary>
    /// Applies the same fallback to the sub number against the current main group's count. When the
    /// main group has changed since the last call, the sub list is rebuilt at subNo and
    /// lastSubGroup is set to 0 so that UpdateAllParameter refreshes every parameter. That refresh
    /// also overwrites field 44 with the space-separated name.
    /// </summary>
    private void SetSubGroup(int subNo)
    {
      if (!((ListField)(IlfField(1))).AddMissingItem)
      {
        if (this.GetSubGroupCont() < subNo)
        {
          subNo = 1;
          lastMainGroup = 0;
        }
      }
      ActSubGroup = subNo;
      if (ActMainGroup != lastMainGroup)
      {
        ((ListField)(IlfField(2))).ClearItems();
        this.SetSubGroupItems(subNo);
        lastMainGroup = ActMainGroup;
        lastSubGroup = 0;
        IlfField(44).Value = string.Format("{0}_{1}", IlfField(1).Value, IlfField(2).Value);
      }
      UpdateAllParameter();
    }

    /// <summary>
    /// Any exception from the lookup, for example on a null main group, gives 1.
    /// </summary>
    private int GetSubGroupCont()
    {
      try
      {
        return codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).Count;
      }
      catch
      {
        return 1;
      }
    }

    /// <summary>
    /// Runs only when the sub position differs from lastSubGroup, so repeated calls for the same
    /// selection do nothing; callers reset lastSubGroup to force a refresh.
    /// </summary>
    private void UpdateAllParameter()
    {
      if (ActSubGroup != lastSubGroup)
      {
        for (int i = 1; i < 10; i++)
        {
          this.UpdateAriParam(i);
        }
        this.UpdateBoolParam();
        lastSubGroup = ActSubGroup;
        this.UpdateFunctionNameText();
      }
    }

    /// <summary>
    /// The current expression is read before the operand list is rebuilt and written back
    /// afterwards, so a value such as p22 is reapplied after a switch between default and user
    /// items.
    /// </summary>
    private void UpdateAriParam(int paramNumber)
    {
      string expName = string.Empty;
      bool bVisible = false;
      expName = GetVWAriExp(paramNumber);
      bVisible = ParamIsVisible(paramNumber);
      IlfField(4 * paramNumber - 1).Value = ParamName(paramNumber);
      IlfField(4 * paramNumber - 1).Visible = bVisible;
      IlfField(4 * paramNumber).Visible = bVisible;
      IlfField(2 + (4 * paramNumber)).Value = ParamUnit(paramNumber);
      // The unit is shown only when the group is visible and has a unit text.
      IlfField(2 + (4 * paramNumber)).Visible = ((IlfField(2 + (4 * paramNumber)).Value != string.Empty) & bVisible);
      // A user list replaces both the operand choice and the number, so the number field is
      // hidden.
      if (this.ParamIsList(paramNumber))
      {
        this.CreateAriUserList(paramNumber);
        IlfField(1 + (4 * paramNumber)).Visible = false;
      }
      else
      {
        this.CreateDefautAriOpItems(paramNumber);
        IlfField(1 + (4 * paramNumber)).Visible = bVisible;
      }
      this.SetVWAriParam(paramNumber, expName);
      this.UpdateTestAriParamText(paramNumber, expName);
    }

    /// <summary>
    /// Default items are restored only when the list currently holds user items; a list that
    /// already holds defaults keeps its items and position.
    /// </summary>
    private void CreateDefautAriOpItems(int paramNumber)
    {
      if (((ListField)(IlfField(4 * paramNumber))).IsUserList)
      {
        ((ListField)(IlfField(4 * paramNumber))).ClearItems();
        this.AddAriDefaultOP(paramNumber);
      }
    }

    /// <summary>
    /// The item order defines positions 1 to 8: plain number, i, bin, t, ana, anain, binin, p.
    /// GetAriVWParamWithListNumber uses the same order.
    /// </summary>
    private void AddAriDefaultOP(int paramNumber)
    {
      ((ListField)(IlfField(4 * paramNumber))).IsUserList = false;
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("", "num", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("i", "i", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("bin", "bin", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("t", "t", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("ana", "", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("anain", "anain", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("binin", "binin", this));
      ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem("p", "p", this));
    }

    /// <summary>
    /// Replaces the operand list with the parameter's configured items, each shown by its value and
    /// keyed by its key. With no configured items the list is left unchanged. A duplicate entry is
    /// traced and the exception is passed on.
    /// </summary>
    private void CreateAriUserList(int paramNumber)
    {
      BelneVel.VWUser.Parameter param = codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber);
      if (param.ListItems.ItemCount > 0)
      {
        ((ListField)(IlfField(4 * paramNumber))).IsUserList = true;
        ((ListField)(IlfField(4 * paramNumber))).ClearItems();
        IlfField(1 + (4 * paramNumber)).Visible = false;
        foreach (KeyValuePair<string, string> item in param.ListItems.Items)
        {
          try
          {
            ((ListField)(IlfField(4 * paramNumber))).ListItems.Add(new ListFieldItem(item.Value, item.Key));
          }
          catch (Exception ex)
          {
            Trace.TraceError("VW-User.ini error: Parameter P{0} value ({1}) already exist.", paramNumber, item.Value);
            throw ex;
          }
        }
      }
    }

    /// <summary>
    /// Performs the same refresh as UpdateAriParam for P10 at fields 39 to 43; the expression is
    /// read first and written back after the operand list is rebuilt.
    /// </summary>
    private void UpdateBoolParam()
    {
      string expName = string.Empty;
      bool bVisible = false;
      expName = GetVWBoolExp();
      bVisible = ParamIsVisible(10);
      IlfField(39).Value = ParamName(10);
      IlfField(43).Value = ParamUnit(10);
      IlfField(39).Visible = bVisible;
      IlfField(43).Visible = ((IlfField(43).Value != string.Empty) & bVisible);
      IlfField(41).Visible = bVisible;
      if (this.ParamIsList(10))
      {
        this.CreateBoolUserList();
        this.SetVWBoolParam(10, expName);
        IlfField(40).Visible = false;
        IlfField(42).Visible = false;
      }
      else
      {
        this.CreateDefautBoolOpItems();
        this.SetVWBoolParam(10, expName);
        // Negation and number apply only to the operands after EIN and AUS, that is, list position
        // 3 or higher.
        IlfField(40).Visible = (bVisible && (((ListField)(IlfField(41))).Position > 2));
        IlfField(42).Visible = (bVisible && (((ListField)(IlfField(41))).Position > 2));
      }
      this.UpdateBoolParamText();
    }

    private void CreateDefautBoolOpItems()
    {
      if (((ListField)(IlfField(41))).IsUserList)
      {
        ((ListField)(IlfField(41))).ClearItems();
        this.AddBoolDefaultOP();
      }
    }

    /// <summary>
    /// Positions 1 and 2 are EIN and AUS. GetVWBoolExp, SetBoolParameter and UpdateBoolParam treat
    /// positions above 2 as operands that take a negation and a number.
    /// </summary>
    private void AddBoolDefaultOP()
    {
      ((ListField)(IlfField(41))).IsUserList = false;
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("EIN", "EIN", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("AUS", "AUS", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("E", "E", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("A", "A", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("M", "M", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("F", "F", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("T", "T", this));
      ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem("S", "S", this));
    }

    /// <summary>
    /// Works like CreateAriUserList for P10, but without the duplicate trace.
    /// </summary>
    private void CreateBoolUserList()
    {
      BelneVel.VWUser.Parameter param = codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(10);
      if (param.ListItems.ItemCount > 0)
      {
        ((ListField)(IlfField(41))).IsUserList = true;
        ((ListField)(IlfField(41))).ClearItems();
        IlfField(40).Visible = false;
        IlfField(42).Visible = false;
        foreach (KeyValuePair<string, string> item in param.ListItems.Items)
        {
          ((ListField)(IlfField(41))).ListItems.Add(new ListFieldItem(item.Value, item.Key));
        }
      }
    }

    /// <summary>
    /// Falls back to false if the group or parameter lookup throws.
    /// </summary>
    private bool ParamIsList(int paramNumber)
    {
      try
      {
        return codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber).IsList;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Field 44 gets the main and sub list values separated by a space.
    /// </summary>
    private void UpdateFunctionNameText()
    {
      IlfField(44).Value = string.Format("{0} {1}", IlfField(1).Value, IlfField(2).Value);
    }

    private void UpdateIlfText()
    {
      UpdateFunctionNameText();
      for (int i = 1; i < 10; i++)
      {
        this.UpdateAriParamText(i);
      }
      this.UpdateBoolParamText();
    }

    /// <summary>
    /// Uses the given expression instead of reading the fields again. Field 44+n holds the display
    /// text of parameter n, so field 47 holds the text of P3.
    /// </summary>
    private void UpdateTestAriParamText(int paramNumber, string expression)
    {
      IlfField(44 + paramNumber).Value = codeGenerator.GetDisplayPara(paramNumber, expression, ActMainGroup, ActSubGroup);
    }

    private void UpdateAriParamText(int paramNumber)
    {
      IlfField(44 + paramNumber).Value = codeGenerator.GetDisplayPara(paramNumber, GetVWAriExp(paramNumber), ActMainGroup, ActSubGroup);
    }

    /// <summary>
    /// Field 54 holds the display text of P10.
    /// </summary>
    private void UpdateBoolParamText()
    {
      IlfField(54).Value = codeGenerator.GetDisplayPara(10, this.GetVWBoolExp(), ActMainGroup, ActSubGroup);
    }

    /// <summary>
    /// Returns the same result as GetVWAriExp.
    /// </summary>
    private string GetTestVWAriExp(int paramNumber)
    {
      if (((ListField)(IlfField(4 * paramNumber))).IsUserList)
      {
        string key = ((ListField)(IlfField(4 * paramNumber))).ItemKey;
        if (key.ToLower().StartsWith("num"))
          key = key.Substring(3);
        return key;
      }
      return string.Format("{0}{1}", IlfField(4 * paramNumber).Value, IlfField(1 + (4 * paramNumber)).Value);
    }

    /// <summary>
    /// With a user list, the selected key is returned without a leading num in any case, so num7
    /// gives 7 and p12 stays p12. Otherwise the operand and number values are joined, so p and 22
    /// give p22.
    /// </summary>
    private string GetVWAriExp(int paramNumber)
    {
      if (((ListField)(IlfField(4 * paramNumber))).IsUserList)
      {
        string key = ((ListField)(IlfField(4 * paramNumber))).ItemKey;
        if (key.ToLower().StartsWith("num"))
          key = key.Substring(3);
        return key;
      }
      return string.Format("{0}{1}", IlfField(4 * paramNumber).Value, IlfField(1 + (4 * paramNumber)).Value);
    }

    /// <summary>
    /// User lists return the key. In the default list, EIN and AUS return only the operand, while
    /// later operands join negation, operand and number, so !, E and 5 give !E5.
    /// </summary>
    private string GetVWBoolExp()
    {
      if (((ListField)(IlfField(41))).IsUserList)
      {
        return ((ListField)(IlfField(41))).ItemKey;
      }
      else
      {
        if (((ListField)(IlfField(41))).Position > 2)
          return string.Format("{0}{1}{2}", IlfField(40).Value, IlfField(41).Value, IlfField(42).Value);
        return IlfField(41).Value;
      }
    }

    /// <summary>
    /// An empty configured name is replaced by P&lt;n&gt;= unless the parameter is marked
    /// IsEmptyName; a failing lookup gives the same default, such as P4=.
    /// </summary>
    private string ParamName(int paramNumber)
    {
      try
      {
        string name = codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber).ParamName;
        if ((name == string.Empty) && (!codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber).IsEmptyName))
          return string.Format("P{0}=", paramNumber);
        return name;
      }
      catch
      {
        return string.Format("P{0}=", paramNumber);
      }
    }

    /// <summary>
    /// Returns an empty string when the unit is empty or the lookup throws.
    /// </summary>
    private string ParamUnit(int paramNumber)
    {
      try
      {
        string unit = codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber).ParamUnit;
        if (unit == string.Empty)
          return string.Empty;
        return unit;
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// A failing lookup keeps the parameter visible.
    /// </summary>
    private bool ParamIsVisible(int paramNumber)
    {
      try
      {
        return codeGenerator.VW_UserIni.GetMainGroup(ActMainGroup).GetSubGroup(ActSubGroup).GetParameter(paramNumber).Visible;
      }
      catch
      {
        return true;
      }
    }

    private void MaskUserAriField(int fieldNo)
    {
      if ((fieldNo < 1) | (fieldNo > 9))
        return;
    }

    /// <summary>
    /// Applies a field edit to an arithmetic group. A field number divisible by 4 is an operand
    /// list, and value is its new position. A field number with remainder 1 is a number field, and
    /// value is its number. The group's display text is then refreshed; fields 8 and 9 both map
    /// through (field+2)/4 to group 2.
    /// </summary>
    private void SetAriParameter(int fieldNumber, int parameterNumber)
    {
      if (0 == (fieldNumber % 4))
      {
        ((ListField)(IlfField(fieldNumber))).Position = parameterNumber;
        if (((ListField)(IlfField(fieldNumber))).IsUserList)
          SetVWAriParam(fieldNumber / 4, ((ListField)(IlfField(fieldNumber))).ItemKey);
        else
          SetAriNumberLimits(1 + fieldNumber, IlfField(fieldNumber).Value);
      }
      if (((1 == (fieldNumber % 4)) & (IlfField(fieldNumber) is NumberField)))
      {
        IlfField(fieldNumber).Value = parameterNumber.ToString();
      }
      UpdateAriParamText((fieldNumber + 2) / 4);
    }

    /// <summary>
    /// Applies a field edit to P10 by remainder modulo 4: field 40 (remainder 0) sets the negation
    /// position, 41 (remainder 1) the operand position, and 42 (remainder 2) the number value.
    /// </summary>
    private void SetBoolParameter(int fieldNumber, int parameterNumber)
    {
      if (0 == (fieldNumber % 4))
      {
        ((ListField)(IlfField(fieldNumber))).Position = parameterNumber;
      }
      if (1 == (fieldNumber % 4))
      {
        ((ListField)(IlfField(fieldNumber))).Position = parameterNumber;
        if (((ListField)(IlfField(fieldNumber))).IsUserList)
          SetVWBoolParam(10, ((ListField)(IlfField(fieldNumber))).ItemKey);
        else
        {
          SetBoolNumberLimits(1 + fieldNumber, IlfField(fieldNumber).Value);
          // Positions 1 and 2 are EIN and AUS, which take no negation or number.
          if (parameterNumber <= 2)
          {
            IlfField(40).Visible = false;
            IlfField(42).Visible = false;
          }
          else
          {
            IlfField(40).Visible = true;
            IlfField(42).Visible = true;
          }
        }
      }
      if (((2 == (fieldNumber % 4)) & (IlfField(fieldNumber) is NumberField)))
      {
        IlfField(fieldNumber).Value = parameterNumber.ToString();
      }
      UpdateBoolParamText();
    }

    /// <summary>
    /// True only when exactly one main group exists, it has no first sub group and its P1 is set,
    /// meaning the parameters sit directly on the main group.
    /// </summary>
    private bool IsMainGroupWithParam
    {
      get
      {
        bool ret = false;
        if (codeGenerator.VW_UserIni.MainGroupsCout == 1)
        {
          MainGroup mainGroup = codeGenerator.VW_UserIni.GetMainGroup(1);
          if ((mainGroup.GetSubGroup(1) == null) && mainGroup.P1 != null)
            return true;
        }
        return ret;
      }
    }

    /// <summary>
    /// Writes the main and sub values into field 44, joined by an underscore and followed by a
    /// space.
    /// </summary>
    private void CreateVwUserText()
    {
      IlfField(44).Value = string.Format("{0}_{1} ", IlfField(1).Value, IlfField(2).Value);
    }

    private string GetAriGroupName(int groupNumber)
    {
      int begin = (groupNumber * 4) - 1;
      for (int i = begin; i < begin + 4; i++)
      {
        bool bVisible = IlfField(i).Visible;
      }
      return "";
    }

    /// <summary>
    /// Parameters 1 to 9 convert their arithmetic expression and parameter 10 its boolean
    /// expression through the generator; any other number gives an empty string.
    /// </summary>
    private string GetKrlOperand(int opNumber)
    {
      switch (opNumber)
      {
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
          return codeGenerator.GetKRLAriOperand(GetVWAriExp(opNumber));
        case 10:
          return codeGenerator.GetKRLBoolOperand(GetVWBoolExp());
      }
      return "";
    }

    /// <summary>
    /// Applies a whole user call string. UserCallParams splits it into CN and P1 to P10, and only
    /// the non-empty parts are written. The group is set first, since each parameter's list items
    /// and limits depend on the selected main and sub group.
    /// </summary>
    public void SetVWParam(string param)
    {
      UserCallParams callParams = new UserCallParams(null);
      callParams.SetParamsAndConvert(param);
      if (callParams.FunctionNumber.Length > 0)
      {
        SetVWGroupsParam(callParams.FunctionNumber);
      }
      if (callParams.Parameter1.Length > 0)
      {
        this.SetVWAriParamAndUpdate(1, callParams.Parameter1);
      }
      if (callParams.Parameter2.Length > 0)
      {
        this.SetVWAriParamAndUpdate(2, callParams.Parameter2);
      }
      if (callParams.Parameter3.Length > 0)
      {
        this.SetVWAriParamAndUpdate(3, callParams.Parameter3);
      }
      if (callParams.Parameter4.Length > 0)
      {
        this.SetVWAriParamAndUpdate(4, callParams.Parameter4);
      }
      if (callParams.Parameter5.Length > 0)
      {
        this.SetVWAriParamAndUpdate(5, callParams.Parameter5);
      }
      if (callParams.Parameter6.Length > 0)
      {
        this.SetVWAriParamAndUpdate(6, callParams.Parameter6);
      }
      if (callParams.Parameter7.Length > 0)
      {
        this.SetVWAriParamAndUpdate(7, callParams.Parameter7);
      }
      if (callParams.Parameter8.Length > 0)
      {
        this.SetVWAriParamAndUpdate(8, callParams.Parameter8);
      }
      if (callParams.Parameter9.Length > 0)
      {
        this.SetVWAriParamAndUpdate(9, callParams.Parameter9);
      }
      if (callParams.Parameter10.Length > 0)
      {
        this.SetVWBoolParamAndUpdate(10, callParams.Parameter10);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The main group number is the main list's position, so setting it only moves the list;
    /// SetMainGroup also updates the sub list and the parameters.
    /// </summary>
    public int ActMainGroup
    {
      get { return (((ListField)(IlfField(1))).Position); }
      set { ((ListField)(IlfField(1))).Position = value; }
    }

    /// <summary>
    /// The sub group number is the sub list's position; SetSubGroup also applies the range fallback
    /// and the parameter refresh.
    /// </summary>
    public int ActSubGroup
    {
      get { return (((ListField)(IlfField(2))).Position); }
      set { ((ListField)(IlfField(2))).Position = value; }
    }
    #endregion

    #region IIlfForm members
    /// <summary>
    /// Fields are numbered from 1, so field 1 is Fields[0], and every field number in this class
    /// follows this numbering.
    /// </summary>
    public IBaseIlfElement IlfField(int oneBasedIndex)
    {
      return this.Fields[oneBasedIndex - 1];
    }

    /// <summary>
    /// Handles one form edit given as %P field:value; %P 2:5 selects sub group 5. A main edit sets
    /// the missing-item flag on every list, including field 1, whose flag SetMainGroup and
    /// SetSubGroup test before falling back to 1. A sub edit sets it on the sub and parameter lists
    /// only. Any other edit clears the flag on its own field. On a match, a refresh flag is
    /// returned; otherwise the result is 128.
    /// </summary>
    public void ChangedVWUserForm(ref int nCallbackFlags, ref string szParam)
    {
      ilfParamMatches = ilfParamEx.Match(szParam);
      if ((ilfParamMatches != Match.Empty) && ilfParamMatches.Groups["FieldNo"].Length > 0 && ilfParamMatches.Groups["FieldValue"].Length > 0)
      {
        int fieldNo = int.Parse(ilfParamMatches.Groups["FieldNo"].Value);
        int fieldValue = int.Parse(ilfParamMatches.Groups["FieldValue"].Value);
        if ((fieldNo == 1) || (fieldNo == 2))
        {
          ForceMissingItems(fieldNo, true);
        }
        else
        {
          ForceMissingItems(fieldNo, false);
        }
        switch (fieldNo)
        {
          case 1:
            // The current sub position is kept when the main group changes; SetSubGroup falls back
            // to 1 if it is out of range and the fallback is active.
            SetMainGroup(fieldValue, ActSubGroup);
            break;
          case 2:
            SetSubGroup(fieldValue);
            break;
          // Operand lists (4n) and number fields (4n+1) of P1 to P9; labels and units are not
          // handled.
          case 4:
          case 5:
          case 8:
          case 9:
          case 12:
          case 13:
          case 16:
          case 17:
          case 20:
          case 21:
          case 24:
          case 25:
          case 28:
          case 29:
          case 32:
          case 33:
          case 36:
          case 37:
            SetAriParameter(fieldNo, fieldValue);
            break;
          case 40:
          case 41:
          case 42:
            SetBoolParameter(fieldNo, fieldValue);
            break;
        }
        // Records the edited field in the base form's member.
        DefFlield = fieldNo;
        nCallbackFlags = (int)cliCallbacks.clcREFRESH_IL;
      }
      else
        nCallbackFlags = 128;
    }

    /// <summary>
    /// Clearing lastMainGroup forces the sub list to be rebuilt and, through lastSubGroup 0, every
    /// parameter to be refreshed for the current selection.
    /// </summary>
    public void UpdateVWUserILF()
    {
      this.lastMainGroup = 0;
      this.SetMainGroup(ActMainGroup, ActSubGroup);
    }

    /// <summary>
    /// Field 1 sets the flag on every list, field 2 on the sub and parameter lists, and any other
    /// number on that field alone if it is a list.
    /// </summary>
    public void ForceMissingItems(int fieldNo, bool forceValue)
    {
      if (fieldNo == 1)
      {
        ForceAllIlfValues(forceValue);
        return;
      }
      if (fieldNo == 2)
      {
        ForceSubGroupIlfValues(forceValue);
        return;
      }
      ForceIlfListValue(fieldNo, forceValue);
    }

    private void ForceIlfListValue(int fieldNo, bool forceValue)
    {
      if (IlfField(fieldNo) is ListField)
      {
        ((ListField)(IlfField(fieldNo))).AddMissingItem = forceValue;
      }
    }

    private void ForceAllIlfValues(bool forceValue)
    {
      ForceIlfListValue(1, forceValue);
      this.ForceSubGroupIlfValues(forceValue);
    }

    /// <summary>
    /// Covers sub list 2, the operand lists 4 to 36 of P1 to P9, and P10's negation list 40 and
    /// operand list 41.
    /// </summary>
    private void ForceSubGroupIlfValues(bool forceValue)
    {
      ForceIlfListValue(2, forceValue);
      ForceIlfListValue(4, forceValue);
      ForceIlfListValue(8, forceValue);
      ForceIlfListValue(12, forceValue);
      ForceIlfListValue(16, forceValue);
      ForceIlfListValue(20, forceValue);
      ForceIlfListValue(24, forceValue);
      ForceIlfListValue(28, forceValue);
      ForceIlfListValue(32, forceValue);
      ForceIlfListValue(36, forceValue);
      ForceIlfListValue(40, forceValue);
      ForceIlfListValue(41, forceValue);
    }

    /// <summary>
    /// Builds a string such as Main.Sub CN=305 P1=p22 ... P10=!E5,3:USER from the list values and
    /// expressions. CN uses the main*100+sub encoding that SetVWGroupsParam splits, which
    /// round-trips only while the sub position stays below 100.
    /// </summary>
    public string GetParamString()
    {
      return string.Format(
        "{0}.{1} CN={2} P1={3} P2={4} P3={5} P4={6} P5={7} P6={8} P7={9} P8={10} P9={11} P10={12},3:USER",
        IlfField(1).Value,
        IlfField(2).Value,
        ActMainGroup * 100 + ActSubGroup,
        GetVWAriExp(1),
        GetVWAriExp(2),
        GetVWAriExp(3),
        GetVWAriExp(4),
        GetVWAriExp(5),
        GetVWAriExp(6),
        GetVWAriExp(7),
        GetVWAriExp(8),
        GetVWAriExp(9),
        GetVWBoolExp());
    }

    /// <summary>
    /// Starts with the main and sub values and appends each non-blank display text from fields 45
    /// to 54, separated by single spaces.
    /// </summary>
    public string GetVWDisplay()
    {
      StringBuilder retVal = new StringBuilder();
      retVal.AppendFormat("{0} {1}", IlfField(1).Value, IlfField(2).Value);
      for (int i = 1; i <= 10; i++)
      {
        if (IlfField(44 + i).Value.Trim() != string.Empty)
        {
          retVal.AppendFormat(" {0}", IlfField(44 + i).Value.Trim());
        }
      }
      return retVal.ToString();
    }

    public string GetFoldEmptyFold()
    {
      StringBuilder retVal = new StringBuilder();
      // The doubled braces produce a literal %{SE}% attribute; the fold holds only this header
      // line and ;ENDFOLD.
      retVal.AppendFormat("; FOLD {0} ;%{{SE}}%MKUKATPVW %CVW_SPS %VUSER %P 2:{1}\r\n", GetVWDisplay(), GetParamString());
      retVal.Append(";ENDFOLD");
      return retVal.ToString();
    }

    /// <summary>
    /// Builds a fold whose header carries the display line, the parameter string and the attribute
    /// from GetAttributeKey, followed by call lines chosen by module type. Every call line takes
    /// the same argument list: CN as main*100+sub from the list positions, then the ten KRL
    /// operands.
    /// </summary>
    public string GetFoldString(Functions.KnownTypes modulType)
    {
      StringBuilder retVal = new StringBuilder();
      retVal.AppendFormat("; FOLD {0} ;%{2}%MKUKATPVW %CVW_SPS %VUSER %P 2:{1}\r\n", GetVWDisplay(), GetParamString(), GetAttributeKey(modulType));

      string parameter = string.Format(
        "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
        ((ListField)(IlfField(1))).Position * 100 + ((ListField)(IlfField(2))).Position,
        GetKrlOperand(1),
        GetKrlOperand(2),
        GetKrlOperand(3),
        GetKrlOperand(4),
        GetKrlOperand(5),
        GetKrlOperand(6),
        GetKrlOperand(7),
        GetKrlOperand(8),
        GetKrlOperand(9),
        GetKrlOperand(10));

      switch (modulType)
      {
        // Folge and Up emit paired VW_USER and VW_USR_R calls for ADV, TRIG and MAIN, six lines in
        // all; each macro type emits a single line.
        case Functions.KnownTypes.Folge:
        case Functions.KnownTypes.Up:
          retVal.AppendFormat("VW_USER(#USR_ADV,{0})\r\n", parameter);
          retVal.AppendFormat("VW_USR_R(#USR_ADV,{0})\r\n", parameter);
          retVal.AppendFormat("VW_USER(#USR_TRIG,{0})\r\n", parameter);
          retVal.AppendFormat("VW_USR_R(#USR_TRIG,{0})\r\n", parameter);
          retVal.AppendFormat("VW_USER(#USR_MAIN,{0})\r\n", parameter);
          retVal.AppendFormat("VW_USR_R(#USR_MAIN,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.Makro:
          retVal.AppendFormat("VW_USR_R(#USR_MAKRO,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroSAW:
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_SAW,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroNeustart:
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_NEUSTART,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroSPS:
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_SPS,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroStep:
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_STEP,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroTrigger:
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_TRIG,{0})\r\n", parameter);
          break;
        case Functions.KnownTypes.MakroSubmit:
          // The submit variant takes a number that Functions derives from the generator's module
          // name.
          retVal.AppendFormat("VW_USR_S(#USR_MAKRO_SUB{0},{1})\r\n", Functions.GetMakroSubmitNumber(codeGenerator.ModuleName), parameter);
          break;
        default:
          retVal.AppendFormat("VW_USR_R(#unspecified ,{0})\r\n", parameter);
          break;
      }

      retVal.Append(";ENDFOLD");
      return retVal.ToString();
    }

    /// <summary>
    /// Makro, MakroSPS, MakroSAW, MakroNeustart and MakroSubmit get {E}; every other type,
    /// including MakroStep and MakroTrigger, gets {SE}.
    /// </summary>
    private string GetAttributeKey(Functions.KnownTypes modulType)
    {
      string key;
      switch (modulType)
      {
        case Functions.KnownTypes.Makro:
        case Functions.KnownTypes.MakroSPS:
        case Functions.KnownTypes.MakroSAW:
        case Functions.KnownTypes.MakroNeustart:
        case Functions.KnownTypes.MakroSubmit:
          key = "{E}";
          break;
        default:
          key = "{SE}";
          break;
      }
      return key;
    }

    /// <summary>
    /// Rebuilds both group lists from VW_UserIni while keeping the selected positions. The main
    /// list must be filled first, because SetSubGroupItems reads ActMainGroup. Parameter fields are
    /// not refreshed here.
    /// </summary>
    public void Refresh()
    {
      int mainItemPos = ActMainGroup;
      int subMainItemPos = ActSubGroup;
      ((ListField)(IlfField(1))).ClearItems();
      SetMainGroupItems(mainItemPos);
      ((ListField)(IlfField(2))).ClearItems();
      SetSubGroupItems(subMainItemPos);
    }
    #endregion
  }
}
