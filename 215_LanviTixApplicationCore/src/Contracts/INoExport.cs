namespace LanviTix.ApplicationCore.Contracts
{
    /// <summary>
    /// Contract that no part imports; parts exported under it stay invisible.
    /// </summary>
    public interface INoExport
    {
    }
}
