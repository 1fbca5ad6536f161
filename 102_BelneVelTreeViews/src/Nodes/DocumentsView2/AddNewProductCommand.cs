/*
 * Creates a new product and selects it, while a solution is open. DoExecute builds the product
 * through the object store, gives it the default name, adds it to the cell's products and puts the
 * result in the UI selection.
 */
using Syritia.Components;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.StructureProviders;

using System;
using System.ComponentModel;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    internal class AddNewProductCommand : EditBaseCommand
    {
        #region Constructors and Destructors

        public AddNewProductCommand(ISite site, String originalCommandName)
          : base(site, originalCommandName)
        {
        }

        #endregion

        #region Methods

        public override CommandStates GetCommandState(Object context, params Object[] parameters)
        {
            return ObjectStore.Solution.IsOpen ? CommandStates.Enabled : CommandStates.Nothing;
        }

        protected override void DoExecute(Object context, params Object[] parameters)
        {
            IProduct product = ObjectStore.CreateDomainObject<IProduct>(null);
            product.DisplayName = Resources.NewProductName;

            // The local reference is replaced by what Add returns, so the selection uses the
            // instance the collection hands back.
            product = this.AtomsServices.TheCell.Products.Add(product);

            UIFramework2.SelectedObject = new Syritia.UIFramework.SelectionObject(product);
        }

        #endregion
    }
}
