/*
 * Base for inline-form element wrappers. It keeps the underlying ChildBase and forwards reads and
 * writes of IsEnabled, IsVisible, Label and Translate straight to it, while Guid and Id live only
 * on the wrapper. Subclasses pass their concrete child to this constructor and keep their own
 * typed reference to it for extra members.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public abstract class Element : IInlineFormElement
    {
        private readonly ChildBase internalElement;

        protected Element(ChildBase internalElement)
        {
            this.internalElement = internalElement;
        }

        /// <summary>
        /// Stored only on the wrapper; creators assign Guid.NewGuid(), so two wrappers around the
        /// same child get different values.
        /// </summary>
        public Guid Guid { get; set; }

        public string Id { get; set; }

        public bool IsEnabled
        {
            get
            {
                return this.InternalElement.IsEnabled;
            }

            set
            {
                this.InternalElement.IsEnabled = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.InternalElement.IsVisible;
            }

            set
            {
                this.InternalElement.IsVisible = value;
            }
        }

        public string Label
        {
            get
            {
                return this.InternalElement.Label;
            }

            set
            {
                this.InternalElement.Label = value;
            }
        }

        public string Name
        {
            // Read-only and taken from the child's Key, the same key that name lookups in
            // containers use.
            get
            {
                return this.InternalElement.Key;
            }
        }

        public bool Translate
        {
            get
            {
                return this.InternalElement.Translate;
            }

            set
            {
                this.InternalElement.Translate = value;
            }
        }

        public ChildBase InternalElement
        {
            get
            {
                return this.internalElement;
            }
        }
    }
}
