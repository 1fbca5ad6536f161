/*
 * Computes the polyline drawn between two placeable items in the topology view. The route starts
 * and ends at the midpoint of a side of From and of To, each picked as the one nearest the
 * adjacent point. With no intermediate points it is the closest pair of side midpoints. Changing
 * From or To rebuilds the route through the property-changed handler and drops any intermediate
 * points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using BelneVel.Common.ViewModel;

namespace BelneVel.Diagnostics
{
   [CLSCompliant(false)]
   public class TopologyConnection : PropertyChangedNotifier
   {
      public TopologyConnection(ControllerDiagnosticsViewModel owner, TopologyNode from, TopologyNode to, IEnumerable<PointViewModel> points)
      {
         Owner = owner;
         From = from;
         To = to;
         // Subscribed only after From and To are set, so those assignments do not run Recompute
         // while To is still unset.
         PropertyChanged += OnTopologyConnectionPropertyChanged;

         Recompute(points);
      }

      public IPlaceable From
      {
         get => from;
         set
         {
            if (ReferenceEquals(from, value))
            {
               return;
            }
            from = value;
            FirePropertyChanged();
         }
      }

      public ControllerDiagnosticsViewModel Owner { get; private set; }

      /// <summary>
      /// The getter hands out a fresh copy, so callers cannot change the stored route. Recompute
      /// always passes a new list, so the reference check never suppresses its notification.
      /// </summary>
      public IEnumerable<PointViewModel> Points
      {
         get => new List<PointViewModel>(innerPoints);
         private set
         {
            if (ReferenceEquals(innerPoints, value))
            {
               return;
            }
            innerPoints = value;
            FirePropertyChanged();
         }
      }

      public IPlaceable To
      {
         get => to;
         set
         {
            if (ReferenceEquals(to, value))
            {
               return;
            }
            to = value;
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

      /// <summary>
      /// Returns the midpoints of the left, right, top and bottom sides. Example: Position (10,20),
      /// Width 100, Height 40 gives (10,40), (110,40), (60,20) and (60,60).
      /// </summary>
      private static IEnumerable<PointViewModel> CreateConnectors(IPlaceable target)
      {
         return new List<PointViewModel>
                {
                   new PointViewModel(target.Position.X, target.Position.Y + (target.Height / 2)),
                   new PointViewModel(target.Position.X + target.Width, target.Position.Y + (target.Height / 2)),
                   new PointViewModel(target.Position.X + (target.Width / 2), target.Position.Y),
                   new PointViewModel(target.Position.X + (target.Width / 2), target.Position.Y + target.Height)
                };
      }

      private static IEnumerable<T> CreateEnumerationWithSingleEntry<T>(T data)
      {
         return new List<T>
                {
                   data
                };
      }

      /// <summary>
      /// Tries every pair and keeps the one with the smallest straight-line distance. Because the
      /// test is strict, the first pair found wins a tie. The result is always [from, to], and both
      /// are null if either candidate set is empty.
      /// </summary>
      private static IList<PointViewModel> CreateShortestConnection(IEnumerable<PointViewModel> candidatesFrom, IEnumerable<PointViewModel> candidatesTo)
      {
         double distance = double.PositiveInfinity;
         PointViewModel from = null;
         PointViewModel to = null;

         foreach (var fromCandidate in candidatesFrom)
         {
            foreach (var toCandidate in candidatesTo)
            {
               var dx = fromCandidate.X - toCandidate.X;
               var dy = fromCandidate.Y - toCandidate.Y;
               var newDistance = Math.Sqrt((dx * dx) + (dy * dy));
               if (newDistance < distance)
               {
                  from = fromCandidate;
                  to = toCandidate;
                  distance = newDistance;
               }
            }
         }
         return new List<PointViewModel>
                {
                   from, to
                };
      }

      private void Recompute(IEnumerable<PointViewModel> points)
      {
         var innerPoints = points == null ? null : new List<PointViewModel>(points);
         if (innerPoints != null && innerPoints.Count > 0)
         {
            // Element 0 of the result is the From-side candidate, so the nearest From connector is
            // prepended. Element 1 on the next line is the To-side candidate, so the nearest To
            // connector is appended after the last original point.
            innerPoints.Insert(0, CreateShortestConnection(CreateConnectors(From), CreateEnumerationWithSingleEntry(innerPoints[0]))[0]);
            innerPoints.Add(CreateShortestConnection(CreateEnumerationWithSingleEntry(innerPoints[innerPoints.Count - 1]), CreateConnectors(To))[1]);
            Points = innerPoints;
         }
         else
         {
            Points = CreateShortestConnection(CreateConnectors(From), CreateConnectors(To));
         }
      }

      /// <summary>
      /// Calls Recompute with null, so a new endpoint replaces any intermediate points with a
      /// direct side-to-side route.
      /// </summary>
      private void OnTopologyConnectionPropertyChanged(object theSender, PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
            case "From":
            case "To":
               Recompute(null);
               break;

            default:
               break;
         }
      }

      private IPlaceable from;

      private IEnumerable<PointViewModel> innerPoints;

      private IPlaceable to;
   }
}
