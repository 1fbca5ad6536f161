/*
 * Lets the user pick a collision detector and open a separate kLib display window showing the
 * closest points between that detector's two node groups. The static `_properties` list holds the
 * chosen detector name and the show flag. `GetProperties` wraps them, two listener delay settings
 * and a button into panel descriptors with change callbacks. Turning the display on recolours the
 * matched scene nodes green and blue, then redraws a red closest-point line on every scene update.
 * Turning it off closes the window and detaches the handler. The display, line node and subscriber
 * are static, so every provider instance shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kdisplay;
using LANDALIA.klib.kgeo;
using UX.LanviTix.ProcessLayer.kLibModules.ActionProperties;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using LanviTix.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class KLibCollisionDetectionEditPropertyProvider : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
	{
		/// <summary>
		/// Static, so every provider instance reads and writes the same selection. The default
		/// detector name is taken from the first detector the manager lists when the type is
		/// initialized, and `First` throws if that list is empty.
		/// </summary>
		private static List<global::TelveVo.Create3D.IProperty> _properties = new List<global::TelveVo.Create3D.IProperty>
		{
			new global::TelveVo.UX.Shared.UxProperty<string>
			{
				Name = "CollisionDetectorName",
				Value = global::Caliburn.Micro.IoC.Get<global::TelveVo.UX.Shared.MenuCommands.CollisionDetection.IDetectorManager>().AllDetectors.First().Name,
				NotifyOnChanges = true
			},
			new global::TelveVo.UX.Shared.UxProperty<bool>
			{
				Name = "ShowDisplay",
				Value = false,
				NotifyOnChanges = true
			}
		};
		public event EventHandler PropertyCollectionChanged;

		/// <summary>
		/// Each detector name is used as both the stored value and the shown text of a dropdown
		/// entry.
		/// </summary>
		private IEnumerable<AllowedValue> AllCollisionDetectorNames()
		{
			List<AllowedValue> values = new List<AllowedValue>();
			IoC.Get<IDetectorManager>().AllDetectors.ForEach(delegate(ICollisionDetector x)
			{
				values.Add(new AllowedValue(x.Name, x.Name));
			});
			return values;
		}

		private void ShowDisplayChanged()
		{
			var result = _properties.First((TelveVo.Create3D.IProperty x) => x.Name == "ShowDisplay");
			bool showDisplay = (bool)result.Value;
			IKLibScene iKLibScene = IoC.Get<IKLibScene>();
			// Scene listener auto-update follows the flag, so scene updates, and the redraws
			// attached to them, run only while the display is shown.
			iKLibScene.Listener.SetAutoUpdate(showDisplay);
			if (!showDisplay)
			{
				_display?.closeWindow();
				// Providers are created anew by the view model, so the handler is removed from the
				// instance recorded in `_subscribedProvider`. Removing only this instance's
				// handler would leave another instance's handler attached.
				iKLibScene.Listener.SceneUpdated -= (_subscribedProvider ?? this).UpdateKLibDisplayWithMinimumDistance;
				_subscribedProvider = null;
				return;
			}
			// The handler is attached only after the null check, so scene updates reach the
			// display refresh only when a calculator exists for the detector.
			BaseDistanceCalculator calculator = IoC.Get<IKLibDistanceCalculatorManager>().GetCalculator(SelectedDetector);
			if (calculator == null)
			{
				return;
			}
			_subscribedProvider = this;
			iKLibScene.Listener.SceneUpdated += UpdateKLibDisplayWithMinimumDistance;
			// Gathers the ID names of the nodes on the first and second sides of every test pair.
			// Scene nodes are matched by name, so every scene node with a matching name gets
			// coloured.
			List<string> firstNodes = calculator.getTestPairSet().Select((TestPair x) => x.getFirst()).SelectMany((GeometricNodeSet x) => x).Select((GeometricNode x) => x.getID().getName())
				.ToList();
			List<string> secondNodes = calculator.getTestPairSet().Select((TestPair x) => x.getSecond()).SelectMany((GeometricNodeSet x) => x).Select((GeometricNode x) => x.getID()
				.getName())
				.ToList();
			IEnumerable<GeometricNode> first = iKLibScene.Scene.getRoot().getSubtreeNodes().Where((GeometricNode x) => firstNodes.Contains(x.getID().getName()));
			IEnumerable<GeometricNode> second = iKLibScene.Scene.getRoot().getSubtreeNodes().Where((GeometricNode x) => secondNodes.Contains(x.getID().getName()));
			// Each matched node's geometries are replaced by new rigid bodies that reuse the same
			// lines and triangles with a new material: green for the first side, blue for the
			// second.
			foreach (GeometricNode node in first)
			{
				RigidBodyVector vector = new RigidBodyVector();
				foreach (RigidBody geometry in node.getGeometries())
				{
					vector.Add(RigidBody.createRef(Material.green(), geometry.getLines(), geometry.getTriangles(), null, null, null, null));
				}
				node.setGeometries(vector);
			}
			foreach (GeometricNode node in second)
			{
				RigidBodyVector vector = new RigidBodyVector();
				foreach (RigidBody geometry in node.getGeometries())
				{
					vector.Add(RigidBody.createRef(Material.blue(), geometry.getLines(), geometry.getTriangles(), null, null, null, null));
				}
				node.setGeometries(vector);
			}
			// Draws the first line straight away instead of waiting for the next scene update.
			UpdateKLibDisplayWithMinimumDistance(null, null);
		}

		/// <summary>
		/// If no window is open, builds a fresh display whose root holds the scene root. It then
		/// recomputes the distance, detaches the previous line if it is still under the display
		/// root, and adds a red line of width 3 between the two closest points.
		/// </summary>
		private void UpdateKLibDisplayWithMinimumDistance(object sender, EventArgs e)
		{
			BaseDistanceCalculator calculator = IoC.Get<IKLibDistanceCalculatorManager>().GetCalculator(SelectedDetector);
			if (_display == null || !_display.isWindowOpen())
			{
				_display = global::LANDALIA.klib.kdisplay.Display.createRef();
				_dispNode = global::LANDALIA.klib.kgeo.GeometricNode.createRef();
				_display.display(_dispNode);
				_dispNode.addChild(IoC.Get<IKLibScene>().Scene.getRoot());
			}
			calculator.calcDistance();
			if (_lineNode != null && _dispNode.getIsSuccessor(_lineNode))
			{
				_dispNode.detachChild(_lineNode);
			}
			_lineNode = LineFactory.createLine(calculator.getResult().getClosestPointFirst(), calculator.getResult().getClosestPointSecond(), Material.red(1.0), 3.0);
			_dispNode.addChild(_lineNode);
		}

		private void UpdateSettingsUI()
		{
			// The event is raised on the UI thread so the panel can rebuild its descriptors, for
			// example after the detector name changes.
			Execute.OnUIThread((Action)delegate
			{
				this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
			});
		}
		/// <summary>
		/// Static, so a window opened from one provider instance is reused or closed by any other
		/// instance.
		/// </summary>
		private static GeometricNode _dispNode;
		private static GeometricNode _lineNode;
		private static Display _display;
		private static KLibCollisionDetectionEditPropertyProvider _subscribedProvider;

		/// <summary>
		/// Resolves the detector whose name equals the stored selection, and `First` throws if no
		/// detector has that name.
		/// </summary>
		private TelveVo.Create3D.ICollisionDetector SelectedDetector => IoC.Get<IDetectorManager>().AllDetectors.First((TelveVo.Create3D.ICollisionDetector x) => x.Name == (string)_properties.First((TelveVo.Create3D.IProperty y) => y.Name == "CollisionDetectorName").Value);
		/// <summary>
		/// Yields, in order, the detector dropdown, the two delay settings in milliseconds, the
		/// show toggle and a button that opens the detector settings command.
		/// </summary>
		public IEnumerable<IPropertyDescriptor> GetProperties()
		{
			yield return AdaptablePropertyDescriptorExtensions.OnPropertyValueChanged(PropertyDescriptorMetadata.SetAllowedValues(AdaptablePropertyDescriptorExtensions.WithDisplayName(PropertySetup.For(_properties.First((TelveVo.Create3D.IProperty x) => x.Name == "CollisionDetectorName")), "VC Detector Name"), AllCollisionDetectorNames()), UpdateSettingsUI);
			yield return PropertyDescriptorMetadata.SetUnit(AdaptablePropertyDescriptorExtensions.WithDisplayName(PropertySetup.For(KLibProperties.GetInstance().GetProperty(KLibProperties.ListenerUpdateDelay)), "Listener Update Delay"), "ms");
			yield return PropertyDescriptorMetadata.SetUnit(AdaptablePropertyDescriptorExtensions.WithDisplayName(PropertySetup.For(KLibProperties.GetInstance().GetProperty(KLibProperties.ListenerUpdateAfterDelay)), "Listener After Update Delay"), "ms");
			yield return AdaptablePropertyDescriptorExtensions.OnPropertyValueChanged(AdaptablePropertyDescriptorExtensions.WithDisplayName(PropertySetup.For(_properties.First((TelveVo.Create3D.IProperty x) => x.Name == "ShowDisplay")), "Show Display"), ShowDisplayChanged);
			yield return PropertyDescriptorMetadata.UseButton(PropertySetup.For("Edit VC Detectors", false), delegate
			{
				IoC.Get<ICollisionSettingsCommand>().IsOpen = true;
			});
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		private bool disposedValue;

		protected virtual void Dispose(bool disposing)
		{
			// `disposedValue` is set on the first call, so later calls do nothing.
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}
	}
}
