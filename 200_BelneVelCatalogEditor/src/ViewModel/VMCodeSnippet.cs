/*
 * Presents a code snippet description and exposes its Body text as Code. Reads go straight to the
 * domain object, and writes go by name through VMBase.SetPropertyOfObject inside a transaction.
 */
using System.Windows;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class VMCodeSnippet : VMBase
    {
        /// <summary>
        /// The parameter type guarantees that the cast in DomainSnippet succeeds.
        /// </summary>
        public VMCodeSnippet(ICodeSnippetDescription domainObject, Syritia.ObjectStore.IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        { 
        }

        #region Properties

        private ICodeSnippetDescription DomainSnippet
        {
            get { return (ICodeSnippetDescription) this.domainObject; }
        }

        public string Code
        {
            get { return this.DomainSnippet.Body; }
            set
            {
                SetPropertyOfObject("Body", value);
            }
        }

        #endregion
    }
}
