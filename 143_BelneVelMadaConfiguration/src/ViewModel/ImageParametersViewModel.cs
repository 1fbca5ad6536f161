/*
 * Lists the images of a kinematic machine as ImageParameterViewModel entries. The base Items
 * collection is filled by InitializeItems with one entry per image name. Images is a lazily built
 * copy of Items without deleted entries, and it backs the selection. Adding an image puts it into
 * both collections. Removing an image calls its Remove and drops it from Images only, so it stays
 * in Items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public sealed class ImageParametersViewModel : ItemsPropertyViewModel
  {
    private readonly IKinematicMachine machine;
    private ImageParameterViewModel selectedImage;
    private ObservableCollection<ImageParameterViewModel> images;

    public ImageParametersViewModel([NotNull] IKinematicMachine machine, string group, string resourceKey, 
      [NotNull] System.IServiceProvider serviceProvider, System.Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      this.machine = machine;
      this.GroupKey = group;
      this.ResourceKey = resourceKey;
    }

    public ObservableCollection<ImageParameterViewModel> Images
    {
      get
      {
        if (this.images == null)
        {
          // The copy is built once; later changes to Items show up here only through AddImage.
          this.images = new ObservableCollection<ImageParameterViewModel>(this.Items.Cast<ImageParameterViewModel>().Where(i => !i.IsDeleted).ToList());
        }

        return this.images;
      }
    }

    public bool HasMultipleImages
    {
      get
      {
        return this.Images.Count > 1;
      }
    }

    public bool IsImageSelected
    {
      get { return this.SelectedImage != null; }
    }

    public ImageParameterViewModel SelectedImage
    {
      // The getter falls back to the first image, so IsImageSelected is true whenever any image
      // exists, even if none was chosen explicitly.
      get { return this.selectedImage ?? this.Images.FirstOrDefault(); }
      set
      {
        // The comparison uses the stored field, not the fallback, so assigning the first image
        // explicitly still stores it and raises the change.
        if (this.selectedImage == value)
        {
          return;
        }

        this.selectedImage = value;

        this.FirePropertyChanged(() => this.SelectedImage);
      }
    }

    public override bool IsVisible
    {
      get
      {
        return AccessRightsManager.IsVisible(PropertyOwner);
      }
    }

    public void AddImage(string imagePath)
    {
      // The new entry is created with an empty name and then given its image through SetNewImage.
      var imageToAdd = new ImageParameterViewModel(this.machine, string.Empty, ServiceProvider, ResolveResource, ParameterLockCondition);

      imageToAdd.SetNewImage(imagePath);

      this.Items.Add(imageToAdd);

      this.Images.Add(imageToAdd);

      this.SelectedImage = imageToAdd;
      this.FirePropertyChanged(() => this.HasMultipleImages);
      this.FirePropertyChanged(() => this.IsImageSelected);
      this.RaiseIsDirtyChanged();
    }

    public void RemoveSelectedImage()
    {
      var imageToRemove = this.SelectedImage;
      if (imageToRemove == null)
      {
        return;
      }

      imageToRemove.Remove();
      this.Images.Remove(imageToRemove);
      // After removal the selection moves to the first remaining image, or null when none remain.
      this.SelectedImage = this.Images.FirstOrDefault();
      this.FirePropertyChanged(() => this.HasMultipleImages);
      this.FirePropertyChanged(() => this.IsImageSelected);
      this.RaiseIsDirtyChanged();
    }

    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      // One view model is created for each name returned by GetImageNames.
      return this.machine.GetImageNames()
        .Select(imgName => new ImageParameterViewModel(this.machine, imgName, ServiceProvider, this.ResolveResource, this.ParameterLockCondition)).Cast<PropertyViewModel>();
    }
  }
}
