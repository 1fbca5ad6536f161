namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// A named group of the template box; one group per group type.
    /// </summary>
    public class VMTemplateGroup
    {
        public VMTemplateGroup(VMTemplateGroupTypes type, string displayName)
        {
            Type = type;
            DisplayName = displayName;
        }

        public VMTemplateGroupTypes Type { get; private set; }

        public string DisplayName { get; private set; }
    }
}
