namespace BelneVel.CoreUtil.Attributes
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Property grid category read from a resources class by its key; the order number sorts the
    /// categories.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        private readonly Type resourceObjectType;

        public LocalizedCategoryAttribute(string category, Type resourceObjectType)
            : this(category, resourceObjectType, 0)
        {
        }

        public LocalizedCategoryAttribute(string category, Type resourceObjectType, int order)
            : base(category)
        {
            this.resourceObjectType = resourceObjectType;
            this.Order = order;
        }

        public int Order { get; }

        protected override string GetLocalizedString(string value)
        {
            return LocalizedText.Get(value, this.resourceObjectType);
        }
    }
}
