/*
 * Command that removes one association role through the command framework. The caller sets
 * Association before execution, and DoExecute calls its Remove.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.Properties;



namespace Syritia.ObjectStoreUI.StructureProvider
{
    public class RemoveAssociationCommand : CommandBase
    {
        private IAssociationRoleObject obj;


        public RemoveAssociationCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName
        {
            get
            {
                return Resources.RemoveAssociationCommand;
            }
        }

        public IAssociationRoleObject Association
        {
            get
            {
                return this.obj;
            }
            set
            {
                this.obj = value;
            }
        }

        protected override void DoExecute()
        {
            // The setter accepts null, so a command executed without an association fails here
            // with InvalidOperationException.
            if (null == this.obj) { throw new InvalidOperationException("Object is null."); }

            this.obj.Remove();
        }
    }
}
