// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        private IStatement statement;

        /// <summary>The host statement this custom statement is attached to; here the custom statement itself until one is set.</summary>
        public IStatement Statement => this.statement ?? this;

        /// <summary>Called by the host when it attaches the custom statement to its statement.</summary>
        public virtual void SetStatement(IStatement statement)
        {
            this.statement = statement;
        }

        /// <summary>Opens a batch of changes; the stand-in host has no change notifications to hold back.</summary>
        public void BeginChangeBatch()
        {
        }

        /// <summary>Closes a batch of changes.</summary>
        public void EndChangeBatch()
        {
        }
    }
}
