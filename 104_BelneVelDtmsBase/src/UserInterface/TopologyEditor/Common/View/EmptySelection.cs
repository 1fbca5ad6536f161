namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.View
{
    /// <summary>
    /// The selected object of the shell while a topology editor has nothing selected: the
    /// property views show nothing for it.
    /// </summary>
    public class EmptySelection
    {
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
