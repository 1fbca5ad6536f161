/*
 * Wraps a child-holding inline-form element so callers can add bool, int, real and list fields to
 * it, get a child and remove one by name. Each Add method creates the inner field with a
 * do-nothing change callback and wraps it in the matching wrapper type. It then sets the wrapper's
 * Label from the given name and gives it a new Guid. Because the callbacks are empty, value
 * changes are seen only by reading the returned wrappers.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.DataContracts;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class ElementContainer : Element, IElementContainer
    {
        private readonly ChildHoldingBase internalContainer;

        public ElementContainer(ChildHoldingBase internalContainer)
            : base(internalContainer)
        {
            this.internalContainer = internalContainer;
        }

        private ChildHoldingBase InternalContainer
        {
            get
            {
                return this.internalContainer;
            }
        }

        public IValueHolder<bool> AddBoolField(string name, bool b)
        {
            // The empty three-argument lambda fills the change-handler parameter, so an edit in
            // the form triggers nothing here.
            var field = new ValueHolder<bool>(this.InternalContainer.AddBoolField(name, b, (c, s1, s2) => { }))
            {
                Label = name,
                Guid = Guid.NewGuid()
            };
            return field;
        }

        public IIntField AddIntField(IntFieldDescription description)
        {
            // Min, Max and Value go to the inner field at creation. Unit and Step are set
            // afterwards through the wrapper, which writes them to that same inner field.
            var intField = new InlineFormIntFieldWrapper(this.InternalContainer.AddIntField(description.Name,
                description.Min,
                description.Max,
                description.Value, (c, s1, s2) => { }))
            {
                Label = description.Name,
                Unit = description.Unit,
                Step = description.Step,
                Guid = Guid.NewGuid()
            };
            return intField;
        }

        public IRealField AddRealField(RealFieldDescription description)
        {
            var realField = new InlineFormRealFieldWrapper(this.InternalContainer.AddRealField(description.Name,
                description.Min,
                description.Max,
                description.Value, (c, s1, s2) => { }))
            {
                Label = description.Name,
                Unit = description.Unit,
                Step = description.Step,
                Guid = Guid.NewGuid()
            };
            return realField;
        }

        public IInlineFormListField AddListField(string name, Dictionary<string, string> content)
        {
            // Turns on TranslateContent, so the list's values are flagged for translation as well
            // as its label.
            var field = new InlineFormListFieldWrapper(this.InternalContainer.AddListField(name, content, (c, s1, s2) => { }))
            {
                Label = name,
                TranslateContent = true,
                Guid = Guid.NewGuid()
            };
            return field;
        }

        public T GetChild<T>(string childName) where T : class, IInlineFormElement
        {
            var internalContainerChild = this.InternalContainer.GetChildByName(childName);

            // Only the list-field interface is handled; asking for any other T throws
            // NotImplementedException.
            if (typeof(T) == typeof(IInlineFormListField))
            {
                return new InlineFormListFieldWrapper(internalContainerChild as InlineFormListField) as T;
            }

            throw new NotImplementedException("Only implemented for IInlineFomrListField");
        }

        public void RemoveChild(string name)
        {
            // The check comes first so that removing an absent name does nothing and never calls
            // RemoveIlfField.
            if (this.InternalContainer.ContainsChildWithKey(name))
            {
                this.InternalContainer.RemoveIlfField(this.InternalContainer.GetChildByName(name));
            }
        }
    }
}
