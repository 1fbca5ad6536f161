/*
 * Declares two AddProp overloads for a property container, the second also taking a
 * PropertyConstraintType; both return the IProperty.
 */
using System;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
	public interface IPropertyContainerExtensions
	{
		IProperty AddProp(IPropertyContainer propertyContainer, Type type, string name, Action onchange, string values, object def);
		IProperty AddProp(IPropertyContainer propertyContainer, PropertyConstraintType propertyConstraintType, Type type, string name, Action onchange, string values, object def);
	}
}
