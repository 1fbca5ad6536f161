/*
 * Offers the command that inserts a collision free path statement, but only while the application
 * setting EnableCollisionFreePath is true; false is passed as the fallback value. MEF exports one
 * shared provider. Because GetCommands is an iterator, the setting is read again on each
 * enumeration, not once at construction.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    [System.ComponentModel.Composition.Export(typeof(IStatementCommandProvider))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class CollisionFreePathStatementCommandProvider : IStatementCommandProvider
    {
        #region Public Methods and Operators

        public IEnumerable<IStatementCommand> GetCommands()
        {
            var appConfigSettings = IoC.Get<IAppConfigSettings>();
            var isEnabled = appConfigSettings.GetValue("EnableCollisionFreePath", false);
            if (isEnabled)
            {
                yield return new CreateCollisionFreePathStatementCommand();
            }
        }
        #endregion
    }
}
