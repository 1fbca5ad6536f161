namespace BelneVel.KrcOnline.UI.States
{
    using BelneVel.KrcOnline.UI.Cards;

    /// <summary>
    /// The state of the cards without background work (cell, controllers, information).
    /// </summary>
    public class IdleState : State
    {
        public override void DoWork(DeploymentWorkFlow workflow, CardBase card)
        {
            card.ReportProgress(100, new CardState());
        }
    }
}
