/*
 * Holds an abstract inline-form provider base class and, in a second namespace, a field-visibility
 * record and a list type that answers group and repeat-set questions about logic fields. The
 * provider builds its collaborators on first access and keeps them: the KRL code generator from
 * three ini files under InitPath, the tech access, the message helper, the inline-form service and
 * legacy KRC interface from ServiceProvider, the plug-in loader from the KRC model, and the
 * XEditor plug-in. Typed field getters read values from Fields by lower-cased key. When a form
 * closes with accept, SaveValuesToGlobalCache runs before the base close handling. LogicFieldList
 * answers its queries by linear scans over its own items.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Syritia.Components;

using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;
using BelneVel.Loader;
using BelneVel.PlugIn;
using BelneVel.PlugIn.XEditor;
using BelneVel.VWCodeGenerator.Interfaces;
using BelneVel.VWCodeGenerator.Tech;

using BelneVel.Common.Technology;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.SmartHMI.LegacySupport;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Fields;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Services;

using CurrentFieldIndexChangedEventArgs = BelneVel.Common.Technology.CurrentFieldIndexChangedEventArgs;
using InlineFormOpenReasons = BelneVel.Common.Technology.TechHandler2.InlineFormOpenReasons;
using Math = BelneVel.Common.Technology.TechHandler2.Math;

using VWKrlGenerator = BelneVel.VWCodeGenerator.VWKrlGenerator;

#endregion

namespace BelneVel.DraraNor.InlineForms.Provider
{
    public abstract class VvIlfProviderBase : InlineFormProviderBase, IIlfProvider
    {
        /// <summary>
        /// Default folder for the generator ini files; the generator reads them relative to
        /// whatever InitPath holds at its first access.
        /// </summary>
        private string initPath = Path.Combine("C:\\KRC\\ROBOTER\\", "INIT\\");

        #region Public Properties

        public HmiConfigAccess HmiConfigurationAccess
        {
            // Stays null until OnFirstUsing has run, because only that method creates the
            // instance.
            get { return this.configurationAccess; }
        }

        /// <summary>
        ///     Max Number of Inputs
        /// </summary>
        public int MaxInput
        {
            // Read from the controller variables on every access, not cached, so each read
            // reflects the current value; MaxOutput, MaxTool and MaxBase work the same way.
            get { return this.Variables.GetIntVariable("$NUM_IN"); }
        }

        /// <summary>
        ///     Max Number of Outputs
        /// </summary>
        public int MaxOutput
        {
            get { return this.Variables.GetIntVariable("$NUM_OUT"); }
        }

        /// <summary>
        ///     Max Number of possible Tools
        /// </summary>
        public int MaxTool
        {
            get { return this.Variables.GetIntVariable("Max_Tool"); }
        }

        /// <summary>
        ///     Max Number of Bases
        /// </summary>
        public int MaxBase
        {
            get { return this.Variables.GetIntVariable("Max_Base"); }
        }

        /// <summary>
        ///     The Code of the CodeGenerator
        /// </summary>
        public VWKrlGenerator KrlCodeGenerator
        {
            get
            {
                // Created once on first access from the three ini paths under the current InitPath
                // and the TechAccess instance at that moment; later changes to InitPath or a later
                // InitTechAccess call do not reach the cached generator.
                if (null == krlCodeGenerator)
                {
                    krlCodeGenerator = new VWKrlGenerator(Path.Combine(InitPath, "vw_user.ini"),
                                                          Path.Combine(InitPath, "VW_USR_R_Makro.ini"),
                                                          Path.Combine(InitPath, "VW_USR_S_Makro.ini"),
                                                          TechAccess);
                }

                return krlCodeGenerator;
            }
        }

        /// <summary>
        ///     Tech.Ini access of the CodeGenerator
        /// </summary>
        public ITechAccess TechAccess
        {
            get
            {
                // Created on first use unless InitTechAccess has already set it; InitTechAccess
                // builds the same setup.
                if (null == techAccess)
                {
                    techAccess = new TechConfigAccess();
                    // The servogun config receives GetStrVariable as a delegate, so it resolves
                    // its settings from controller string variables whenever it calls it.
                    techAccess.AddAccess("servogun", new ServoGunConfig(GetStrVariable));
                }

                return techAccess;
            }
        }

        private string GetStrVariable(string var)
        {
            return this.Variables.GetVariable<string>(string.Empty, var);
        }

        /// <summary>
        ///     Initialization of the "Tech.Ini access of the CodeGenerator"
        /// </summary>
        public void InitTechAccess()
        {
            // Replaces any existing instance unconditionally, dropping registrations added to the
            // previous one; a generator built earlier keeps the reference it was given.
            techAccess = new TechConfigAccess();
            techAccess.AddAccess("servogun", new ServoGunConfig(GetStrVariable));
        }

        /// <summary>
        ///     Initialization Path of the CodeGenerator
        /// </summary>
        public string InitPath
        {
            get { return initPath; }
            // Changing the path only affects the generator if it has not been created yet.
            set { initPath = value; }
        }

        /// <summary>
        ///     Messagehelper for displaying and converting messages
        /// </summary>
        public MessageHelper MessageHelper
        {
            get
            {
                if (messageHelper == null)
                {
                    // Built from the Messages object present at first access; assigning Messages
                    // later through the interface does not update this helper.
                    messageHelper = new MessageHelper(this.Messages);
                }

                return messageHelper;
            }
        }

        /// <summary>
        ///     Information about the case in which this form has been called
        /// </summary>
        public InlineFormParameters Parameters { get; set; }

        /// <summary>
        ///     Die Implementierung des Services für InlineForms. Über diese Referenz erhält man Zugriff auf die Funktionalität im
        ///     Service.
        /// </summary>
        public IIlfService IlfService
        {
            get
            {
                if (ilfService == null)
                {
                    // Resolved once; when the service provider has no IIlfService, the getter
                    // throws ServiceNotFoundException instead of returning null, and the lookup is
                    // retried on the next access.
                    ilfService = ServiceProvider.GetService(typeof(IIlfService)) as IIlfService;
                    if (ilfService == null)
                        throw new ServiceNotFoundException("IIlfService");
                }

                return ilfService;
            }
        }

        private IXEditor editor;

        public IXEditor XEditor
        {
            get
            {
                if (this.editor == null)
                {
                    // Returns null when no primary plug-in has the XEditor role; nothing is cached
                    // then, so the lookup repeats on the next access.
                    var plugInData = this.PlugInLoader.GetPrimaryPlugIn(PlugInRole.XEditor);

                    if (plugInData == null)
                        return null;

                    // The plug-in instance may not exist yet, so it is shown first to create it
                    // before the cast below reads it.
                    if (plugInData.PlugIn == null)
                        this.PlugInLoader.ShowPlugIn(plugInData);

                    // If the plug-in does not implement IXEditor, editor stays null and the next
                    // access looks it up again.
                    this.editor = plugInData.PlugIn as IXEditor;
                }

                return editor;
            }
        }

        #endregion

        /// <summary>
        /// Keys in this collection are matched against lower-cased keys, because GetField lowers
        /// the key before lookup.
        /// </summary>
        protected Fields.Fields Fields { get; set; }

        protected IKRCModel KrcModel
        {
            // Goes through LegacyKRCInterface, so it throws ServiceNotFoundException when that
            // service is not registered.
            get { return LegacyKRCInterface.KRCModel; }
        }

        protected ILegacyKRCInterface LegacyKRCInterface
        {
            get
            {
                if (legacyKrcInterface == null)
                {
                    legacyKrcInterface = ServiceProvider.GetService(typeof(ILegacyKRCInterface)) as ILegacyKRCInterface;
                    if (legacyKrcInterface == null)
                        throw new ServiceNotFoundException("ILegacyKRCInterface");
                }

                return legacyKrcInterface;
            }
        }

        protected IPlugInLoader PlugInLoader
        {
            get
            {
                if (plugInLoader == null)
                {
                    // The KRC model is cast to IServiceProvider to reach the loader; if the lookup
                    // yields null, nothing is cached and the lookup repeats on the next access.
                    plugInLoader = (IPlugInLoader)((IServiceProvider)KrcModel).GetService(typeof(IPlugInLoader));
                }

                return plugInLoader;
            }
        }

        protected IRobot Robot
        {
            get { return LegacyKRCInterface.Robot; }
        }

        /// <summary>
        ///     Gets a value indicating whether is global foldstate open
        /// </summary>
        protected bool IsGlobalFoldStateOpen
        {
            // Open means not globally folded, so the editor value is inverted; this needs XEditor
            // to be available.
            get { return !this.XEditor.FoldStateGlobal(); }
        }

        /// <summary>
        ///     Gets a value indicating whether is current instruction in editor open (not collapsed)
        /// </summary>
        protected bool IsCurrentFoldOpen
        {
            get { return !this.XEditor.Folded; }
        }

        private HmiConfigAccess configurationAccess;
        private BelneVel.VWCodeGenerator.VWKrlGenerator krlCodeGenerator;
        private ILegacyKRCInterface legacyKrcInterface;
        private MessageHelper messageHelper;
        private IPlugInLoader plugInLoader;

        private ITechAccess techAccess;
        private IIlfService ilfService;

        /// <summary>
        ///     Gets a field of the InlineForm with a specific key (the key is converted to lower case). If there is <br />
        ///     no field for a key the return value is null.
        /// </summary>
        public virtual IInlineFormFieldBase GetField(string key)
        {
            // Lower-cased with the current culture so callers may pass keys in any case; a null
            // key throws on this call.
            key = key.ToLower();

            if (Fields.ContainsKey(key))
            {
                return Fields[key];
            }

            return null;
        }

        /// <summary>
        ///     Gets the value from intfield from ilf-Kommand (specific key).
        /// </summary>
        public virtual int GetIntFieldValue(string key)
        {
            // A missing key and a field of another type both end in the same exception, with the
            // key in its message.
            var field = GetField(key) as IntInlineFormField;

            if (field != null)
            {
                return field.Value;
            }
            throw new Exception(string.Format("Missing field ({0})", key));
        }

        /// <summary>
        ///     Gets the value from boolfield from ilf-command (specific key)
        /// </summary>
        internal bool GetBoolFieldValue(string key)
        {
            // Same pattern as the int getter: a missing or non-bool field throws instead of
            // returning a default.
            var field = GetField(key) as BoolInlineFormField;

            if (field != null)
            {
                return field.Value;
            }
            throw new Exception(string.Format("Missing field ({0})", key));
        }

        /// <summary>
        ///     Gets the value from stringfield from ilf-command (specific key)
        /// </summary>
        public string GetstringFieldValue(string key)
        {
            // Unlike the int and bool getters, a missing or non-string field does not throw; the
            // literal "Ignore" is returned instead.
            var field = GetField(key) as IInlineFormField<string>;

            if (field != null)
            {
                return field.Value;
            }

            return "Ignore";
        }

        /// <summary>
        ///     Activates OnCurrentFieldIndexChanged
        /// </summary>
        protected void ActivateFieldChanged()
        {
            // Derived providers call this to receive field index changes; it overwrites any action
            // previously set on the generator.
            InlineFormGenerator.OnCurrentFieldIndexChangedAction = OnCurrentFieldIndexChanged;
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            // Values are stored only when the user accepts, and before the base close handling
            // runs.
            if (accept)
            {
                SaveValuesToGlobalCache();
            }

            base.OnCloseInlineForm(accept);
        }

        /// <summary>
        /// Each derived provider decides which field values go into the global cache.
        /// </summary>
        internal abstract void SaveValuesToGlobalCache();

        #region InlineFormProviderBase Overrides

        /// <summary>
        ///     This method is called each time the current field index of the InlineForm changes.
        /// </summary>
        protected virtual void OnCurrentFieldIndexChanged(object o, CurrentFieldIndexChangedEventArgs currentFieldIndexChangedEventArgs)
        {
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            // Created after the base first-use handling so that Configuration is available to it;
            // HmiConfigurationAccess depends on this step.
            this.configurationAccess = new HmiConfigAccess(Configuration);
        }

        #endregion

        #region explicit implemented interface

        #region IIlfProvider Members

        /// <summary>
        /// These explicit members forward directly to the base properties, so code holding an
        /// IIlfProvider reads and writes the same state as the derived provider; getter-only
        /// members expose base values read-only through the interface.
        /// </summary>
        CommandProvider IIlfProvider.Commands
        {
            get { return base.Commands; }
            set { base.Commands = value; }
        }

        ConfigurationAccess IIlfProvider.Configuration
        {
            get { return base.Configuration; }
            set { base.Configuration = value; }
        }

        IDataAccessProvider IIlfProvider.DataProvider
        {
            get { return base.DataProvider; }
            set { base.DataProvider = value; }
        }

        GlobalCache IIlfProvider.GlobalCache
        {
            get { return base.GlobalCache; }
        }

        InjectionManager IIlfProvider.Injection
        {
            get { return base.Injection; }
            set { base.Injection = value; }
        }

        InlineFormGenerator IIlfProvider.InlineFormGenerator
        {
            get { return base.InlineFormGenerator; }
            set { base.InlineFormGenerator = value; }
        }

        Jogging IIlfProvider.Jogging
        {
            get { return base.Jogging; }
            set { base.Jogging = value; }
        }

        Math IIlfProvider.Math
        {
            get { return base.Math; }
            set { base.Math = value; }
        }

        Messages IIlfProvider.Messages
        {
            get { return base.Messages; }
            set { base.Messages = value; }
        }

        string IIlfProvider.MigrationMode
        {
            get { return base.MigrationMode; }
        }

        Module IIlfProvider.Module
        {
            get { return base.Module; }
            set { base.Module = value; }
        }

        ModuleParameters IIlfProvider.ModuleParameters
        {
            get { return base.ModuleParameters; }
            set { base.ModuleParameters = value; }
        }

        InlineFormOpenReasons IIlfProvider.OpenReason
        {
            get { return base.OpenReason; }
        }

        string IIlfProvider.OptionPackageName
        {
            get { return base.OptionPackageName; }
        }

        string IIlfProvider.ProviderCommand
        {
            get { return base.ProviderCommand; }
        }

        string IIlfProvider.ProviderName
        {
            get { return base.ProviderName; }
        }

        string IIlfProvider.ProviderVariant
        {
            get { return base.ProviderVariant; }
        }

        ResourceProvider IIlfProvider.Resources
        {
            get { return base.Resources; }
            set { base.Resources = value; }
        }

        IServiceProvider IIlfProvider.ServiceProvider
        {
            get { return base.ServiceProvider; }
        }

        SoftKeyBarProvider IIlfProvider.SoftKeyBars
        {
            get { return base.SoftKeyBars; }
            set { base.SoftKeyBars = value; }
        }

        UserAccessProvider IIlfProvider.UserAccess
        {
            get { return base.UserAccess; }
            set { base.UserAccess = value; }
        }

        VariableProvider IIlfProvider.Variables
        {
            get { return base.Variables; }
            set { base.Variables = value; }
        }

        #endregion

        #endregion
    }
}

namespace BelneVel.DraraNor.InlineForms.Logic
{
    /// <summary>
    /// Plain data holder pairing a set key with a field key and the field values it lists; it
    /// contains no logic of its own.
    /// </summary>
    public class InlineformFieldVisibility
    {
        /// <summary>
        ///     Properties.
        /// </summary>
        public string SetKey { get; set; }

        public string KeyOfField { get; set; }

        public string[] ValuesOfField { get; set; }

        public InlineformFieldVisibility(string setKey, string keyOfField, string[] valuesOfField)
        {
            this.SetKey = setKey;
            this.KeyOfField = keyOfField;
            this.ValuesOfField = valuesOfField;
        }
    }

    /// <summary>
    /// List of logic fields whose queries group fields by LogicGroup or by repeat set; repeat sets
    /// are identified by RepeatSetId per instance and by RepeatSetKey across all instances of a
    /// set.
    /// </summary>
    public class LogicFieldList : List<IInlineFormLogicField>
    {
        #region methods

        /// <summary>
        ///     Get all fields of the groups.
        /// </summary>
        /// <returns>Lsit of the fields in this group.</returns>
        internal List<IInlineFormLogicField> GetGroupLogicFields(LogicGroup group)
        {
            var result = new List<IInlineFormLogicField>();

            foreach (var field in this)
            {
                // A field without a group never matches, so passing a null group returns an empty
                // list.
                if (field.Group != null && field.Group == group)
                {
                    result.Add(field);
                }
            }

            return result;
        }

        internal List<IInlineFormLogicField> GetGroupLogicFields(IInlineFormLogicField source)
        {
            var result = new List<IInlineFormLogicField>();

            foreach (var field in this)
            {
                // If the source field has no group, the result is empty, because a field's group
                // must be non-null to match.
                if (field.Group != null && field.Group == source.Group)
                {
                    result.Add(field);
                }
            }

            return result;
        }

        internal List<IInlineFormLogicField> GetSetLogicFields(string setKey)
        {
            var result = new List<IInlineFormLogicField>();

            foreach (var field in this)
            {
                // Compared case-insensitively using the invariant culture on both sides; a field
                // or argument with a null key throws here.
                if (field.RepeatSetKey.ToLower(CultureInfo.InvariantCulture) == setKey.ToLowerInvariant())
                {
                    result.Add(field);
                }
            }

            return result;
        }

        internal int GetSetCount(string setkey)
        {
            // Counts distinct set instances: only the first field seen for each RepeatSetId is
            // checked, and that field's key decides. Example: ids A, A, B, all with key "x", give
            // 2.
            var setIdDictionary = new Dictionary<Guid, string>();

            var result = 0;

            foreach (var field in this)
            {
                if (!setIdDictionary.ContainsKey(field.RepeatSetId))
                {
                    setIdDictionary.Add(field.RepeatSetId, field.RepeatSetKey);

                    // Unlike GetSetLogicFields, this comparison is case-sensitive.
                    if (field.RepeatSetKey == setkey)
                    {
                        result++;
                    }
                }
            }

            return result;
        }

        internal int GetLastInSetIndex(IInlineFormLogicField source)
        {
            // Starts at 0, so the result is 0 both when the only match is at index 0 and when
            // nothing matches. Example: fields of the same set instance at indices 2, 3 and 5 give
            // 5.
            var result = 0;

            foreach (var field in this)
            {
                if (field.RepeatSetId == source.RepeatSetId)
                {
                    // IndexOf scans the list again for each match, so the cost grows with the
                    // square of the list length.
                    if (result < IndexOf(field))
                    {
                        result = IndexOf(field);
                    }
                }
            }

            return result;
        }

        internal int GetLastSetFieldInIlfIndex(IInlineFormLogicField source)
        {
            // Same scan as GetLastInSetIndex, but matches by RepeatSetKey (case-sensitive), so it
            // finds the last field of any instance of that set in the whole form.
            var result = 0;

            foreach (var field in this)
            {
                if (field.RepeatSetKey == source.RepeatSetKey)
                {
                    if (result < IndexOf(field))
                    {
                        result = IndexOf(field);
                    }
                }
            }

            return result;
        }

        internal int GetNextOrLastFieldInSet(IInlineFormLogicField source, int position)
        {
            // An out-of-range position falls back to the last field of the source's set. Example:
            // with Count 10, position 10 returns that last index.
            if((position >= Count) || (position < 0))
            {
                return GetLastSetFieldInIlfIndex(source);
            }

            // The position is kept only when the field there belongs to a set with the same key;
            // otherwise the last field of that set is used.
            if (this[position].RepeatSetKey == source.RepeatSetKey)
            {
                return position;
            }

            return GetLastSetFieldInIlfIndex(source);
        }

        #endregion

    }
}
