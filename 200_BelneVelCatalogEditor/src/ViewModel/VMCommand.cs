using System;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.ObjectStoreLogic;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of a command subroutine of a device interface: its name and its parameters. The
    /// parameter list mirrors the command's parameter descriptions in order (row i is parameter i), so
    /// adding and deleting go through this view model.
    /// </summary>
    public class VMCommand : VMBase
    {
        public VMCommand(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            this.Parameters = new BindingList<VMDomainProperty>(
                this.Command.Parameters.Select(p => new VMDomainProperty(p.Parameter, objectStore, atomsServices)).ToList());
        }

        private ICommandSubroutineDescription Command
        {
            get { return (ICommandSubroutineDescription)this.domainObject; }
        }

        public string DisplayName
        {
            get { return this.Command.DisplayName; }
            set { this.SetPropertyOfObject("DisplayName", value); }
        }

        /// <summary>
        /// The value properties of the command's parameters, in the command's order
        /// </summary>
        public BindingList<VMDomainProperty> Parameters { get; private set; }

        /// <summary>
        /// Adds a string parameter with the next free parameter name at the end.
        /// </summary>
        public void AddNewParameter()
        {
            var count = this.Command.Parameters.Count;
            new ObjectCreator(this.objectStore, this.objectStore as IServiceProvider).CreateLittleParameterDescription(this.Command);

            // The creator rolls back on failure; only an added description gets a row.
            if (this.Command.Parameters.Count > count)
            {
                var added = this.Command.Parameters[this.Command.Parameters.Count - 1];
                this.Parameters.Add(new VMDomainProperty(added.Parameter, this.objectStore, this.atomsServices));
            }
        }

        /// <summary>
        /// Deletes the parameter at an index.
        /// </summary>
        public void DeleteParameter(int index)
        {
            if (index < 0 || index >= this.Command.Parameters.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            using (var trans = new AtomsServices.OsTrans(this.objectStore, "Delete parameter description of command"))
            {
                this.Command.Parameters.Remove(this.Command.Parameters[index]);
                trans.EndUpdate();
            }

            this.Parameters.RemoveAt(index);
        }
    }
}
