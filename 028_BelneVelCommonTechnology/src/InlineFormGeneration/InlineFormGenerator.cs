/*
 * Declares the abstract contract for an inline-form generator: a child-holding object that builds
 * a form from groups, fields, parameter-list buttons and line breaks, turns it into a WPF Control,
 * and reports changed values and validation errors. All members except the two constructors are
 * abstract, so every behaviour comes from a derived class. NotifyChange is internal abstract, so
 * only types inside this assembly can derive from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public abstract class InlineFormGenerator : ChildHoldingBase
    {
        /// <summary>
        /// The parameterless constructor uses ChildHoldingBase's default constructor; the other
        /// passes the ResourceProvider on to the base.
        /// </summary>
        protected InlineFormGenerator()
        {
        }

        protected InlineFormGenerator(ResourceProvider resources) : base(resources)
        {
        }

        public abstract IParameterList ParameterListService { get; }
        public abstract InlineFormGroup AddGroup();
        public abstract InlineFormGroup AddGroup(string key);
        /// <summary>
        /// The key identifies the button. The GenericStructure array is a params argument, so
        /// callers may pass zero or more structures.
        /// </summary>
        public abstract InlineFormParameterListButton AddParameterListButton(string key, params GenericStructure[] structures);
        /// <summary>
        /// The onChanged callback receives a ChildBase and two strings. onParameterListClosing
        /// takes no arguments.
        /// </summary>
        public abstract InlineFormParameterListButton AddParameterListButton(string key, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures);
        public abstract bool CheckInlineformForErrorsAndWriteMessage(Messages messages);
        public abstract void Clear();
        /// <summary>
        /// The bool result and the closeOnlyIfValuesAreValid flag let a caller keep an invalid list
        /// open instead of closing it.
        /// </summary>
        public abstract bool CloseVisibleParameterList(bool closeOnlyIfValuesAreValid);
        public abstract Control GenerateControl(string inlineFormTitle);
        public abstract Control GenerateControl(string inlineFormTitle, string defaultFieldIndex);
        public abstract InlineFormParameters GetChangedValues();
        public abstract List<string> GetErrorsOfInlineform();
        /// <summary>
        /// The class constraint lets an implementation return null when it has no service of type
        /// T.
        /// </summary>
        public abstract T GetService<T>() where T : class;
        public abstract InlineFormParameterList GetVisibleParameterList();
        /// <summary>
        /// The Insert overloads take an explicit position, where the Add overloads take none.
        /// </summary>
        public abstract InlineFormGroup InsertGroup(int index);
        public abstract InlineFormGroup InsertGroup(string key, int index);
        public abstract InlineFormParameterListButton InsertParameterListButton(string key, int index, params GenericStructure[] structures);
        /// <summary>
        /// These index-only overloads take no key. Their Obsolete text points to the keyed
        /// overloads.
        /// </summary>
        [Obsolete("Will be removed. Please use InsertParameterListButton(string name, int index, params GenericStructure[] structures).")]
        public abstract InlineFormParameterListButton InsertParameterListButton(int index, params GenericStructure[] structures);
        [Obsolete("Will be removed. Please use InsertParameterListButton(string name,int index,Action<ChildBase, string, string> onChanged,Action onParameterListClosing,params enericStructure[] structures).")]
        public abstract InlineFormParameterListButton InsertParameterListButton(int index, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures);
        public abstract InlineFormParameterListButton InsertParameterListButton(string key, int index, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures);
        public abstract void RefreshInlineForm();
        public abstract void RefreshVisibleParameterList();
        public abstract void RemoveIlfField(ChildBase field);
        /// <summary>
        /// Suspend and Resume form a pair, and refresh calls made between them depend on the
        /// implementation.
        /// </summary>
        public abstract void ResumeRefreshInlineForm();
        public abstract void SuspendRefreshInlineForm();
        public abstract void UpdatePendingInputs();
        public abstract void SetCurrentFieldIndex(int index);
        public abstract int GetCurrentFieldIndex();
        /// <summary>
        /// Returns the focused group or focused field index.
        /// </summary>
        public abstract int GetFocusedFieldOrGroupIndex();

        /// <summary>
        /// This is a settable Action, not an event, so assigning it replaces any handler set
        /// earlier.
        /// </summary>
        public abstract Action<object, CurrentFieldIndexChangedEventArgs> OnCurrentFieldIndexChangedAction { get; set; }
        internal abstract void NotifyChange(ChildBase changedItem);
        public abstract void SetFocus(string key);
        public abstract void AddLineBreak(string key);
        public abstract void RemoveLineBreak(string key);
    }
}
