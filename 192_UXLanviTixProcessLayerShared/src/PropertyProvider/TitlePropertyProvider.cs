/*
 * Exposes the statement's "Title" property as one property descriptor with the localized Title
 * display name; each enumeration of GetProperties yields exactly that single descriptor.
 */
using System.Collections.Generic;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.PropertyProvider
{
    public class TitlePropertyProvider : IPropertyProvider
    {
        private readonly IStatement _statement;

        public TitlePropertyProvider(IStatement statement)
        {
            _statement = statement;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return new SimPropertyDescriptor(_statement.GetProperty("Title"))
                .WithDisplayName(Resources.Title);
        }
    }
}
