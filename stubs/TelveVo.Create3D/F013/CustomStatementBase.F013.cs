// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        private IStatement statement;
        private int changeBatchDepth;

        /// <summary>The host statement this custom statement is attached to; here the custom statement itself until one is set.</summary>
        public IStatement Statement => this.statement ?? this;

        /// <summary>Whether changes are being batched (between <see cref="BeginChangeBatch"/> and <see cref="EndChangeBatch"/>).</summary>
        public bool IsInChangeBatch => this.changeBatchDepth > 0;

        /// <summary>Called by the host when it attaches the custom statement to its statement.</summary>
        public virtual void SetStatement(IStatement statement)
        {
            this.statement = statement;
        }

        public void BeginChangeBatch()
        {
            this.changeBatchDepth++;
        }

        public void EndChangeBatch()
        {
            if (this.changeBatchDepth > 0)
            {
                this.changeBatchDepth--;
            }
        }
    }
}
