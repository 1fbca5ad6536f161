/*
 * Holds the placement, size, status color, availability and picture of one module box in the
 * topology view, raising change notifications for each property. The constructor sets defaults and
 * loads the picture, first from the owner's resources and then as a file path. Any failure is
 * written to the owner's trace source instead of being thrown. Module is not set here, and
 * Variables starts empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;

using BelneVel.Common.ViewModel;

using Color = System.Windows.Media.Color;

namespace BelneVel.Diagnostics
{
   [CLSCompliant(false)]
   public class TopologyNode : PropertyChangedNotifier, IPlaceable
   {
      public TopologyNode(ControllerDiagnosticsViewModel owner, int x, int y, int width, int height, string title, string imageResourceName, string modulePath)
      {
         // Any exception leaves the node partly built: properties set before the failure keep
         // their values and the rest stay at defaults. With a null owner, the resource lookup
         // throws and nothing is traced.
         try
         {
            Owner = owner;
            Position = new PointViewModel(x, y);
            Title = title;
            // Zero or negative sizes fall back to 140 by 100.
            Width = width <= 0 ? 140 : width;
            Height = height <= 0 ? 100 : height;
            // New nodes start gray and unavailable.
            Color = Colors.Gray;
            IsAvailable = false;
            var image = owner.Resources.Objects[imageResourceName] as Bitmap;
            if (image == null)
            {
                try
                {
                    // When the resources hold no Bitmap under that name, the name is tried as a
                    // file path. If loading fails, the error is traced and Image stays null.
                    image = new Bitmap(System.Drawing.Image.FromFile(imageResourceName));
                }
               // ReSharper disable once CatchAllClause
               catch (Exception ex)
               {
                  owner.TraceSource?.WriteException(ex);
               }
            }
            
            Image = image;

            ModulePath = modulePath;
         }
         // ReSharper disable once CatchAllClause
         catch (Exception e)
         {
            owner?.TraceSource?.WriteException(e);
         }
      }

      public Color Color
      {
         get => color;
         set
         {
            if (color.Equals(value))
            {
               return;
            }
            color = value;
            FirePropertyChanged();
         }
      }

      public int Height
      {
         get => height;
         private set
         {
            if (height == value)
            {
               return;
            }

            height = value;
            FirePropertyChanged();
         }
      }

      public Image Image
      {
         get => image;
         private set
         {
            if (ReferenceEquals(image, value))
            {
               return;
            }
            image = value;
            FirePropertyChanged();
         }
      }

      public bool IsAvailable
      {
         get => isAvailable;
         set
         {
            if (isAvailable == value)
            {
               return;
            }
            isAvailable = value;
            FirePropertyChanged();
         }
      }

      public ModuleDiagnosticsViewModel Module { get; set; }

      public string ModulePath { get; private set; }

      public ControllerDiagnosticsViewModel Owner { get; private set; }

      /// <summary>
      /// Handles null on either side. Changing from null to a point, or from a point to null,
      /// raises a notification, while an equal point does not.
      /// </summary>
      public PointViewModel Position
      {
         get => position;
         set
         {
            if (position == null && value == null)
            {
               return;
            }

            if (position != null &&
                position.Equals(value))
            {
               return;
            }

            position = value;
            FirePropertyChanged();
         }
      }

      public string Title
      {
         get => title;
         private set
         {
            if (title == value)
            {
               return;
            }
            title = value;
            FirePropertyChanged();
         }
      }

      /// <summary>
      /// Created empty on first access and returned as the same list afterwards, so entries added
      /// through it persist.
      /// </summary>
      public IList<VariableDiagnosticsViewModel> Variables
      {
         get
         {
            if (variables == null)
            {
               try
               {
                  variables = new List<VariableDiagnosticsViewModel>();
               }
               // ReSharper disable once CatchAllClause
               catch (Exception e)
               {
                  Owner.TraceSource.WriteException(e);
               }
            }
            return variables;
         }
      }

      public int Width
      {
         get => width;
         private set
         {
            if (width == value)
            {
               return;
            }

            width = value;
            FirePropertyChanged();
         }
      }

      /// <summary>
      /// Sealed so derived types cannot change how notifications are raised; it only forwards to
      /// the base.
      /// </summary>
      protected sealed override void InternalFirePropertyChanged(string propertyName)
      {
         base.InternalFirePropertyChanged(propertyName);
      }

      private Color color;

      private int height;

      private Image image;

      private bool isAvailable;

      private PointViewModel position;

      private string title;

      private IList<VariableDiagnosticsViewModel> variables;

      private int width;
   }
}
