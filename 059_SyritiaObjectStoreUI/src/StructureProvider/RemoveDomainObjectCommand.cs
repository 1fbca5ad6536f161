/*
 * Command that removes one domain object through the command framework. The caller assigns Object,
 * and DoExecute calls its Remove.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.Properties;



namespace Syritia.ObjectStoreUI.StructureProvider
{
    public class RemoveDomainObjectCommand : CommandBase
    {
        private IDomainObject obj;

        public RemoveDomainObjectCommand(IObjectStore objectStore)
            : base(objectStore)
        { }


        public override string CommandName
        {
            get
            {
                return Resources.RemoveDomainObjectCommand;
            }
        }

        public IDomainObject Object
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
            // The setter accepts null, so executing without an object fails here with
            // InvalidOperationException rather than later.
            if (null == this.obj) { throw new InvalidOperationException("Object is null."); }

            this.obj.Remove();
        }
    }
}
