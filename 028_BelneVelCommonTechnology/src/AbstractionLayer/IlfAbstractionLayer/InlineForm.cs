using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.DataContracts;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    /// <summary>
    /// Facade over the generator. Each call wraps the generated child in a new wrapper with a fresh
    /// Guid, so wrappers for the same child do not compare equal.
    /// </summary>
    public class InlineForm : IInlineForm
    {
        private readonly InlineFormGenerator inlineFormGenerator;

        public InlineForm(InlineFormGenerator inlineFormGenerator)
        {
            this.inlineFormGenerator = inlineFormGenerator;
            this.Guid = System.Guid.NewGuid();
        }

        private Guid Guid { get; set; }

        /// <summary>
        ///     Adds the label.
        /// </summary>
        /// <param name="name">
        ///     The name.
        /// </param>
        /// <param name="label">
        ///     The label.
        /// </param>
        /// <returns>
        ///     Label added.
        /// </returns>
        public IInlineFormLabel AddLabel(string name, string label)
        {
            return new IlfLabel(this.inlineFormGenerator.AddLabel(name, label)) { Guid = System.Guid.NewGuid() };
        }

        public IInlineFormParameterListButton AddParameterListButton(string name)
        {
            // Creates a button with callbacks that do nothing and no structures.
            return this.AddParameterListButton(name, (c, o, n) => { }, () => { });
        }

        public IInlineFormTextField AddTextField(string name, string content)
        {
            return new TextField(this.inlineFormGenerator.AddTextField(name, content, (c, s1, s2) => { }))
            {
                Guid = System.Guid.NewGuid()
            };
        }

        public IValueHolder<int> AddIntField(string name, int content, int min, int max)
        {
            return new InlineFormIntFieldWrapper(this.inlineFormGenerator.AddIntField(name, min, max, content, (c, s1, s2) => { }))
            {
                Guid = System.Guid.NewGuid()
            };
        }

        /// <summary>
        ///     Closes the visible parameter list.
        /// </summary>
        /// <param name="closeOnlyIfValuesAreValid">
        ///     if set to <c>true</c> only close parameter list if values are valid.
        /// </param>
        public void CloseVisibleParameterList(bool closeOnlyIfValuesAreValid)
        {
            this.inlineFormGenerator.CloseVisibleParameterList(closeOnlyIfValuesAreValid);
        }

        /// <summary>
        ///     Determines whether any parameter list is visible
        /// </summary>
        public bool IsAnyParameterListVisible()
        {
            return this.inlineFormGenerator.GetVisibleParameterList() != null;
        }

        /// <summary>
        ///     Determines whether the specified name contains child with name.
        /// </summary>
        /// <param name="name">
        ///     The name.
        /// </param>
        /// <returns>
        ///     True if child with name exists.
        /// </returns>
        public bool ContainsChildWithName(string name)
        {
            return this.inlineFormGenerator.ContainsChildWithKey(name);
        }

        /// <summary>
        ///     Gets the index of child with name.
        /// </summary>
        /// <param name="name">
        ///     The name.
        /// </param>
        /// <returns>
        ///     Index of the specified child with name.
        /// </returns>
        public int GetIndexOfChildByName(string name)
        {
            // Returns -1 both when the child is missing and when it is hidden.
            if (this.inlineFormGenerator.IsChildWithNameExistingAndVisible(name))
            {
                var child = this.inlineFormGenerator.GetChildByName(name);
                return this.inlineFormGenerator.GetIndexOfChild(child);
            }

            return -1;
        }

        /// <summary>
        ///     Determines whether a child exists at the specified index.
        /// </summary>
        /// <param name="index">
        ///     Index of the child.
        /// </param>
        /// <returns>
        ///     True if a child exists at the specified index.
        /// </returns>
        public bool IsChildAtIndexExisting(int index)
        {
            return this.inlineFormGenerator.GetChildByIndex(index) != null;
        }

        /// <summary>
        ///     Gets the parameter list button by its name.
        /// </summary>
        /// <param name="name">
        ///     Name of the parameter list button.
        /// </param>
        /// <returns>
        ///     The parameter list button with the specified name.
        /// </returns>
        public IInlineFormParameterListButton GetParamListButtonByName(string name)
        {
            // Returns null when the name is missing or the child is not a parameter list button.
            if (this.inlineFormGenerator.ContainsChildWithKey(name))
            {
                var parameterListButton =
                    this.inlineFormGenerator.GetChildByName(name) as InlineFormParameterListButton;
                if (parameterListButton != null)
                {
                    return new ParameterListButton(parameterListButton, this){Guid = System.Guid.NewGuid() };
                }
            }

            return null;
        }

        /// <summary>
        ///     Removes the specified child.
        /// </summary>
        /// <param name="name">
        ///     Name of the child to delete.
        /// </param>
        public void RemoveField(string name)
        {
            this.inlineFormGenerator.RemoveIlfField(name);
        }

        /// <summary>
        ///     Gets a child as label by name.
        /// </summary>
        /// <param name="name">
        ///     The name of the child.
        /// </param>
        /// <returns>
        ///     The child as label.
        /// </returns>
        public IInlineFormLabel GetLabelByName(string name)
        {
            // Returns null when the name is missing or the child is not a label.
            if (this.inlineFormGenerator.ContainsChildWithKey(name))
            {
                var label = this.inlineFormGenerator.GetChildByName(name) as InlineFormLabel;
                if (label != null)
                {
                    return new IlfLabel(label){Guid = System.Guid.NewGuid() };
                }
            }

            return null;
        }

        /// <summary>
        ///     Gets the visible parameter list.
        /// </summary>
        /// <returns>
        ///     The visible parameter list.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        ///     No parameter list visible. Check with IsAnyParameterListVisible first!
        /// </exception>
        public IInlineFormParameterList GetVisibleParameterList()
        {
            var parameterList = this.inlineFormGenerator.GetVisibleParameterList();
            if (parameterList == null)
            {
                // Callers must check IsAnyParameterListVisible first. A new wrapper is returned
                // each time, with an empty Groups list.
                throw new InvalidOperationException(
                    "No parameter list visible. Check with IsAnyParameterListVisible first!");
            }

            return new InlineFormParameterListWrapper(parameterList, this);
        }

        /// <summary>
        ///     Inserts the label at the specified index.
        /// </summary>
        /// <param name="index">
        ///     Index for inserting.
        /// </param>
        /// <param name="content">
        ///     Content of the new label.
        /// </param>
        /// <returns>
        ///     The newly added labe,.
        /// </returns>
        public IInlineFormLabel InsertLabel(int index, string content)
        {
            return new IlfLabel(this.inlineFormGenerator.InsertLabel(index, content)){Guid = System.Guid.NewGuid() };
        }

        /// <summary>
        ///     Inserts the text field at the specified index.
        /// </summary>
        /// <param name="index">
        ///     Index for inserting.
        /// </param>
        /// <param name="name">
        ///     Name of the field.
        /// </param>
        /// <param name="content">
        ///     Content of the field.
        /// </param>
        /// <returns>
        ///     The text field added.
        /// </returns>
        public IInlineFormTextField InsertTextField(int index, string name, string content)
        {
            // The generator's insert methods take the name before the index, the reverse of this
            // method's parameters.
            return new TextField(this.inlineFormGenerator.InsertTextField(name, index, content, (c, s1, s2) => { }))
            {
                Guid = System.Guid.NewGuid()
            };
        }

        public IValueHolder<int> InsertIntField(int index, string name, int content, int min, int max)
        {
            // The generator takes min and max before content, while this method takes content
            // before min and max.
            return new InlineFormIntFieldWrapper(this.inlineFormGenerator.InsertIntField(name, index, min, max, content, (c, s1, s2) => { }))
            {
                Guid = System.Guid.NewGuid()
            };
        }

        /// <summary>
        ///     Refreshs the visible parameter list.
        /// </summary>
        public void RefreshVisibleParameterList()
        {
            this.inlineFormGenerator.RefreshVisibleParameterList();
        }

        public void RefreshInlineForm()
        {
            this.inlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        ///     Adds a parameter list button.
        /// </summary>
        /// <param name="name">
        ///     The name of the button.
        /// </param>
        /// <param name="onChanged">
        ///     The on changed.
        /// </param>
        /// <param name="onParameterListClosing">
        ///     The on parameter list closing.
        /// </param>
        /// <param name="structures">
        ///     The structures.
        /// </param>
        /// <returns>
        ///     The parameter list button.
        /// </returns>
        private IInlineFormParameterListButton AddParameterListButton(string name,
            Action<ChildBase, string, string> onChanged, Action onParameterListClosing,
            params GenericStructure[] structures)
        {
            return new ParameterListButton(this.inlineFormGenerator.AddParameterListButton(
                name,
                onChanged,
                onParameterListClosing,
                structures), this){ Guid = System.Guid.NewGuid() };
        }
    }
}
