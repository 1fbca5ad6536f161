using System;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to add the controller component to the device controller.
  /// </summary>
  public class AddControllerComponentCommand : CommandBase, IAddControllerComponentCommand
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AddControllerComponentCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    public AddControllerComponentCommand(IObjectStore objectStore)
      : base(objectStore)
    {
      this.EnsureUniqueNames = true;
    }

    /// <summary>
    /// The command name.
    /// </summary>
    public override string CommandName
    {
      get { return "BelneVel.AddControllerComponentCommand"; }
    }

    /// <summary>
    /// The device controller.
    /// </summary>
    public IDeviceController DeviceController { get; set; }

    /// <summary>
    /// The controller component.
    /// </summary>
    public IControllerComponent ControllerComponent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the new added controller component has to have a new unique name.
    /// </summary>
    public bool EnsureUniqueNames { get; set; }

    /// <summary>
    /// This only checks for nulls. Any non-null pair is accepted.
    /// </summary>
    public static bool CanAddComponent(IDeviceController deviceController, IControllerComponent component)
    {
      if (deviceController == null || component == null)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Executes the command
    /// </summary>
    /// <param name="controller">The device controller</param>
    /// <param name="component">The component to add</param>
    public void Execute(IDeviceController controller, IControllerComponent component)
    {
      this.DeviceController = controller;
      this.ControllerComponent = component;
      this.EnsureUniqueNames = true;
      this.Execute();
    }

    /// <summary>
    /// Executes the command
    /// </summary>
    /// <param name="controller">The device controller</param>
    /// <param name="component">The component to add</param>
    /// <param name="ensureUniqueNames">Specifies whether the features of the type FCt of the options have to be unique or not.</param>
    public void Execute(IDeviceController controller, IControllerComponent component, bool ensureUniqueNames)
    {
      this.DeviceController = controller;
      this.ControllerComponent = component;
      this.EnsureUniqueNames = ensureUniqueNames;
      this.Execute();
    }

    /// <summary>
    /// Returns a regex which filters the following: name;name 1;name 123
    /// </summary>
    /// <param name="name">input declaration name</param>
    /// <returns>regex with filter options</returns>
    private Regex GetRegex(string name)
    {
      var escaped = Regex.Escape(name);
      // Example: for "Gripper" this matches "Gripper", "Gripper 1" and "Gripper 12", but not
      // "Gripper2" or "Gripper X".
      var regexWIthIdentifier = new Regex(string.Format(@"^{0}( \d*)?$", escaped));
      return regexWIthIdentifier;
    }

    /// <summary>
    /// Runs the command.
    /// </summary>
    protected override void DoExecute()
    {
      if (this.DeviceController == null)
      {
        throw new InvalidOperationException("Set the DeviceController property first.");
      }

      if (this.ControllerComponent == null)
      {
        throw new InvalidOperationException("Set the ControllerComponent property first.");
      }

      // The renaming and the add happen inside one transaction on the controller, and EndUpdate is
      // reached only on success.
      using (var trans = new OsTrans(this.DeviceController))
      {
        var sourceControllerComponent = this.ControllerComponent;
        if (!this.EnsureUniqueNames)
        {
          this.ControllerComponent = this.AddComponent(sourceControllerComponent);
        }
        else
        {
          var componentType = this.ControllerComponent.ComponentType;
          // This counts the matching existing components rather than reading their numbers. Those
          // components are renumbered 1..n in enumeration order.
          var biggestNumber = 0;
          var name = this.ControllerComponent.DisplayName;
          if (!string.IsNullOrEmpty(componentType))
          {
            var regexWIthIdentifier = this.GetRegex(this.ControllerComponent.DisplayName);
            // Only components of the same non-empty ComponentType are renumbered. When the type is
            // empty, the name is kept as it is.
            foreach (var controllerComponent in this.DeviceController.ControllerComponents.Where(d => d.ComponentType == componentType))
            {
              if (!regexWIthIdentifier.IsMatch(controllerComponent.DisplayName))
              {
                continue;
              }

              biggestNumber++;
              // Example: the existing "Gripper" and "Gripper 3" become "Gripper 1" and "Gripper
              // 2", and the new component becomes "Gripper 3".
              controllerComponent.DisplayName = string.Format("{0} {1}", name, biggestNumber);
            }
          }

          this.ControllerComponent = this.AddComponent(sourceControllerComponent);
          // When there is no clash, the new component keeps its plain name without a suffix.
          if (biggestNumber > 0)
          {
            this.ControllerComponent.DisplayName = name + " " + (biggestNumber + 1);
          }
        }

        this.ControllerComponent.PersistOriginalCatalogPath(sourceControllerComponent.AbsolutePath());
        this.ControllerComponent.PersistOriginalName(sourceControllerComponent);

        trans.EndUpdate();
      }
    }

    private IControllerComponent AddComponent(IControllerComponent sourceControllerComponent)
    {
      var newCreatedComponent = this.DeviceController.ControllerComponents.Add(sourceControllerComponent);
      newCreatedComponent.PersistOriginalCatalogPath(sourceControllerComponent.AbsolutePath());
      newCreatedComponent.PersistOriginalName(sourceControllerComponent);

      return newCreatedComponent;
    }
  }
}
