/*
 * Initializes the component framework at startup. It wraps the application in an
 * AutomationFrameworkHandling instance, gets the framework from it and adds that framework to the
 * AppLoader container. It then points the "UserDataInDocuments" path at a folder named in the app
 * settings, if one is configured. The wrapper is kept in a field so that Dispose can release it;
 * calling Dispose before Initialize does nothing because of the null-conditional call.
 */
using Syritia.Components;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.ApplicationCore.Contracts;
using LanviTix.WoVIntegration.Startup;
using System;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using BelneVel.Common.ViewModel;

namespace LanviTix.WoVIntegration
{
    /// <summary>
    /// This class initializes the AF SIM component framework.
    /// </summary>
    [Export(typeof(ISimInitializer))]
    public sealed class AfSimInitializer : ISimInitializer, IDisposable
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<AfSimInitializer>();
        private AutomationFrameworkHandling afWrapper;

        public void Dispose()
        {
            afWrapper?.Dispose();
        }

        public void Initialize()
        {
            PropertyChangedNotifier.SkipVerifyAccess = true;
            
            afWrapper = new AutomationFrameworkHandling(IoC.Get<IApplication>());
            ISyritiaComponentFramework componentFramework = afWrapper.InitializeComponentFramework();
            // Exported into the container so later imports of ISyritiaComponentFramework, such as the
            // plugin constructor, receive this same instance.
            AppLoader.Instance.AddExportedValue(componentFramework);

            try
            {
                // Any failure while reading or setting the path is logged and swallowed, so a bad
                // setting does not stop initialization.
                ISyritiaApplicationPathService pathService = componentFramework.GetService<ISyritiaApplicationPathService>();

                string newPath = PathUtility.GetAppSettingPath("MyDocumentsProductFolder");
                // An empty or whitespace setting leaves the framework's current path unchanged.
                if (!string.IsNullOrWhiteSpace(newPath))
                {
                    pathService.SetPath("UserDataInDocuments", newPath);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error setting new value for 'UserDataInDocuments'", ex);
            }
        }
    }
}
