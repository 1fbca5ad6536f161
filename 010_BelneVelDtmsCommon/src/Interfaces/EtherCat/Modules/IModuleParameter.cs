namespace BelneVel.Dtms.Common.Interfaces.EtherCat.Modules
{
    /// <summary>
    /// A parameter of a module of a modular slave, addressed by its object index and sub-index.
    /// </summary>
    public interface IModuleParameter
    {
        string Description { get; set; }

        uint Index { get; set; }

        string Name { get; set; }

        uint SubIndex { get; set; }

        object Value { get; set; }
    }
}
