/*
 * Exposes a property description to the property grid: description, name, value, unit, metadata
 * list and access rights are passed through from the wrapped object, and visibility and
 * writability are asked of the IAccessRightsManager service fetched at construction. Value is
 * returned as the raw object, and IsExpandable always reports true.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class PropertyDescriptionWrapper : Wrapper<IPropertyDescription>
    {
        private readonly IAccessRightsManager accessRightsManager;

        public PropertyDescriptionWrapper(IPropertyDescription originalObject) : base(originalObject)
        {
            accessRightsManager = TheApplication.GetService<IAccessRightsManager>();
        }

        [Category("Details")]
        public string Description => OriginalObject.Description;

        [Category("Details")]
        public string Name => OriginalObject.Name;

        [Category("Details")]
        public object Value => OriginalObject.Value;

        [Category("Details")]
        public string Unit => OriginalObject.Unit;

        [Category("Details")]
        public IDomainObjectList<IPropertyDescription> Metadata => OriginalObject.MetaData;

        [Category("Details")]
        public IDomainObjectList<IAccessRight> AccessRights => OriginalObject.AccessRights;

        [Category("Details")]
        public object IsVisible => accessRightsManager.IsVisible(OriginalObject);

        [Category("Details")]
        [Obsolete("Use Not(IsVisible) of chield elements instead.")]
        public object IsExpandable => true;

        /// <summary>
        /// Unlike the other members it has no Category attribute, so the grid does not place it
        /// under Details.
        /// </summary>
        public object IsWritable => accessRightsManager.IsWritable(OriginalObject);
    }
}
