namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// The variants of an external kinematic, named as the machine head folders are named (upper case).
    /// The product's list of variants cannot be had here, so no name is known and every folder name is
    /// refused by <see cref="System.Enum.Parse(System.Type, string)"/>.
    /// </summary>
    internal enum ExternalKinematicVariant
    {
    }
}
