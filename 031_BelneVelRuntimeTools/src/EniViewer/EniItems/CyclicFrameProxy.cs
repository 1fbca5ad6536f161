/*
 * Wraps one CyclicFrame for the viewer. On first use it creates one FrameCommandProxy per command,
 * and it flattens their UI elements, in command order, into a single list for the owning
 * CyclicProxy.
 */
using System.Collections.Generic;
using System.Windows;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
	public class CyclicFrameProxy
	{
		private readonly CyclicProxy owner;
		private readonly CyclicFrame cyclicFrame;
		private readonly EniViewerViewModel root;
		private List<FrameCommandProxy> commands;

		internal CyclicProxy Owner
		{
			get
			{
				return this.owner;
			}
		}

		public CyclicFrameProxy(EniViewerViewModel root, CyclicProxy owner, CyclicFrame cyclicFrame)
		{
			this.owner = owner;
			this.cyclicFrame = cyclicFrame;
			this.root = root;
		}

		/// <summary>
		/// Built once on first access and cached, so repeated GetUIElements calls hand out the same
		/// proxy instances rather than new ones.
		/// </summary>
		private List<FrameCommandProxy> Commands
		{
			get
			{
				if (this.commands == null)
				{
					this.commands = new List<FrameCommandProxy>();
					foreach (FrameCommand command in this.cyclicFrame.Commands)
					{
						this.commands.Add(new FrameCommandProxy(this.root, this, command));
					}
				}

				return this.commands;
			}
		}

		public List<UIElement> GetUIElements()
		{
			var list = new List<UIElement>();
			foreach (FrameCommandProxy frameCommand in this.Commands)
			{
				list.AddRange(frameCommand.GetUIElements());
			}

			return list;
		}
	}
}
