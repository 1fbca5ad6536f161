/*
 * Exposes a properties node to the property grid under Details: name, description and access
 * rights are read straight from the node, while IsVisible and IsWritable ask the
 * IAccessRightsManager service, which is evaluated on each read. IsExpandable always reports true.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class PropertiesNodeWrapper : Wrapper<IPropertiesNode>
    {
        private readonly IAccessRightsManager accessRightsManager;

        public PropertiesNodeWrapper(IPropertiesNode originalObject) : base(originalObject)
        {
            // GetService is called once here, so every later visibility and write check reuses
            // this instance.
            accessRightsManager = BelneVel.AFApplicationCore.TheApplication.GetService<IAccessRightsManager>();
        }

        [Category("Details")]
        public IDomainObjectList<IAccessRight> AccessRights => OriginalObject.AccessRights;

        [Category("Details")]
        public string Description => OriginalObject.Description;

        [Category("Details")]
        [Obsolete("Use Not(IsVisible) of chield elements instead.")]
        public object IsExpandable => true;
        

        [Category("Details")]
        public object IsVisible => accessRightsManager.IsVisible(OriginalObject);

        [Category("Details")]
        public bool IsWritable => accessRightsManager.IsWritable(OriginalObject);

        [Category("Details")]
        public string Name => OriginalObject.Name;
    }
}
