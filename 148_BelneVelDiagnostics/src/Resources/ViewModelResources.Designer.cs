using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelneVel.Diagnostics.Resources
{
   [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
   [DebuggerNonUserCode]
   internal class ViewModelResources
   {
      internal ViewModelResources()
      {
      }

      [EditorBrowsable(EditorBrowsableState.Advanced)]
      internal static ResourceManager ResourceManager
      {
         get
         {
            if (resourceMan == null)
            {
               resourceMan = new ResourceManager("BelneVel.Diagnostics.Resources.ViewModelResources", typeof(ViewModelResources).Assembly);
            }
            return resourceMan;
         }
      }

      [EditorBrowsable(EditorBrowsableState.Advanced)]
      internal static CultureInfo Culture
      {
         get => resourceCulture;
         set => resourceCulture = value;
      }

      internal static string EnterValidThreshold => ResourceManager.GetString("EnterValidThreshold", resourceCulture);

      internal static string FailedToCreateMonitoringFacade => ResourceManager.GetString("FailedToCreateMonitoringFacade", resourceCulture);

      internal static string FailedToGetDataSources => ResourceManager.GetString("FailedToGetDataSources", resourceCulture);

      internal static string FailedToReadData => ResourceManager.GetString("FailedToReadData", resourceCulture);

      internal static string FailedToReadValue => ResourceManager.GetString("FailedToReadValue", resourceCulture);

      internal static string InvalidMetaData => ResourceManager.GetString("InvalidMetaData", resourceCulture);

      internal static Bitmap KCP_jpg => (Bitmap)ResourceManager.GetObject("KCP.jpg", resourceCulture);

      internal static string ModuleCaption => ResourceManager.GetString("ModuleCaption", resourceCulture);

      internal static string UnitCaption => ResourceManager.GetString("UnitCaption", resourceCulture);

      internal static string ValueDescriptionCaption => ResourceManager.GetString("ValueDescriptionCaption", resourceCulture);

      internal static string VariableNameCaption => ResourceManager.GetString("VariableNameCaption", resourceCulture);

      private static ResourceManager resourceMan;

      private static CultureInfo resourceCulture;
   }
}
