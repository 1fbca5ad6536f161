namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A robot base: its index and name.
    /// </summary>
    public interface IBase
    {
        /// <summary>Gets or sets the index of the base.</summary>
        int Index { get; set; }

        /// <summary>Gets or sets the name of the base.</summary>
        string Name { get; set; }
    }
}
