/*
 * Wraps one configured field of a logic inline form and keeps its text value, numeric range and
 * visibility in step with the control it builds. The constructor reads the field's configuration
 * section to pick its type, default value and range. CheckAndSetInitValue or SetInitValue then
 * match tokens passed in against it. TriggerFieldBuild evaluates the visibility rule and adds a
 * prefix label, the control and a suffix label to a group or to the generator, and GetFoldString
 * rebuilds the text shown when the form is folded. User edits come back through the
 * OnChangedAction callbacks, which update Value and the range, notify the parent generator and
 * raise ValueChangedEvent. Neighbouring fields in the parent's field list and a shared global
 * cache drive the index, negator and combiner visibility rules.
 */
namespace BelneVel.DraraNor.InlineForms.Logic
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;

  using BelneVel.AtomsServices.ExtensionMethods.DotNet;
  using BelneVel.Common.Technology.InlineFormGeneration;
  using BelneVel.DraraNor.InlineForms.Configuration;
  using BelneVel.DraraNor.InlineForms.Configuration.Logic;
  using BelneVel.DraraNor.InlineForms.Helper;
  using BelneVel.DraraNor.InlineForms.Interfaces;

  /// <summary>
  /// The logic field base class
  /// </summary>
  public class LogicFieldBase : IInlineFormLogicField
  {
    #region Fields
    /// <summary>
    /// The change test activated
    /// </summary>
    private bool changeTestActivated;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LogicFieldBase" /> class.
    /// </summary>
    /// <param name="parentBuilder">The parent builder.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="group">The group.</param>
    /// <param name="cache">The cache.</param>
    /// <param name="config">The configuration.</param>
    public LogicFieldBase(LogicIlfgenerator parentBuilder, InlineFormGenerator generator, LogicGroup group, Common.Technology.TechHandler2.GlobalCache cache, LogicIlfConfigurationLogicInlineFormSetGroupField config)
    {
      // All collaborators are stored before InitFieldValues runs, because it reads Config and, for
      // the "mindelay" minimum rule, Parent.
      this.Parent = parentBuilder;
      this.IlfGenerator = generator;
      this.Group = group;
      this.GlobalCache = cache;
      this.Config = config;
      this.InitFieldValues();
    }

    #endregion Constructors
    /// <summary>
    /// Raised by both OnChangedAction overloads after Value has been updated, so handlers see the
    /// new value.
    /// </summary>
    public event EventHandler ValueChangedEvent;

    #region Properties
    public string MaxReference { get; set; }

    /// <summary>
    /// Gets or sets the configuration.
    /// </summary>
    /// <value>The configuration.</value>
    public LogicIlfConfigurationLogicInlineFormSetGroupField Config { get; set; }

    /// <summary>
    /// Gets or sets the global cache.
    /// </summary>
    /// <value>The global cache.</value>
    public Common.Technology.TechHandler2.GlobalCache GlobalCache { get; set; }

    /// <summary>
    /// Gets the ILF group.
    /// </summary>
    /// <value>The ILF group.</value>
    public InlineFormGroup IlfGroup { get; private set; }

    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>The key.</value>
    public string Key { get; set; }

    /// <summary>
    /// Gets the group.
    /// </summary>
    /// <value>The group.</value>
    public LogicGroup Group { get; private set; }

    /// <summary>
    /// Gets or sets the ILF generator.
    /// </summary>
    /// <value>The ILF generator.</value>
    public InlineFormGenerator IlfGenerator { get; set; }

    /// <summary>
    /// Gets or sets the parent.
    /// </summary>
    /// <value>The parent.</value>
    public LogicIlfgenerator Parent { get; set; }

    /// <summary>
    /// Gets or sets the soft key bar.
    /// </summary>
    /// <value>The soft key bar.</value>
    public string SoftKeyBar { get; set; }

    /// <summary>
    /// Gets or sets the global cache key.
    /// </summary>
    /// <value>The global cache key.</value>
    public string GlobalCacheKey { get; set; }

    /// <summary>
    /// Returns the inline form field base
    /// </summary>
    /// <value>The inline form field base</value>
    public ChildBase InlineFormFieldBase
    {
      get
      {
        // Returns the first control that exists, checked in the order int, list, label, text; it
        // stays null until TriggerFieldBuild has created one.
        if (this.InlineFormFieldInt != null)
        {
          return this.InlineFormFieldInt;
        }

        if (this.InlineFormFieldList != null)
        {
          return this.InlineFormFieldList;
        }

        if (this.InlineFormFieldLabel != null)
        {
          return this.InlineFormFieldLabel;
        }

        if (this.InlineFormFieldText != null)
        {
          return this.InlineFormFieldText;
        }

        return null;
      }
    }

    /// <summary>
    /// Gets or sets the maximum value.
    /// </summary>
    /// <value>The maximum value.</value>
    public int MaxValue { get; set; }

    /// <summary>
    /// Gets or sets the minimum value.
    /// </summary>
    /// <value>The minimum value.</value>
    public int MinValue { get; set; }

    /// <summary>
    /// Gets the type of the field.
    /// </summary>
    /// <value>The type of the field.</value>
    public LogicFieldType FieldType { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether [format with space before].
    /// </summary>
    /// <value><c>true</c> if [format with space before]; otherwise, <c>false</c>.</value>
    public bool FormatWithSpaceBefore { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [focused on start].
    /// </summary>
    /// <value><c>true</c> if [focused on start]; otherwise, <c>false</c>.</value>
    public bool FocusedOnStart { get; set; }

    /// <summary>
    /// Gets ILF Index for specific field obj
    /// </summary>
    /// <value>The inline form index.</value>
    public string InLineFormIndex { get; private set; }

    /// <summary>
    /// Gets or sets the show condition.
    /// </summary>
    /// <value>The show condition.</value>
    public LogicConditions VisibilityCondition { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is visible.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public bool IsVisible { get; set; }

    /// <summary>
    /// Gets the get fold string.
    /// </summary>
    /// <value>The get fold string.</value>
    public string GetFoldString
    {
      get
      {
        // List and int fields fold to prefix, value and suffix, and a Value of a single space is
        // the blank marker and is left out. With prefix "A=" and suffix ";", Value "5" gives
        // "A=5;" and Value " " gives "A=;". Hidden fields fold to an empty string.
        string value = string.Empty;

        if (this.IsVisible)
        {
          if (this.FieldType == LogicFieldType.ListField)
          {
            value += this.Config.FieldList.Prefix;

            if (this.Value != " ")
            {
              value += this.Value;
            }

            value += this.Config.FieldList.Suffix;
          }

          if (this.FieldType == LogicFieldType.IntField)
          {
            value += this.Config.FieldInt.Prefix;

            if (this.Value != " ")
            {
              value += this.Value;
            }

            value += this.Config.FieldInt.Suffix;
          }

          // Label and text fields replace the text rather than append to it, and a label under
          // NoKrlCodeCondition contributes nothing.
          if (this.FieldType == LogicFieldType.LabelField && this.VisibilityCondition != LogicConditions.NoKrlCodeCondition)
          {
            value = this.Value;
          }

          if (this.FieldType == LogicFieldType.TextField)
          {
            value = this.Value;
          }
        }

        // Trimming removes outer spaces that come from prefix, suffix or the blank marker, so a
        // list field with Value " " and no prefix or suffix yields an empty string.
        return value.Trim();
      }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    public string Value { get; set; }

    /// <summary>
    /// Gets or sets the visibility values.
    /// </summary>
    /// <value>The visibility values.</value>
    public string VisibilityValues { get; set; }

    /// <summary>
    /// Gets or sets the set visibility.
    /// </summary>
    /// <value>The set visibility.</value>
    public string SetVisibility { get; set; }

    /// <summary>
    /// Gets or sets the repeat set key.
    /// </summary>
    /// <value>The repeat set key.</value>
    public string RepeatSetKey { get; set; }

    /// <summary>
    /// Gets or sets the repeat set identifier.
    /// </summary>
    /// <value>The repeat set identifier.</value>
    public Guid RepeatSetId { get; set; }

    #endregion Properties

    #region Attributes
    /// <summary>
    /// At most one of these four controls is set, the one TriggerFieldBuild creates for FieldType;
    /// all of them stay null until then.
    /// </summary>
    private InlineFormIntField InlineFormFieldInt { get; set; }

    private InlineFormLabel InlineFormFieldLabel { get; set; }

    private InlineFormListField InlineFormFieldList { get; set; }

    private InlineFormTextField InlineFormFieldText { get; set; }

    #endregion Attributes

    #region Methods
    /// <summary>
    /// Triggers the field build.
    /// </summary>
    /// <returns>bool type result</returns>
    public bool TriggerFieldBuild()
    {
      // Visibility, and for index fields the range, are refreshed first so that the control is
      // created with current IsVisible, Min and Max values.
      this.ConditionEvaluate();

      // The module file name without its extension selects which list entries apply; without a
      // parent, logic base or module it stays empty.
      string programName = string.Empty;
      if (this.Parent != null && this.Parent.LogicBase != null && this.Parent.LogicBase.Module != null)
      {
        programName = Path.GetFileNameWithoutExtension(this.Parent.LogicBase.Module.FileName);
      }

      if (this.FieldType == LogicFieldType.ListField)
      {
        if (this.Group != null)
        {
          // The group's container is fetched or created, and then the prefix label, the control
          // and the suffix label are added in that order so they appear around the control.
          this.IlfGroup = this.Group.GenerateOrGetGroup;

          if (this.Config.FieldList.Prefix != string.Empty)
          {
            this.IlfGroup.AddLabel(this.Config.FieldList.Prefix);
          }

          if (this.Parent != null)
          {
            // The control name and InLineFormIndex both use the field's index from the parent's
            // list, giving names such as "ListBox 3". Which OnChangedAction overload the lambda
            // binds to depends on the callback parameter types that the add method expects.
            this.InlineFormFieldList = this.IlfGroup.AddListField("ListBox " + this.Parent.GetFieldListIndex(this), GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName), (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
            this.InLineFormIndex = "ListBox " + this.Parent.GetFieldListIndex(this);
          }

          // A Value that is not a key of this program's entries is replaced by the first entry's
          // value before Value and IsVisible are pushed to the control.
          if (!GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName).ContainsKey(this.Value))
          {
            this.Value = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName).First().Value;
          }

          this.InlineFormFieldList.Value = this.Value;
          this.InlineFormFieldList.IsVisible = this.IsVisible;
          if (this.Config.FieldList.Suffix != string.Empty)
          {
            this.IlfGroup.AddLabel(this.Config.FieldList.Suffix);
          }
        }
        else
        {
          // Without a group, the same steps add the labels and the control straight to the
          // generator.
          if (this.Config.FieldList.Prefix != string.Empty)
          {
            this.IlfGenerator.AddLabel(this.Config.FieldList.Prefix);
          }

          if (this.Parent != null)
          {
            this.InlineFormFieldList = this.IlfGenerator.AddListField("ListBox " + this.Parent.GetFieldListIndex(this), GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName), (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
            this.InLineFormIndex = "ListBox " + this.Parent.GetFieldListIndex(this);
          }

          if (!GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName).ContainsKey(this.Value))
          {
            this.Value = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName).First().Value;
          }

          this.InlineFormFieldList.Value = this.Value;
          this.InlineFormFieldList.IsVisible = this.IsVisible;
          if (this.Config.FieldList.Suffix != string.Empty)
          {
            this.IlfGenerator.AddLabel(this.Config.FieldList.Suffix);
          }
        }
      }

      if (this.FieldType == LogicFieldType.IntField)
      {
        if (this.Group != null)
        {
          this.IlfGroup = this.Group.GenerateOrGetGroup;

          if (this.Config.FieldInt.Prefix != string.Empty)
          {
            this.IlfGroup.AddLabel(this.Config.FieldInt.Prefix);
          }

          if (this.Parent != null)
          {
            // int.Parse requires Value to be integer text at this point, or it throws. The
            // configured step is cast to int before it is set on the control.
            this.InlineFormFieldInt = this.IlfGroup.AddIntField("IntField " + this.Parent.GetFieldListIndex(this), this.MinValue, this.MaxValue, int.Parse(this.Value), (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
            this.InlineFormFieldInt.Step = (int)this.Config.FieldInt.Step;
            this.InlineFormFieldInt.IsVisible = this.IsVisible;
            this.InLineFormIndex = "IntField " + this.Parent.GetFieldListIndex(this);
          }

          if (this.Config.FieldInt.Suffix != string.Empty)
          {
            this.IlfGroup.AddLabel(this.Config.FieldInt.Suffix);
          }
        }
        else
        {
          if (this.Config.FieldInt.Prefix != string.Empty)
          {
            this.IlfGenerator.AddLabel(this.Config.FieldInt.Prefix);
          }

          if (this.Parent != null)
          {
            this.InlineFormFieldInt = this.IlfGenerator.AddIntField("IntField " + this.Parent.GetFieldListIndex(this), this.MinValue, this.MaxValue, int.Parse(this.Value), (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
            this.InlineFormFieldInt.Step = (int)this.Config.FieldInt.Step;
            this.InlineFormFieldInt.IsVisible = this.IsVisible;
            this.InLineFormIndex = "IntField " + this.Parent.GetFieldListIndex(this);
          }

          if (this.Config.FieldInt.Suffix != string.Empty)
          {
            this.IlfGenerator.AddLabel(this.Config.FieldInt.Suffix);
          }
        }
      }

      // A label under NoIlfCodeCondition gets no control at all.
      if (this.FieldType == LogicFieldType.LabelField && this.VisibilityCondition != LogicConditions.NoIlfCodeCondition)
      {
        if (this.Group != null)
        {
          this.IlfGroup = this.Group.GenerateOrGetGroup;
          this.InlineFormFieldLabel = this.IlfGroup.AddLabel(this.Value);
          // Translate is turned off so the label shows Value exactly as written.
          this.InlineFormFieldLabel.Translate = false;
          this.InlineFormFieldLabel.IsVisible = this.IsVisible;
        }
        else
        {
          this.InlineFormFieldLabel = this.IlfGenerator.AddLabel(this.Value);
          this.InlineFormFieldLabel.Translate = false;
          this.InlineFormFieldLabel.IsVisible = this.IsVisible;
        }
      }

      if (this.FieldType == LogicFieldType.TextField)
      {
        if (this.Group != null)
        {
          this.IlfGroup = this.Group.GenerateOrGetGroup;
          // The text control's name carries no index, while InLineFormIndex does; MaxLength comes
          // from the text configuration.
          this.InlineFormFieldText = this.IlfGroup.AddTextField("TextField ", this.Value, (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
          this.InlineFormFieldText.MaxLength = this.Config.FieldText.MaxLength;
          this.InlineFormFieldText.Translate = false;
          this.InlineFormFieldText.IsVisible = this.IsVisible;

          if (this.Parent != null)
          {
            this.InLineFormIndex = "TextField " + this.Parent.GetFieldListIndex(this);
          }
        }
        else
        {
          this.InlineFormFieldText = this.IlfGenerator.AddTextField("TextField ", this.Value, (v1, v2, v3) => this.OnChangedAction(v1, v2, v3));
          this.InlineFormFieldText.MaxLength = this.Config.FieldText.MaxLength;
          this.InlineFormFieldText.Translate = false;
          this.InlineFormFieldText.IsVisible = this.IsVisible;
          if (this.Parent != null)
          {
            this.InLineFormIndex = "TextField " + this.Parent.GetFieldListIndex(this);
          }
        }
      }

      // Every path that runs to completion returns true.
      return true;
    }

    /// <summary>
    /// Sets the initial value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>bool type result</returns>
    public bool SetInitValue(string value)
    {
      // Unlike CheckAndSetInitValue, this method stores a value only when it is strictly valid and
      // reports the outcome as a bool.
      string programName = string.Empty;
      if (this.Parent != null && this.Parent.LogicBase != null && this.Parent.LogicBase.Module != null)
      {
        programName = Path.GetFileNameWithoutExtension(this.Parent.LogicBase.Module.FileName);
      }

      if (this.FieldType == LogicFieldType.IntField)
      {
        int valueAsInt;

        // An index field first takes its range from the preceding list field in the same group, so
        // the check below uses the limits of the entry currently selected there.
        if (this.VisibilityCondition == LogicConditions.IndexCondition && this.Parent != null)
        {
          var index = this.Parent.GetFieldListIndex(this);
          var prevField = this.Parent.FieldList[index - 1];

          if (prevField.FieldType == LogicFieldType.ListField && prevField.Group == this.Group)
          {
            this.MinValue = prevField.MinValue;
            this.MaxValue = prevField.MaxValue;
          }
        }

        // Int values are stored when they parse and lie in range; list values are stored when
        // they are one of the list's values for this program.
        if (!int.TryParse(value, out valueAsInt))
        {
          return false;
        }

        // Example: with MinValue 1 and MaxValue 10, "12" returns false and leaves Value unchanged,
        // while "5" is stored and returns true.
        if (valueAsInt < this.MinValue || valueAsInt > this.MaxValue)
        {
          return false;
        }

        this.Value = value;
        return true;
      }

      // List tokens are compared against the dictionary's values, not its keys; label and text
      // fields always return false.
      if (this.FieldType == LogicFieldType.ListField && GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName).ContainsValue(value))
      {
        this.Value = value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Sets the initial value and check tolerance.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>the result of check and set logic field</returns>
    public LogicFieldSetValue CheckAndSetInitValue(string value)
    {
      // Classifies one token for this field. A token matching the configured prefix or suffix
      // gives PrefixSuffixAccepted or Accepted, a token stored as the value gives Accepted or
      // CombinerAccepted, NullAccepted means the field may be left empty, and anything else gives
      // NotAccepted.
      string programName = string.Empty;
      if (this.Parent != null && this.Parent.LogicBase != null && this.Parent.LogicBase.Module != null)
      {
        programName = Path.GetFileNameWithoutExtension(this.Parent.LogicBase.Module.FileName);
      }

      switch (this.FieldType)
      {
        case LogicFieldType.IntField:
          // Prefix and suffix are compared trimmed and before any parsing, so a token equal to
          // either is consumed without touching Value; prefix "T= " with token "T=" gives
          // PrefixSuffixAccepted.
          if (this.Config.FieldInt.Prefix.Trim() == value)
          {
            return LogicFieldSetValue.PrefixSuffixAccepted;
          }

          if (this.Config.FieldInt.Suffix.Trim() == value)
          {
            return LogicFieldSetValue.Accepted;
          }

          int valueAsInt;
          // A non-numeric token is tolerated as NullAccepted for index fields and for hidden
          // fields that have visibility values; in every other case it is rejected.
          if (this.VisibilityCondition == LogicConditions.IndexCondition)
          {
            if (!int.TryParse(value, out valueAsInt))
            {
              return LogicFieldSetValue.NullAccepted;
            }
          }

          if (!this.IsVisible && !string.IsNullOrEmpty(this.VisibilityValues) && !(this.VisibilityValues == " "))
          {
            if (!int.TryParse(value, out valueAsInt))
            {
              return LogicFieldSetValue.NullAccepted;
            }
          }

          if (!int.TryParse(value, out valueAsInt))
          {
            return LogicFieldSetValue.NotAccepted;
          }

          // A numeric token makes the field visible and is stored without a range check;
          // SetInitValue is the variant that checks MinValue and MaxValue.
          this.IsVisible = true;
          this.Value = value;

          return LogicFieldSetValue.Accepted;

        case LogicFieldType.ListField:
          // For the "ServoGunSelection" key, only the first character of the token is compared.
          this.Key = this.Config.FieldList.Key;
          if (this.Key != null && this.Key.Equals("ServoGunSelection"))
          {
            value = value.Substring(0, 1);
          }

          var valuesOfField = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ValueDictionary(programName);

          // If the token names an element with a denied list, the list is split on commas,
          // semicolons and spaces. A program name that contains any part, ignoring case, forces
          // the configured default value. Example: denied "AB;CD" and program "xcdy" match on
          // "CD", so Value becomes the default and Accepted is returned.
          if (GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(value) != null)
          {
            var deniedSting =
            GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).
            Element(value).DeniedString;
            if (!string.IsNullOrEmpty(deniedSting))
            {
              char[] splitChar = { ',', ';', ' ' };
              var deniedStrings = deniedSting.Split(splitChar, StringSplitOptions.RemoveEmptyEntries);

              foreach (string s in deniedStrings)
              {
                if (programName != null && programName.IndexOf(s, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                  ////execute default value
                  this.Value = this.Config.FieldList.DefaultValue;
                  this.IsVisible = true;
                  return LogicFieldSetValue.Accepted;
                }
              }
            }
          }

          if (this.Config.FieldList.Prefix.Trim() == value)
          {
            return LogicFieldSetValue.PrefixSuffixAccepted;
          }

          if (this.Config.FieldList.Suffix.Trim() == value)
          {
            return LogicFieldSetValue.Accepted;
          }

          // An exact entry value under CombinerCondition is stored as given and reported as
          // CombinerAccepted.
          if (valuesOfField.ContainsValue(value) && this.VisibilityCondition == LogicConditions.CombinerCondition)
          {
            this.Value = value;
            return LogicFieldSetValue.CombinerAccepted;
          }

          // Otherwise the first key, in the order Keys yields them, whose trimmed upper-case text
          // contains the token's becomes the value, so token "in" matches key "IN" and Value is
          // set to the key, not the token. An empty or all-space token matches the first key,
          // because every string contains the empty string.
          bool contains = false;
          foreach (string k in valuesOfField.Keys)
          {
            if (k.Trim().ToUpper().Contains(value.Trim().ToUpper()))
            {
              contains = true;
              value = k;
              break;
            }
          }

          if (contains)
          {
            this.Value = value;
            // Element is looked up with the matched key, so the range comes from the element
            // whose key contains the token.
            this.MinValue = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(this.Value).Min;
            this.MaxValue = this.GetMaxValueOfFieldList();

            // With a suffix configured, a matched key returns PrefixSuffixAccepted instead of
            // Accepted.
            if (!string.IsNullOrEmpty(this.Config.FieldList.Suffix))
            {
              return LogicFieldSetValue.PrefixSuffixAccepted;
            }

            return LogicFieldSetValue.Accepted;
          }

          // If no key matched but the list has an empty or single-space entry, the field is set to
          // the blank marker " " and returns NullAccepted.
          if (valuesOfField.ContainsValue(string.Empty) || valuesOfField.ContainsValue(" "))
          {
            this.Value = " ";
            return LogicFieldSetValue.NullAccepted;
          }

          // Hidden fields that have visibility values, and combiner fields, may skip an unmatched
          // token; all other list fields reject it.
          if (!this.IsVisible && !string.IsNullOrEmpty(this.VisibilityValues) && !(this.VisibilityValues == " ") && (value != this.Value))
          {
            return LogicFieldSetValue.NullAccepted;
          }

          if (this.VisibilityCondition == LogicConditions.CombinerCondition)
          {
            return LogicFieldSetValue.NullAccepted;
          }

          return LogicFieldSetValue.NotAccepted;

        case LogicFieldType.LabelField:
          // A variable label takes any token as its text and becomes visible.
          if (this.Config.FieldLabel.VariableLabel)
          {
            this.IsVisible = true;
            this.Value = value;
            return LogicFieldSetValue.Accepted;
          }
          else
          {
            // A fixed label accepts the token when its own text contains it, ignoring case, and
            // Value is left unchanged; label "Time out" accepts "TIME".
            if (this.Value.Trim().ToUpper().Contains(value.Trim().ToUpper()))
            {
              this.IsVisible = true;
              return LogicFieldSetValue.Accepted;
            }

            if (!this.IsVisible && !string.IsNullOrEmpty(this.VisibilityValues) && !(this.VisibilityValues == " ") && (value != this.Value))
            {
              return LogicFieldSetValue.NullAccepted;
            }

            // Hidden labels under ExternalCondition or NoKrlCodeCondition may be absent. A blank
            // label (" ") is optional too, while any other mismatch gives NotAccepted.
            if (!this.IsVisible)
            {
              if (this.VisibilityCondition == LogicConditions.ExternalCondition ||
                this.VisibilityCondition == LogicConditions.NoKrlCodeCondition)
              {
                return LogicFieldSetValue.NullAccepted;
              }
            }

            if (this.Value != " ")
            {
              return LogicFieldSetValue.NotAccepted;
            }

            return LogicFieldSetValue.NullAccepted;
          }

        case LogicFieldType.TextField:
          // Text fields accept any token as their value and become visible.
          this.Value = value;
          this.IsVisible = true;
          return LogicFieldSetValue.Accepted;

        default:
          return LogicFieldSetValue.NotAccepted;
      }
    }

    /// <summary>
    /// Checks the visibility of set.
    /// </summary>
    /// <param name="setVisibilities">The set visibilities.</param>
    public void CheckVisibilityOfSet(Dictionary<string, bool> setVisibilities)
    {
      // Each control that exists takes the visibility stored for this field's RepeatSetKey. A null
      // dictionary or a missing key leaves the controls untouched, and the field's own IsVisible
      // is never changed here. The comparison before assigning means a control is written only
      // when its state differs.
      if (this.InlineFormFieldInt != null)
      {
        if (setVisibilities != null && setVisibilities.ContainsKey(this.RepeatSetKey))
        {
          if (this.InlineFormFieldInt.IsVisible != setVisibilities[this.RepeatSetKey])
          {
            this.InlineFormFieldInt.IsVisible = setVisibilities[this.RepeatSetKey];
          }
        }
      }

      if (this.InlineFormFieldLabel != null)
      {
        if (setVisibilities != null && setVisibilities.ContainsKey(this.RepeatSetKey))
        {
          if (this.InlineFormFieldLabel.IsVisible != setVisibilities[this.RepeatSetKey])
          {
            this.InlineFormFieldLabel.IsVisible = setVisibilities[this.RepeatSetKey];
          }
        }
      }

      if (this.InlineFormFieldList != null)
      {
        if (setVisibilities != null && setVisibilities.ContainsKey(this.RepeatSetKey))
        {
          if (this.InlineFormFieldList.IsVisible != setVisibilities[this.RepeatSetKey])
          {
            this.InlineFormFieldList.IsVisible = setVisibilities[this.RepeatSetKey];
          }
        }
      }

      if (this.InlineFormFieldText != null)
      {
        if (setVisibilities != null && setVisibilities.ContainsKey(this.RepeatSetKey))
        {
          if (this.InlineFormFieldText.IsVisible != setVisibilities[this.RepeatSetKey])
          {
            this.InlineFormFieldText.IsVisible = setVisibilities[this.RepeatSetKey];
          }
        }
      }
    }

    /// <summary>
    /// Save Value to SmartHMI Cache - Support Visibility Condition "index"
    /// </summary>
    public void SaveValueToCache()
    {
      // Label fields and blank keys are skipped. The key is the selected value of the preceding
      // list field, set in ConditionEvaluate, so an int value "4" after list value "A" is stored
      // under "A" and can be restored when "A" is selected again.
      if (this.FieldType != LogicFieldType.LabelField && !string.IsNullOrEmpty(this.GlobalCacheKey) && this.GlobalCacheKey != " ")
      {
        this.GlobalCache.AddOrChange(this.GlobalCacheKey, this.Value);
      }
    }

    /// <summary>
    /// Conditions the evaluate.
    /// </summary>
    public void ConditionEvaluate()
    {
      var condition = this.VisibilityCondition;
      switch (condition)
      {
        case LogicConditions.IndexCondition:
          // The index rule reads the field just before this one. Only a list field in the same
          // group drives it; otherwise visibility and range keep their current values.
          var index = this.Parent.GetFieldListIndex(this);
          var field = this.Parent.FieldList[index - 1];

          if (field.FieldType == LogicFieldType.ListField && field.Group == this.Group)
          {
            // The list's selected value becomes the cache key, so each list entry has its own
            // remembered number.
            this.GlobalCacheKey = field.Value;

            // The field hides when the configured sub-condition matches the list value or when the
            // list itself is hidden; only a shown field takes the list entry's range.
            if (Functions.MatchesSubCondition(this.Config.FieldInt.VisibilityCondition, field.Value) || !field.IsVisible)
            {
              this.IsVisible = false;
            }
            else
            {
              this.IsVisible = true;
              this.MinValue = field.MinValue;
              this.MaxValue = field.MaxValue;
            }

            int valueAsInt;
            // Before the control exists, a numeric cached value for this key replaces Value and is
            // stored in invariant form.
            if (this.GlobalCache.ContainsKey(this.GlobalCacheKey) && this.InlineFormFieldInt == null && int.TryParse(this.GlobalCache[this.GlobalCacheKey].ToString(), out valueAsInt))
            {
              this.Value = valueAsInt.ToString(CultureInfo.InvariantCulture);
            }
          }

          // Once the control exists, the new range is pushed to it. An out-of-range value is then
          // replaced by the cached one or, without a cache entry, by the configured default, which
          // becomes MinValue when it lies outside the range. Example: range 0 to 8, Value "12", no
          // cache entry and default 10 give Value "0".
          if (this.InlineFormFieldInt != null)
          {
            this.InlineFormFieldInt.Min = this.MinValue;
            this.InlineFormFieldInt.Max = this.MaxValue;

            if (int.Parse(this.Value) < this.MinValue || int.Parse(this.Value) > this.MaxValue)
            {
              if (this.GlobalCache.ContainsKey(this.GlobalCacheKey))
              {
                this.Value = this.GlobalCache[this.GlobalCacheKey].ToString();
              }
              else
              {
                int defaultValue = this.Config.FieldInt.DefaultValue;
                if (defaultValue > this.MaxValue || defaultValue < this.MinValue)
                {
                  defaultValue = this.MinValue;
                }

                this.Value = defaultValue.ToString(CultureInfo.InvariantCulture);
              }
            }

            this.InlineFormFieldInt.Value = int.Parse(this.Value);
            this.InlineFormFieldInt.IsVisible = this.IsVisible;
          }

          break;
        case LogicConditions.NegatorCondition:
          // The negator rule looks at the next field: a list field in the same group with value
          // "ein" or "aus", in any case, hides this field, and any other value shows it. When this
          // is the last field, IsVisible and the control are left as they are.
          var fieldIndex = this.Parent.GetFieldListIndex(this);
          if (this.Parent.FieldList.Count > fieldIndex + 1)
          {
            var nextField = this.Parent.FieldList[fieldIndex + 1];

            if (nextField.FieldType == LogicFieldType.ListField && nextField.Group == this.Group)
            {
              if (nextField.Value.ToLower() == "ein" || nextField.Value.ToLower() == "aus")
              {
                this.IsVisible = false;
              }
              else
              {
                this.IsVisible = true;
              }
            }

            if (this.InlineFormFieldList != null)
            {
              this.InlineFormFieldList.IsVisible = this.IsVisible;
            }
          }

          break;
        case LogicConditions.CombinerCondition:
          // The combiner rule shows the field only when the next field shares its RepeatSetKey;
          // the last field in the list is always hidden.
          if (this.Parent.FieldList.Count > this.Parent.GetFieldListIndex(this) + 1)
          {
            if (this.RepeatSetKey != this.Parent.FieldList[this.Parent.GetFieldListIndex(this) + 1].RepeatSetKey)
            {
              this.IsVisible = false;
            }
            else
            {
              this.IsVisible = true;
            }
          }
          else
          {
            this.IsVisible = false;
          }

          if (this.InlineFormFieldList != null)
          {
            this.InlineFormFieldList.IsVisible = this.IsVisible;
          }

          break;
        case LogicConditions.ExternalCondition:
          // External visibility is set from outside this method; here it is only pushed to
          // whichever control InlineFormFieldBase returns.
          if (this.InlineFormFieldBase != null)
          {
            this.InlineFormFieldBase.IsVisible = this.IsVisible;
          }

          break;
        default:
          // Fields whose condition has no case here, including text fields with None, are always
          // visible.
          this.IsVisible = true;
          break;
      }
    }

    /// <summary>
    /// Called when [value changed event invoker].
    /// </summary>
    /// <param name="e">
    /// The e.
    /// </param>
    internal void OnValueChangedEventInvoker(EventArgs e)
    {
      // Copying the delegate to a local first means that an unsubscribe between the null check and
      // the call cannot leave a null handler to invoke.
      var handler = this.ValueChangedEvent;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion Methods

    #region Callbacks
    /// <summary>Gets the maximum value of field int.</summary>
    /// <returns>return the result of maximum value of field int based on condition</returns>
    private int GetMaxValueOfFieldInt()
    {
      int maxValue;
      // A MaxReference of "maxinput" or "maxoutput", in any case, takes the limit from the
      // parent's logic base, which requires Parent to be set; any other value, or none, uses the
      // configured Max.
      var maxCondition = this.Config.FieldInt.MaxReference;

      if (!string.IsNullOrEmpty(maxCondition) && maxCondition.ToLower().Equals("maxinput"))
      {
        maxValue = this.Parent.LogicBase.MaxInput;
      }
      else if (!string.IsNullOrEmpty(maxCondition) && maxCondition.ToLower().Equals("maxoutput"))
      {
        maxValue = this.Parent.LogicBase.MaxOutput;
      }
      else
      {
        maxValue = this.Config.FieldInt.Max;
      }

      return maxValue;
    }

    /// <summary>Gets the minimum value of field int.</summary>
    /// <returns>return the result of minimum value of field int based on condition</returns>
    private int GetMinValueOfFieldInt()
    {
      int minValue;
      // The "mindelay" reference lowers the minimum to 0 when the module file name contains
      // "MAKRO" in any case; otherwise, or without a module, the configured Min applies.
      var minCondition = this.Config.FieldInt.MinReference;

      if (!string.IsNullOrEmpty(minCondition) && minCondition.ToLower().Equals("mindelay"))
      {
        if (this.Parent != null && this.Parent.LogicBase != null && this.Parent.LogicBase.Module != null && this.Parent.LogicBase.Module.FileName.ToUpper().Contains("MAKRO"))
        {
          minValue = 0;
        }
        else
        {
          minValue = this.Config.FieldInt.Min;
        }
      }
      else
      {
        minValue = this.Config.FieldInt.Min;
      }

      return minValue;
    }

    /// <summary>Gets the maximum value of field list.</summary>
    /// <returns>return the result of maximum value of field list based on condition</returns>
    private int GetMaxValueOfFieldList()
    {
      int maxValue;
      // Follows the same rule as GetMaxValueOfFieldInt, but the reference and the fixed Max come
      // from the list element for the current Value, so Value must be a key that Element resolves.
      var maxCondition = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(this.Value).MaxReference;
      if (!string.IsNullOrEmpty(maxCondition) && maxCondition.ToLower().Equals("maxinput"))
      {
        maxValue = this.Parent.LogicBase.MaxInput;
      }
      else if (!string.IsNullOrEmpty(maxCondition) && maxCondition.ToLower().Equals("maxoutput"))
      {
        maxValue = this.Parent.LogicBase.MaxOutput;
      }
      else
      {
        maxValue = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(this.Value).Max;
      }

      return maxValue;
    }

    /// <summary>
    /// Initializes the field values.
    /// </summary>
    private void InitFieldValues()
    {
      // The sections are checked in the order int, list, label, text. Each non-null section
      // overwrites VisibilityCondition, Value and FieldType, so if several are configured, the
      // last one wins.
      if (this.Config.FieldInt != null)
      {
        this.VisibilityCondition = Functions.ConvertToLogicCondition(this.Config.FieldInt.VisibilityCondition);
        this.Value = this.Config.FieldInt.DefaultValue.ToString(CultureInfo.InvariantCulture);

        // Min and Max are resolved through the reference rules after Value and the configuration
        // have been read.
        this.MinValue = this.GetMinValueOfFieldInt();
        this.MaxValue = this.GetMaxValueOfFieldInt();
        this.FormatWithSpaceBefore = this.Config.FieldInt.FormatWithSpaceBefore;
        this.FocusedOnStart = this.Config.FieldInt.FocusedOnStart;
        this.FieldType = LogicFieldType.IntField;
      }

      if (this.Config.FieldList != null)
      {
        this.VisibilityCondition = Functions.ConvertToLogicCondition(this.Config.FieldList.VisibilityCondition);
        this.Value = this.Config.FieldList.DefaultValue;

        this.FormatWithSpaceBefore = this.Config.FieldList.FormatWithSpaceBefore;
        this.FocusedOnStart = this.Config.FieldList.FocusedOnStart;
        // A default that is not a key of the list box falls back to its first key, so that Element
        // below finds an entry for the range.
        if (!GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).ContainsKey(this.Value))
        {
          this.Value = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Keys.ItemAt(0);
        }

        this.MinValue = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(this.Value).Min;
        this.MaxValue = this.GetMaxValueOfFieldList();
        this.FieldType = LogicFieldType.ListField;
      }

      if (this.Config.FieldLabel != null)
      {
        this.VisibilityCondition = Functions.ConvertToLogicCondition(this.Config.FieldLabel.VisibilityCondition);
        this.Value = this.Config.FieldLabel.Label;
        this.FieldType = LogicFieldType.LabelField;
        this.FormatWithSpaceBefore = this.Config.FieldLabel.FormatWithSpaceBefore;
      }

      if (this.Config.FieldText != null)
      {
        // Text fields get no visibility rule, which makes ConditionEvaluate always show them.
        this.VisibilityCondition = LogicConditions.None;
        this.Value = this.Config.FieldText.Value;
        this.FieldType = LogicFieldType.TextField;
        this.FormatWithSpaceBefore = this.Config.FieldText.FormatWithSpaceBefore;
        this.FocusedOnStart = this.Config.FieldText.FocusedOnStart;
      }
    }

    /// <summary>
    /// Called when [changed action].
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    private void OnChangedAction(ChildBase field, int oldValue, int newValue)
    {
      // Called for int controls: stores the number as invariant text, mirrors it to the control
      // and raises ValueChangedEvent. Unlike the string overload, it neither calls
      // Parent.OnChangedValue nor refreshes the range.
      this.Value = newValue.ToString(CultureInfo.InvariantCulture);
      this.InlineFormFieldInt.Value = newValue;
      this.OnValueChangedEventInvoker(EventArgs.Empty);
    }

    /// <summary>
    /// Called when [changed action].
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    private void OnChangedAction(ChildBase field, string oldValue, string newValue)
    {
      // Called for list and text controls. Value is set first so that the range lookups below use
      // the new entry.
      this.Value = newValue;

      if (this.InlineFormFieldList != null)
      {
        this.InlineFormFieldList.Value = newValue;
        // A new list entry brings its own range; switching to an entry whose max reference is
        // "maxoutput" takes the logic base's MaxOutput.
        this.MinValue = GlobalConfigAccess.GlobalConfig.GetListBox(this.Config.FieldList.Type).Element(this.Value).Min;
        this.MaxValue = this.GetMaxValueOfFieldList();
      }

      if (this.InlineFormFieldText != null)
      {
        this.InlineFormFieldText.Value = newValue;
      }

      if (this.InlineFormFieldInt != null)
      {
        int argumentValue;
        // A failed parse leaves argumentValue at 0, which the control then shows.
        int.TryParse(newValue, out argumentValue);

        this.InlineFormFieldInt.Value = argumentValue;
        this.MinValue = this.GetMinValueOfFieldInt();
        this.MaxValue = this.GetMaxValueOfFieldInt();
      }

      // The parent is notified before the event is raised, and Parent must not be null at this
      // point.
      this.Parent.OnChangedValue(this);

      this.OnValueChangedEventInvoker(EventArgs.Empty);
    }

    #endregion Callbacks
  }
}
