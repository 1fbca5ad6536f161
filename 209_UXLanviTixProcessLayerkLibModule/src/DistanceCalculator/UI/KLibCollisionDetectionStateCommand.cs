/*
 * Provides a checkable action that switches kLib collision detection on and off, with the check
 * state stored in `KLibProperties`. When switched on, it attaches a scene-update handler, computes
 * the all-pairs distance, snapshots all simulation nodes and publishes a first result. Each scene
 * update then publishes a `CollisionMessage` and paints the two nodes in the record yellow. When
 * switched off, it detaches the handler, restores the saved materials and publishes a message
 * carrying a null record.
 */
using Caliburn.Micro;
using LANDALIA.klib.kgeo;
using UX.LanviTix.ProcessLayer.kLibModules.ActionProperties;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using LanviTix.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class KLibCollisionDetectionStateCommand : ActionItem
	{
		private readonly IDetectorManager _manager;

		private readonly IKLibDistanceCalculatorManager _distCalc;

		private readonly IApplication _application;

		private readonly IKLibScene _scene;

		private List<ISimNode> _allNodes;

		private IKLibCollisionDetector _dummyDetector;

		/// <summary>
		/// Holds node A, node B and the materials each had before being painted yellow, so they can
		/// be restored when the pair changes or detection is turned off.
		/// </summary>
		private (ISimNode, ISimNode, IMaterial, IMaterial) _lastRecord;

		public bool IsChecked
		{
			get
			{
				return KLibProperties.GetInstance().GetValue<bool>(KLibProperties.EnableDetectors, false);
			}
			set
			{
				// The executing and executed messages bracket the whole state change.
				base.EventMng.Publish(new ActionItemExecutingMessage(this));
				KLibProperties.GetInstance().SetValue(KLibProperties.EnableDetectors, value);
				_scene.Listener.SetAutoUpdate(value);
				if (value)
				{
					_scene.Listener.SceneUpdated += ShowMinDistanceAndHighlightCollision;
					_distCalc.CalculatorForAll.calcDistance();
					// The node list is a snapshot taken when detection is enabled. Components
					// added later are missing from it until detection is switched off and on
					// again.
					_allNodes = _application.World.Components.Select((ISimComponent x) => x.Nodes).SelectMany((IEnumerable<ISimNode> x) => x).ToList();
					ShowMinDistanceAndHighlightCollision(null, null);
				}
				else
				{
					_scene.Listener.SceneUpdated -= ShowMinDistanceAndHighlightCollision;
					if (_lastRecord.Item1 != null)
					{
						_lastRecord.Item1.Material = _lastRecord.Item3;
					}
					if (_lastRecord.Item2 != null)
					{
						_lastRecord.Item2.Material = _lastRecord.Item4;
					}
					_lastRecord = (null, null, null, null);
					ShowMinimumDistance(null);
				}
				base.EventMng.Publish(new ActionItemExecutedMessage(this));
			}
		}

		private void HighlightCollision(KLibCollisionRecord record)
		{
			// A previously highlighted node gets its saved material back only when it is no longer
			// the matching side of the new record.
			if (record.NodeA != _lastRecord.Item1 && _lastRecord.Item1 != null)
			{
				_lastRecord.Item1.Material = _lastRecord.Item3;
			}
			if (record.NodeB != _lastRecord.Item2 && _lastRecord.Item2 != null)
			{
				_lastRecord.Item2.Material = _lastRecord.Item4;
			}
			_lastRecord.Item1 = record.NodeA;
			_lastRecord.Item2 = record.NodeB;
			IMaterial material = IoC.Get<IApplication>().FindMaterial("#Yellow");
			if (record.NodeA != null)
			{
				// The material is saved only if the node is not already yellow. If node A is
				// highlighted on two updates in a row, the second update leaves the pre-highlight
				// material in place instead of saving yellow.
				if (record.NodeA.Material != material)
				{
					_lastRecord.Item3 = record.NodeA.Material;
				}
				record.NodeA.Material = material;
				// Custom inheritance makes the node use its own yellow material.
				record.NodeA.MaterialInheritance = MaterialInheritance.Custom;
			}
			if (record.NodeB != null)
			{
				if (record.NodeB.Material != material)
				{
					_lastRecord.Item4 = record.NodeB.Material;
				}
				record.NodeB.Material = material;
				record.NodeB.MaterialInheritance = MaterialInheritance.Custom;
			}
		}

		private void ShowMinDistanceAndHighlightCollision(object sender, EventArgs e)
		{
			// Returns early when the stored flag is off, so updates that arrive after detection is
			// disabled publish nothing.
			if (!KLibProperties.GetInstance().GetValue<bool>(KLibProperties.EnableDetectors, false))
			{
				return;
			}
			KLibCollisionRecord record = new KLibCollisionRecord(_distCalc.CalculatorForAll, _allNodes);
			ShowMinimumDistance(record);
			HighlightCollision(record);
		}

		private void ShowMinimumDistance(KLibCollisionRecord record)
		{
			// The detector is resolved once and reused as the sender of every message.
			_dummyDetector = _dummyDetector ?? IoC.Get<IKLibCollisionDetector>();
			// When called with null, the message carries a list holding one null record.
			IoC.Get<IEventAggregator>().Publish(new CollisionMessage(_dummyDetector, new List<ICollisionRecord> { record }));
		}

		private void OnLayoutClosing(object sender, LayoutClosingEventArgs args)
		{
			IsChecked = false;
		}
	}
}
