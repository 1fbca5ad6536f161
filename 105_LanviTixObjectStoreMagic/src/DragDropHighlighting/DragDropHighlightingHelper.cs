/*
 * Highlights a likely drop target in the 3D viewport while a catalogue item is dragged over it. On
 * drag enter, the item's catalogue type picks a mode: tools and robots highlight the connectable
 * component under the cursor (tools only on KSS robots), positioners, power sources and conveyors
 * highlight the robot nearest the cursor on screen, and any other type highlights nothing. Drag
 * over applies the shared highlight material to the chosen component and remembers its previous
 * material; drag leave or holding Shift restores it. Initialize must run first to register the
 * handlers and obtain the material.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.ObjectStoreMagic.DragDropHighlighting;
using TelveVo.eCatalogue.DataModel.Data.Entities;
using TelveVo.eCatalogue.DataModel.FileIO;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Conversion;
using KinematicRelationExtensions = LanviTix.ProgrammingCore.Conversion.KinematicRelationExtensions;


namespace LanviTix.ObjectStoreMagic.DragDropHighlighting
{
	[Export(typeof(IDragDropHighlighting))]
	[Export(typeof(IPlugin))]
	public class DragDropHighlightingHelper : IPlugin, IDragDropHighlighting
	{

		private readonly IApplication application;
		private readonly IRenderService renderService;
		private IMaterial highlightMaterial;
		/// <summary>
		/// The target's original root-node highlight material, restored when the highlight is
		/// removed.
		/// </summary>
		private IMaterial lastNodeHighlightingMaterial;
		private bool allowDropOnlyOnKssRobots = false;
		/// <summary>
		/// Robots and their world positions, captured once per drag on enter, so that drag over
		/// only needs screen projections.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<ISimComponent, Vector3> robotsAndPositions = new System.Collections.Generic.Dictionary<ISimComponent, Vector3>(5);

		[ImportingConstructor]
		public DragDropHighlightingHelper([Import] IApplication application,[ Import] IRenderService renderService)
		{
			this.application = application;
			this.renderService = renderService;
		}

		public ISimComponent LastDropTargetComponent { get; private set; }

		/// <summary>
		/// Restores the saved material, resets the selection color and requests a repaint; it does
		/// nothing when no target is highlighted, so repeated calls have no effect.
		/// </summary>
		public void ResetLastHighlighted()
		{
			if (LastDropTargetComponent == null)
				return;

			Utils.HighlightWithNodes(LastDropTargetComponent, lastNodeHighlightingMaterial, false);
			renderService.RestoreSelectionColor(false);
			LastDropTargetComponent = null;
			renderService.RequestRender();
		}

		public void Initialize()
		{
			// Class handlers with handledEventsToo set to true fire for every HelperViewport, even
			// when another handler has already marked the drag event handled.
			EventManager.RegisterClassHandler(typeof(HelperViewport), UIElement.PreviewDragLeaveEvent, new RoutedEventHandler(OnDragLeave), true);
			EventManager.RegisterClassHandler(typeof(HelperViewport), UIElement.PreviewDragEnterEvent, new RoutedEventHandler(OnDragEnter), true);
			EventManager.RegisterClassHandler(typeof(HelperViewport), UIElement.PreviewDragOverEvent, new RoutedEventHandler(OnDragOver), true);

			highlightMaterial = GetOrCreateHighlightMaterial();
		}

		public void Exit()
		{
		}

		private HighlightMode DragDropHighlightMode { get; set; }

		private ISimComponent GetConnectableComponentUnderMouse(System.Windows.Point position)
		{

			// Picks surfaces, polygons and lines at the cursor; a miss, or a hit with no
			// component, yields null.
			RaycastResult raycastResult = application.ActiveWindow.RaycastScene((int)position.X, (int)position.Y, true,
				PickPrimitives.Surface | PickPrimitives.SurfacePolygon | PickPrimitives.Lines, false);
			var result = raycastResult.Hit ? raycastResult.Node?.Component :  null;

			if (result == null || !(result.CanConnect() || result.CanPlugAndPlay()))
				return null;

			if (allowDropOnlyOnKssRobots && !result.IsKssRobot())
				return null;

			return result;
		}

		/// <summary>
		/// Distances are compared in screen space, so the result depends on the current view. The
		/// strict comparison keeps the first of equal distances, and an empty map yields null.
		/// </summary>
		private ISimComponent GetNearestRobot(System.Windows.Point mousePosition)
		{
			ISimComponent nearestRobot = null;
			double shortestDistance = double.MaxValue;
			foreach (var robotAndPosition in robotsAndPositions)
			{
				double distance = (application.ActiveWindow.WorldToScreenPosition(robotAndPosition.Value) - mousePosition).Length;
				if (shortestDistance > distance)
				{
					shortestDistance = distance;
					nearestRobot = robotAndPosition.Key;
				}
			}

			return nearestRobot;
		}

		/// <summary>
		/// Looks the material up by name first, so later calls reuse the material already in the
		/// application instead of creating another.
		/// </summary>
		private IMaterial GetOrCreateHighlightMaterial()
		{
			IMaterial highlightMaterial = application.FindMaterial("DragDropHighlightMaterial", false);
			if (highlightMaterial != null)
				return highlightMaterial;
		
			highlightMaterial = application.CreateMaterial("DragDropHighlightMaterial", true);
			highlightMaterial.Color = new Color(49, 117, 143, 150);
		    highlightMaterial.Opacity = 150;
		    highlightMaterial.Shininess = 100;

			return highlightMaterial;
		}

		private void OnDragEnter(object sender, RoutedEventArgs e)
		{
			// Cleared before any early return, so a previous drag's robots never carry over into
			// nearest-robot mode.
			robotsAndPositions.Clear();
			if (!(sender is HelperViewport helperViewport) ||  !(e is DragEventArgs mouseEventArgs))
				return;

			try
			{
				string filePath = null;
				if (mouseEventArgs.Data.GetDataPresent(DataFormats.CommaSeparatedValue))
				{
					Stream fileData = (MemoryStream)mouseEventArgs.Data.GetData(DataFormats.CommaSeparatedValue) ?? Stream.Null;
					using (MemoryStream memoryStream = new MemoryStream())
					{
						fileData.CopyTo(memoryStream);
						fileData.Position = 0;
						memoryStream.Position = 0;

						using (StreamReader reader = new StreamReader(memoryStream))
						{
							// The CSV payload is expected to hold the path between its first pair
							// of double quotes: for a,"C:\x.vcmx",b the split gives C:\x.vcmx at
							// index 1. Text without a quote throws here, and the catch turns that
							// into no highlighting.
							filePath = reader.ReadToEnd().Split('"')[1];
						}
					}
				} 
				else if (mouseEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
				{
					filePath = ((string[])mouseEventArgs.Data.GetData(DataFormats.FileDrop) ?? Array.Empty<string>()).FirstOrDefault();
				}

				if (string.IsNullOrWhiteSpace(filePath))
					return;

				// The dragged file's path is resolved to a local path, and the type in its
				// catalogue metadata decides the highlight mode.
				Item catalogEntry = FileMetadataReader.GetMetadataItem<Item>(IoC.Get<IUrlHelper>().UrlToLocalPath(filePath));
				if (catalogEntry == null)
					return;

				allowDropOnlyOnKssRobots = false;
				switch (catalogEntry.Type?.ToUpperInvariant())
				{
					case "TOOLS":
					case "ROBOT TOOLS":
						DragDropHighlightMode = HighlightMode.OnlyOnComponent;
						allowDropOnlyOnKssRobots = true;
						break;
					case "ROBOTS":
						DragDropHighlightMode = HighlightMode.OnlyOnComponent;
						break;
					case "WORKPIECE POSITIONERS":
					case "POWER SOURCES":
					case "CONVEYORS":
						// Collects every KSS robot with its position; when none are present, the
						// mode falls back to no highlighting.
						application.World.Components.Where(c => c.IsKssRobot()).ForEach(r => robotsAndPositions.Add(r, ((IVisualObject)r).TransformationInWorld.GetP()));
						DragDropHighlightMode = robotsAndPositions.Any() ? HighlightMode.NearestRobot : HighlightMode.None;
						break;
					default:
						DragDropHighlightMode = HighlightMode.None;
						break;

				}
			}
			catch
			{
				DragDropHighlightMode = HighlightMode.None;
			}
		}

		private void OnDragLeave(object sender, RoutedEventArgs e)
		{
			ResetLastHighlighted();
		}

		private void OnDragOver(object sender, RoutedEventArgs e)
		{
			if (DragDropHighlightMode == HighlightMode.None || !(sender is HelperViewport helperViewport) ||
				!(e is DragEventArgs mouseEventArgs))
				return;

			// Holding Shift removes any highlight and skips the target search for this event.
			if (mouseEventArgs.KeyStates.HasFlag(DragDropKeyStates.ShiftKey))
			{
				ResetLastHighlighted();
				return;
			}
			ISimComponent simComponent = null;
			var mousePosition = mouseEventArgs.GetPosition(helperViewport);

			if (DragDropHighlightMode == HighlightMode.NearestRobot)
				simComponent = GetNearestRobot(mousePosition);
			else if (DragDropHighlightMode == HighlightMode.OnlyOnComponent)
				simComponent = GetConnectableComponentUnderMouse(mousePosition);

			// When the target is unchanged there is nothing to redo, which avoids re-highlighting
			// on every mouse move.
			if (simComponent == LastDropTargetComponent)
				return;

			ResetLastHighlighted();
			if (simComponent == null)
				return;

			LastDropTargetComponent = simComponent;
			// Saved before the drag material is applied, so that ResetLastHighlighted can put the
			// original back.
			lastNodeHighlightingMaterial = LastDropTargetComponent.RootNode.HighlightMaterial;
			Utils.HighlightWithNodes(LastDropTargetComponent, highlightMaterial, true);
			renderService.RequestRender();
		}

		private enum HighlightMode
		{
			None,
			OnlyOnComponent,
			NearestRobot
		}


	}
}
