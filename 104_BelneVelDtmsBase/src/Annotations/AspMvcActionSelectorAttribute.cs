using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// When applied to a parameter of an attribute, indicates that this parameter is an MVC controller.
  /// If applied to a method, the MVC controller name is calculated implicitly from the context.
  /// Use this attribute for custom wrappers similar to 
  /// <i>System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String, String)</i>.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public sealed class AspMvcActionSelectorAttribute : Attribute
  {
  }
}
