/*
 * Resizes a device controller's digital input and output resource lists to one count given as an
 * enum. Each list gets the new MaxCount, elements are trimmed from the end or new ones are
 * appended until the list matches, and then the list is handed to
 * HandleDescriptionForPredefinedInputState.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.DescriptionHandling;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
  public class SetDigitalInputsOutputsNumberToDeviceControllerCommand : CommandBase, ISetDigitalInputsOutputsNumberToDeviceControllerCommand
  {
    public SetDigitalInputsOutputsNumberToDeviceControllerCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    public IDeviceController DeviceController { get; private set; }

    public DigitalInputOutputNumbersEnum DigitalInputsOutputsNumber { get; private set; }

    public void Execute(IDeviceController deviceController, DigitalInputOutputNumbersEnum digitalInputsOutputsNumber)
    {
      this.DeviceController = deviceController;
      this.DigitalInputsOutputsNumber = digitalInputsOutputsNumber;
      this.Execute();
    }

    public override string CommandName
    {
      get { return "BelneVel.SetDigitalInputsOutputsNumberToDeviceControllerCommand"; }
    }

    protected override void DoExecute()
    {
      if (this.DeviceController == null)
      {
        throw new InvalidOperationException("Cannot execute command '{0}' on null DeviceController.".FormatInvariant(this.GetType().Name));
      }

      // Convert.ToInt32 turns the enum into its underlying number, which becomes the new MaxCount
      // of both lists.
      this.AdjustResourceLists(this.DeviceController, Convert.ToInt32(this.DigitalInputsOutputsNumber));
    }

    private void AdjustResourceLists(IDeviceController deviceController, int newMax)
    {
      this.FillResourceList(PredefinedResourceList.DigitalInputs, deviceController, newMax);
      this.FillResourceList(PredefinedResourceList.DigitalOutputs, deviceController, newMax);
    }

    private void FillResourceList(PredefinedResourceList resourceList, IDeviceController deviceController, int newMax)
    {
      var resourceListDescription = deviceController.Resources[resourceList.ToString()];
      var resourceListElements = resourceListDescription.Items;
      var elementsCount = resourceListElements.Count;

      resourceListDescription.MaxCount = newMax;

      // Trimming takes elements off the end, so the lowest-indexed entries are kept.
      while (elementsCount > resourceListDescription.MaxCount)
      {
        resourceListElements.RemoveAt(--elementsCount);
      }

      while (elementsCount < resourceListDescription.MaxCount)
      {
        // New elements are named after the list plus a 1-based position. With 3 inputs and a new
        // maximum of 5, DigitalInputs4 and DigitalInputs5 are created with TargetIndex 4 and 5.
        // Each is deletable but not movable.
        if (this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IResourceListElement), string.Format("{0}{1}", resourceList, ++elementsCount)) is IResourceListElement listElement)
        {
          listElement.Movable = false;
          listElement.Deletable = true;
          listElement.TargetIndex = elementsCount;

          resourceListElements.Add(listElement);
        }
      }

      // This runs after resizing and receives the list type, the controller and the resized
      // elements.
      var handleDescriptionForPredefinedInputState = new HandleDescriptionForPredefinedInputState(resourceList, deviceController, resourceListElements);
      handleDescriptionForPredefinedInputState.MoveDescription();
    }
  }

}
