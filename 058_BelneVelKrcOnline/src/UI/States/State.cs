namespace BelneVel.KrcOnline.UI.States
{
    using BelneVel.KrcOnline.UI.Cards;

    /// <summary>
    /// The state of the deployment work flow: the background work of the card shown.
    /// </summary>
    public abstract class State
    {
        /// <summary>Gets or sets the state of the card shown.</summary>
        public static State Current { get; set; } = new IdleState();

        /// <summary>Gives the state of a card.</summary>
        public static State For(Card card)
        {
            switch (card)
            {
                case Card.GenerateCode:
                    return new GenerateCodeState();
                case Card.ActivateTargetProject:
                    return new ActivateProjectState();
                default:
                    return new IdleState();
            }
        }

        /// <summary>Does the background work of the card (on the card's worker thread).</summary>
        public abstract void DoWork(DeploymentWorkFlow workflow, CardBase card);
    }
}
