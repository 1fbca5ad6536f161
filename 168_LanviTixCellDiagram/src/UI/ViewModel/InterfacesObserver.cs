/*
 * Turns connect and disconnect events from robot interfaces in the application's world into one
 * InterfaceChanged event. The constructor hooks the world's component-added and component-removing
 * events. When a component is added and exposes a "RobotInterface" behavior as IOneToOneInterface,
 * its Connected and Disconnected events are wired; when it is removed, they are unwired.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel
{
  public class InterfacesObserver
  {
    public InterfacesObserver( IApplication application )
    {
      Subscribe( application );
    }

    public event EventHandler InterfaceChanged;

    private void InterfaceConnected( object sender, InterfaceConnectPostEventArgs e )
    {
      InterfaceChanged?.Invoke( this, e );
    }

    private void InterfaceDisconnected( object sender, InterfaceConnectPostEventArgs e )
    {
      InterfaceChanged?.Invoke( this, e );
    }
    
    private void Subscribe( IApplication application )
    {
      // If there is no world, nothing is subscribed and InterfaceChanged is never raised.
      if (!(application.World is null))
      {
        application.World.ComponentAdded += World_ComponentAdded;
        application.World.ComponentRemoving += World_ComponentRemoving;
      }
    }
    
    private void World_ComponentAdded( object sender, ComponentAddedEventArgs e )
    {
      // Only components added after this subscription get their interface events wired.
      if (e.Component.FindBehavior( "RobotInterface" ) is IOneToOneInterface robotInterface)
      {
        robotInterface.Connected += InterfaceConnected;
        robotInterface.Disconnected += InterfaceDisconnected;
      }
    }

    private void World_ComponentRemoving( object sender, ComponentRemovingEventArgs e )
    {
      if (e.Component.FindBehavior( "RobotInterface" ) is IOneToOneInterface robotInterface)
      {
        robotInterface.Connected -= InterfaceConnected;
        robotInterface.Disconnected -= InterfaceDisconnected;
      }
    }
  }
}
