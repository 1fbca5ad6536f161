/*
 * Builds the tool panel out of Windows Forms ToolStrips: Support commands become image buttons,
 * and DropDown commands become split buttons holding their sub-commands. Each item keeps its
 * CommandInfo in Tag, and the click handlers read it back to run ExecuteCommand. UpdateItemStates
 * walks a bar, refreshes enabled and checked states, and sets each enabled split button's image
 * from one of its sub-items. Group items and adding items to other items are not supported.
 */
using Syritia.Components;
using Syritia.UIFramework;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.ToolPanel.Implementation
{
  class ToolStripPanelFactory : ToolPanelFactory<ToolStrip, ToolStripItem, ToolStripItem>
  {
    public ToolStripPanelFactory(ToolPanelControlBar toolPanelControl, int buttonSize)
      : base(toolPanelControl, buttonSize)
    {
    }

    protected override ToolStrip CreateBar()
    {
      ToolStrip bar = new ToolStrip();
      bar.Dock = DockStyle.Top;
      bar.GripStyle = ToolStripGripStyle.Hidden;
      // Icons are scaled to the panel button size.
      bar.ImageScalingSize = PanelButtonSize;
      bar.LayoutStyle = ToolStripLayoutStyle.Flow;
      bar.RenderMode = ToolStripRenderMode.System;
      return bar;
    }

    protected override ToolStripItem CreateBarItem(CommandInfo cmdInfo)
    {
      // Any command type other than Support and DropDown gives null.
      switch (cmdInfo.CommandType)
      {
        case CommandType.Support:
          return GetToolStripButton(cmdInfo);
        case CommandType.DropDown:
          return GetToolStripDropDown(cmdInfo);
        default:
          return null;
      }
    }

    protected override ToolStripItem CreateGroupItem()
    {
      throw new NotSupportedException();
    }

    private ToolStripItem GetToolStripDropDown(CommandInfo cmdInfo)
    {
      ToolStripSplitButton bar = new ToolStripSplitButton();
      bar.DisplayStyle = ToolStripItemDisplayStyle.Image;
      bar.Name = cmdInfo.SystemName;
      // Items are 4 pixels larger than the image in each dimension, e.g. 24×24 becomes 28×28.
      bar.Size = PanelButtonSize + new Size(4, 4);
      bar.Tag = cmdInfo;
      bar.Text = toolPanelControl.CommonResource.GetString(cmdInfo.DisplayName);
      bar.ToolTipText = toolPanelControl.CommonResource.GetString(cmdInfo.ToolTipText);

      if (cmdInfo.Icon != null)
      {
        bar.Image = cmdInfo.Icon.ToBitmap();
      }
      else
      {
        bar.DisplayStyle = ToolStripItemDisplayStyle.Text;
      }

      // The command must be a CollectionCommand, or the cast throws. A nested DropDown sub-command
      // recurses into a split button of its own.
      foreach (var subCmdInfo in ((CollectionCommand)cmdInfo.Command).SubCommandInfos)
      {
        // A sub-command of an unsupported type makes item null and is skipped.
        var item = CreateBarItem(subCmdInfo);
        if (item == null)
        {
          continue;
        }
        // Sub-items run through DropDownItemClicked instead; keeping ItemClick as well would
        // execute the command twice.
        item.Click -= new EventHandler(ItemClick);
        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        bar.DropDown.Items.Add(item);
      }

      // A drop-down with no usable sub-commands is dropped, just like an unsupported command.
      if (!bar.HasDropDownItems)
      {
        return null;
      }

      ((ToolStripDropDownMenu)bar.DropDown).ShowImageMargin = false;
      ((ToolStripDropDownMenu)bar.DropDown).ShowCheckMargin = false;
      bar.AutoSize = true;
      bar.AutoToolTip = true;

      // Clicking the button part opens the list rather than running a command, so commands run
      // only from list items.
      bar.ButtonClick += new EventHandler(DropDownBarButtonClick);
      bar.DropDownItemClicked += new ToolStripItemClickedEventHandler(DropDownItemClicked);

      return bar;
    }

    private static void DropDownBarButtonClick(object sender, EventArgs e)
    {
      var toolStripButton = sender as ToolStripSplitButton;
      if (toolStripButton == null)
      {
        return;
      }

      if (!(toolStripButton.Tag is CommandInfo))
      {
        return;
      }

      toolStripButton.ShowDropDown();
    }

    private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Items without a CommandInfo in Tag, such as separators, do nothing.
      var cmdInfo = e.ClickedItem.Tag as CommandInfo;
      if (cmdInfo != null)
      {
        ExecuteCommand(cmdInfo);
      }
    }

    private ToolStripButton GetToolStripButton(CommandInfo cmdInfo)
    {
      ToolStripButton item = new ToolStripButton(toolPanelControl.CommonResource.GetString(cmdInfo.DisplayName));
      item.DisplayStyle = ToolStripItemDisplayStyle.Image;
      item.Name = cmdInfo.SystemName;
      item.Size = PanelButtonSize + new Size(4, 4);
      item.Tag = cmdInfo;
      item.ToolTipText = toolPanelControl.CommonResource.GetString(cmdInfo.ToolTipText);
      item.Click += new EventHandler(ItemClick);

      if (cmdInfo.Icon != null)
      {
        // The icon is taken at the panel size before conversion, while the drop-down variant
        // converts the icon as it is.
        var baseSizedIcon = new Icon(cmdInfo.Icon, PanelButtonSize);
        item.Image = baseSizedIcon.ToBitmap();
      }
      else
      {
        item.DisplayStyle = ToolStripItemDisplayStyle.Text;
      }

      return item;
    }

    private void ItemClick(object sender, EventArgs e)
    {
      // Only ToolStripButton items are wired to this handler, so the cast holds for them.
      CommandInfo cmdInfo = (CommandInfo)((ToolStripButton)sender).Tag;
      ExecuteCommand(cmdInfo);
    }

    protected override void AddBarItem(ToolStrip bar, ToolStripItem item)
    {
      bar.Items.Add(item);
    }

    protected override void AddBarItem(ToolStripItem bar, ToolStripItem item)
    {
      throw new NotSupportedException();
    }

    protected override void AddBarSeperator(ToolStrip bar)
    {
      var seperator = new ToolStripSeparator();
      bar.Items.Add(seperator);
    }

    protected override void SetItemState(ToolStripItem item, CommandStates states)
    {
      // Only buttons carry a checked state, while every item gets its Enabled flag. For example,
      // Enabled|Checked gives an enabled, checked button.
      if (item is ToolStripButton)
      {
        (item as ToolStripButton).Checked = ((states & CommandStates.Checked) == CommandStates.Checked);
      }

      item.Enabled = ((states & CommandStates.Enabled) == CommandStates.Enabled);
    }

    protected override void UpdateItemStates(Control control)
    {
      // A split button's drop-down is itself a ToolStrip, which lets the method recurse into it.
      ToolStrip bar = control as ToolStrip;
      if (bar == null)
      {
        return;
      }

      foreach (ToolStripItem item in bar.Items)
      {
        var cmdInfo = item.Tag as CommandInfo;
        if (cmdInfo != null)
        {
          UpdateCommandState(cmdInfo, item);
          // Disabled split buttons keep their current image, and their sub-items are not
          // refreshed.
          if (item is ToolStripSplitButton && item.Enabled)
          {
            var dropDownItem = item as ToolStripSplitButton;
            UpdateItemStates(dropDownItem.DropDown);

            var dropDownChildren = dropDownItem.DropDown.Items;
            // The image comes from the first checked sub-button, else the first sub-item, else the
            // command's own icon, else the shared "NoIcon" icon.
            ToolStripItem activeItem = dropDownChildren.OfType<ToolStripButton>().FirstOrDefault(subItem => subItem.CheckState == CheckState.Checked);
            if (activeItem == null && dropDownChildren.Count > 0)
            {
              activeItem = dropDownChildren[0];
            }

            if (activeItem != null)
            {
              item.Image = activeItem.Image;
            }
            else if (cmdInfo.Icon != null)
            {
              item.Image = cmdInfo.Icon.ToBitmap();
            }
            else
            {
              item.Image = toolPanelControl.CommonResource.GetIcon("NoIcon").ToBitmap();
            }
          }
        }
      }
    }
  }
}
