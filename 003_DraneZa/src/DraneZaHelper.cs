using System.IO;
using System.Reflection;

namespace DraneZa
{
    /// <summary>
    /// Makes it possible to extract data from the Resources OF DLL.
    /// </summary>
    public class DraneZaHelper
    {

        public static Stream GetEmbeddedResourceStream(string sectionName, string resourceName)
        {
            // Builds "DraneZa.<section>.<resource>", for example
            // "DraneZa.EcOemDataManager.OemData.xml". This returns null when no resource has
            // that name.
            string embeddedFileName = @"DraneZa" + 
                                      "." + 
                                      sectionName +
                                      @"." +
                                      resourceName;
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedFileName);

        }

        public static string[] GetEmbeddedResourceNames()
        {
            // Lists every embedded resource name, which helps to check the names that
            // GetEmbeddedResourceStream builds.
            return Assembly.GetExecutingAssembly().GetManifestResourceNames();
        }

    }
}
