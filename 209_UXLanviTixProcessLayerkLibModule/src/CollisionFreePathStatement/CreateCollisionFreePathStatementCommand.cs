/*
 * Defines the command that creates a collision free path statement, listed under Path at position
 * 450. Each new instance resets the shared kLib scene resolved through IoC. As a result, every
 * enumeration of the command provider with the feature on triggers a reset.
 */
using LanviTix.Programming.Statements.Commands;
using LanviTix.ProgrammingCore;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using Caliburn.Micro;


namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    [CommandLocation("Path", 450)]
    public class CreateCollisionFreePathStatementCommand : CreateStatementCommand<CollisionFreePathStatement>
    {
        public CreateCollisionFreePathStatementCommand() : base("CreateCollisionFreePathStatementCommand",
            "Collision Free Path",
            UX.LanviTix.ProcessLayer.kLibModules.Properties.Resources.ViaPathStatementDescription,
            "Statement/sPathTeachStatement.svg")
        {
            IoC.Get<IKLibScene>().Reset();
        }
    }
}
