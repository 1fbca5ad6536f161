// Stand-in for the 3D host ribbon UI API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.Licensor;
using TelveVo.UX.Shared;

namespace TelveVo.UX.Ribbon
{
    public partial class AddOnSetting
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public AddOnSetting()
        {
        }

        /// <summary>The entry of an add-on on the options page: its type, texts, the licence features it needs and its icon.</summary>
        public AddOnSetting(Type addOnType, string title, string description, ProductFeature[] requiredFeatures, ProductFeature[] optionalFeatures, string iconPath)
        {
            this.AddOnType = addOnType;
            this.Title = title;
            this.Description = description;
            this.RequiredFeatures = requiredFeatures;
            this.OptionalFeatures = optionalFeatures;
            this.IconPath = iconPath;
        }

        public Type AddOnType { get; }

        public ProductFeature[] RequiredFeatures { get; }

        public ProductFeature[] OptionalFeatures { get; }

        public string IconPath { get; }

        /// <summary>The add-on whose state the entry shows and changes.</summary>
        public IAddOnSetting Setting { get; private set; }

        public uint Order { get; private set; }

        /// <summary>Joins the entry to the add-on's setting at the given place of the page.</summary>
        public void Bind(IAddOnSetting setting, uint order)
        {
            this.Setting = setting;
            this.Order = order;
        }
    }
}
