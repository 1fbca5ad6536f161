// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's handler of process statements of an executor.</summary>
    public partial interface IProcessHandler
    {
        /// <summary>Makes the handler take up the statement again after its positions changed (its process path, times ...).</summary>
        void UpdateStatement(IStatement statement);
    }
}
