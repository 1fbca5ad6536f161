/*
 * XAML markup extension that turns a resource key into a display string through the application's
 * common resource service.
 */
using System;
using System.Windows.Markup;

using Syritia.Components;

using BelneVel.CoreUtil.Windows;

namespace BelneVel.AFApplicationCore
{
  public class StringResExtension : MarkupExtension
  {
    public StringResExtension(string key)
    {
      this.key = key;
    }

    /// <summary>
    /// ConstructorArgument lets XAML serialization map Key back to the constructor's key parameter.
    /// </summary>
    [ConstructorArgument("key")]
    public string Key
    {
      get { return key; }
      set { key = value; }
    }

    /// <summary>
    /// The designer gets the raw key; at run time the service is asked, with "!key!" passed as the
    /// default value, and without a service the key comes back as "+-+-key-+-+".
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (WpfHelper.InDesignMode)
      {
        return key;
      }

      var commonResourceService = TheApplication.GetService<ICommonResourceService2>();
      if (commonResourceService != null)
      {
        return commonResourceService.GetString(key, "!" + key + "!");
      }

      // This is a debug hint nobody has to translate
      return "+-+-" + key + "-+-+";
    }

    // X:Static can't take english strings with space inside
    private string key;
  }
}
