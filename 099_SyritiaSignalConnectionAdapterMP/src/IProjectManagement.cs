/*
 * Contract for loading or closing a project by name and quitting the application.
 */
namespace Syritia.SignalConnection.Adapter.MP
{

    public interface IProjectManagement 
    {
        bool LoadProject(string projectName);
        bool CloseProject();
        void QuitApplication();   
    }
    
}
