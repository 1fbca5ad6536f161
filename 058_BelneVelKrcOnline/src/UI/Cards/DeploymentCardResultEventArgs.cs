namespace BelneVel.KrcOnline.UI.Cards
{
   using System;

   /// <summary>
   /// Deployment Card Result event arguments.
   /// </summary>
   public class DeploymentCardResultEventArgs : EventArgs
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="DeploymentCardResultEventArgs"/> class.
      /// </summary>
      /// <param name="cmd">Deployemnt workflow, depending on the command.</param>
      public DeploymentCardResultEventArgs(DeploymentWorkflowCommand cmd)
      {
         // The command decides whether the wizard moves to another card or does nothing.
         this.Command = cmd;
      }

      /// <summary>
      /// Gets the DeploymentWorkflow result. Depending on the command,
      /// the wizard will change to another dialog or do nothing.
      /// </summary>
      public DeploymentWorkflowCommand Command { get; private set; }
   }
}
