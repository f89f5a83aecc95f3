using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolTip;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAnalysis.treeview.treeviewcontrol;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// A wrapper control around the Infragistics UltraExplorerBar to enforce the necessary
  /// UI behavior.
  /// </summary>
  public class UltraExplorerWrapper : UltraExplorerBar
  {
    /// <summary>
    /// Require the trace switch
    /// </summary>
    static TraceSwitch ts = new TraceSwitch("MethodExplorerControl", "MethodExplorerControl debugging");

    /// <summary>
    /// Stored here but never read back in this file; SetActiveItem only records it.
    /// </summary>
    UltraExplorerBarItem m_LastActiveItem;
    event UIUpdateHighlightEventHandler m_ChangeHighlightEvent;
    event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;
    private MethodExplorerControl m_MethodExplorerControlInst; 
    /// <summary>
    /// When true, OnItemCheckStateChanging lets the check-state change pass without firing the
    /// highlight event or cancelling, so programmatic changes do not loop back as user clicks.
    /// </summary>
    internal bool m_CalledFromInterface = false;
    private UltraToolTipManager m_ToolTip;

    /// <summary>
    /// Construct a new instance of the control
    /// </summary>
    public UltraExplorerWrapper()
    {

      // Set UI behavior for Explorer Bar
      // Style
      this.Style = UltraExplorerBarStyle.VisualStudio2005Toolbox;
      this.ViewStyle = UltraExplorerBarViewStyle.VisualStudio2005;
      // Behavior
      // Context Menu - Suppress built in menu
      this.ShowDefaultContextMenu = false;
      // Item Setting - items cannot be dragged
      this.ItemSettings.AllowDragMove = ItemDragStyle.None;
      this.ItemSettings.AllowDragCopy = ItemDragStyle.None;
      // Group Setting - lock down groups so they can't be dragged
      this.GroupSettings.AllowDrag = DefaultableBoolean.False;
      // Item Setting - hot tracking
      this.ItemSettings.HotTracking = DefaultableBoolean.False;

      // Set the transparent color magenta, it's a small bitmap
      this.ImageTransparentColor = Color.Magenta;

      // One tooltip manager is shared by every item and group; each hover replaces its text on
      // this control rather than on a single element.
      m_ToolTip = new UltraToolTipManager();
      m_ToolTip.DisplayStyle = ToolTipDisplayStyle.Standard;
    }

    /// <summary>
    /// Get a particular item from this control by ItemID, note
    /// that itemIDs are converted to keys then fetched from this control
    /// </summary>
    /// <param name="itemID">An itemID from the method explorer type system</param>
    /// <returns>An Infragistics item that is identified by the itemID</returns>
    internal UltraExplorerBarItem GetItemByItemID(int itemID)
    {
      // Items and groups are keyed by the base-10 text of their ItemID, so item 42 has key "42";
      // AddItemToExplorer and AddGroupToExplorer must build keys the same way or lookups will
      // miss.
      string key = Convert.ToString(itemID, 10);
      UltraExplorerBarItem foundItem = this.GetItemByKey(key);
      return foundItem;
    }

    /// <summary>
    /// Set the most recently active item - note that this information is no
    /// longer used.
    /// </summary>
    /// <param name="lastActiveItem"></param>
    internal void SetActiveItem(UltraExplorerBarItem lastActiveItem)
    {
      m_LastActiveItem = lastActiveItem;
    }

    /// <summary>
    /// Set the instance that uses this control - note that this is necessary
    /// so the proper method explorer control can be told to fire events.
    /// </summary>
    /// <param name="methodExpInst">The owner of this control.</param>
    internal void SetInstance(MethodExplorerControl methodExpInst)
    {
      m_MethodExplorerControlInst = methodExpInst;
    }
    /// <summary>
    /// Set the event that will be called to highlight an item - note that this 
    /// is necessary because direct events cannot be interecepted as necessary
    /// because of sender need.
    /// </summary>
    /// <param name="changeHighlightEvent">The event that will be fired to change highlights</param>
    internal void SetHighlightEvent(UIUpdateHighlightEventHandler changeHighlightEvent)
    {
      m_ChangeHighlightEvent = changeHighlightEvent;
    }

    /// <summary>
    /// Set the event that will be called to show the context menu - note that this 
    /// is necessary because direct events cannot be interecepted as necessary
    /// because of sender need.
    /// </summary>
    /// <param name="showContextMenuEvent">The event that will be fired to show the context menu</param>
    internal void SetShowContextMenuEvent(UIUpdateContextMenuEventHandler showContextMenuEvent)
    {
      m_ShowContextMenuEvent = showContextMenuEvent;
    }

    /// <summary>
    /// Add an item to the passed item collection - note that without this routine
    /// items would be added in display order, in this case we have to properly
    /// order them so sorting will be preserved as well as primary display order
    /// </summary>
    /// <param name="dataItem">IDataItem associated with the item being added.</param>
    /// <param name="itemsCollection">Collection this item is to be added to.</param>
    /// <param name="itemText">Text to be associated with this item</param>
    /// <returns>The reference to the newly added item</returns>
    internal UltraExplorerBarItem AddItemToExplorer(IDataItem dataItem, UltraExplorerBarItemsCollection itemsCollection, String itemText)
    {
      try
      {
        // Trace output appears only when the "MethodExplorerControl" switch is set to Info or
        // higher.
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Convert object ID to a string to act as key
        string key = Convert.ToString(dataItem.ItemID, 10);
        // Items must be entered from less desireable to desireable - note that the less desireable
        // are closer to the top.
        int iCount = itemsCollection.Count;
        // An empty collection has nothing to compare against, so the item goes straight to the
        // end.
        if (iCount == 0)
        {
          // Anything goes at this pount becuase the collection is empty
          return itemsCollection.Add(key, itemText);
        }
        // The collection is not empty
        // Test if this new item is more than the existing item, we will only want to insert at this point or lower
        // because the inserted items are less desireable than the existing items they're above.
        for (int index = iCount - 1; index >= 0; index--)
        {
          // Every existing item's Tag must hold an IDataItem; a null Tag is passed to Order
          // unchanged.
          IDataItem itemCollectionItem = itemsCollection[index].Tag as IDataItem;
          // The scan runs from bottom to top and stops at the first existing item that ranks
          // first. With existing A,B,C and only A ranking first, the new item goes in at index 1,
          // just below A.
          if (dataItem.Order(itemCollectionItem) == ItemOrder.LowerFirstSpecific)
          {
            // Ok, the new item is less than the existing one, insert it AFTER the 
            // current item, this is where it belongs
            return itemsCollection.Insert(index + 1, key, itemText);
          }
        }
        // we didn't find anything that was higher than this item, it is the lowest item
        // in the control
        return itemsCollection.Insert(0, key, itemText);
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    /// Add an item to the passed item collection - note that without this routine
    /// items would be added in display order, in this case we have to properly
    /// order them so sorting will be preserved as well as primary display order
    /// </summary>
    /// <param name="dataItem">IDataItem associated with the item being added.</param>
    /// <param name="groupsCollection">Collection this item is to be added to.</param>
    /// <param name="itemText">Text to be associated with this item</param>
    /// <returns>The reference to the newly added item</returns>
    internal UltraExplorerBarGroup AddGroupToExplorer(IDataItem dataItem, UltraExplorerBarGroupsCollection groupsCollection, String itemText)
    {
      // Same ordering rule as AddItemToExplorer, applied to groups instead of items.
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Convert object ID to a string to act as key
        string key = Convert.ToString(dataItem.ItemID, 10);
        // Items must be entered from less desireable to desireable - note that the less desireable
        // are closer to the top.
        int iCount = groupsCollection.Count;
        if (iCount == 0)
        {
          // Anything goes at this pount becuase the collection is empty
          return groupsCollection.Add(key, itemText);
        }
        // The collection is not empty
        // Test if this new item is more than the existing item, we will only want to insert at this point or lower
        // because the inserted items are less desireable than the existing items they're above.
        for (int index = iCount - 1; index >= 0; index--)
        {
          IDataItem itemCollectionItem = groupsCollection[index].Tag as IDataItem;
          // Groups are ranked by their Tag IDataItem exactly as items are, so the groups keep
          // their sort order too.
          if (dataItem.Order(itemCollectionItem) == ItemOrder.LowerFirstSpecific)
          {
            // Ok, the new item is less than the existing one, insert it AFTER the 
            // current item, this is where it belongs
            return groupsCollection.Insert(index + 1, key, itemText);
          }
        }
        // we didn't find anything that was higher than this item, it is the lowest item
        // in the control
        return groupsCollection.Insert(0, key, itemText);
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    /// Handle changing the highlight in a very special way, i.e. don't allow
    /// the user to change anything to be checked, check some things so the parameter 
    /// sets are updated, and if everything is in order fire the event to change
    /// the highlight
    /// </summary>
    /// <param name="e">Arguments passed in.</param>
    protected override void OnItemCheckStateChanging(CancelableItemEventArgs e)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Only fire events for externally generated events
        if (!m_CalledFromInterface)
        {
          // If no modifier key is down fire the event to change the 
          // highlight, otherwise the CheckState cannot change
          if (Control.ModifierKeys == 0)
          {
            // Obtain the dataItem
            IDataItem dataItem = e.Item.Tag as IDataItem;
            // Obtain the item ID
            int itemID = dataItem.ItemID;
            UIUpdateHighlightEventArgs args = new UIUpdateHighlightEventArgs(itemID);
            // The owning MethodExplorerControl is passed as the sender so listeners see it rather
            // than this bar; SetInstance must be called first.
            EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, m_MethodExplorerControlInst, args);
          }
          else
          {
            e.Cancel = true;
          }
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    protected override void OnMouseEnterElement(UIElementEventArgs e)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // Item and group elements are tested separately; an element that is neither leaves the
        // tooltip as it was.
        if (e.Element is ItemUIElement)
        {
          // Make sure we are looking at the control of interest
          ItemUIElement itemUIElement = e.Element as ItemUIElement;
          // Get the IDataItem that is carried by the Tag
          IDataItem dataItem = itemUIElement.Item.Tag as IDataItem;
          // Only Error and Warning set a tooltip here; any other status keeps whatever text is
          // already showing.
          if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Error)
          {
            UIControlUtilities.SetToolTip(m_ToolTip, this, treeresource.ErrorTooltip);
          }
          else if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Warning)
          {
            UIControlUtilities.SetToolTip(m_ToolTip, this, treeresource.ChangeTooltip);
          }
        }
        if (e.Element is GroupUIElement)
        {
          // Make sure we are looking at the control of interest
          GroupUIElement groupUIElement = e.Element as GroupUIElement;
          DisplayToolTipOnGroup(groupUIElement.Group);
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    internal void DisplayToolTipOnGroup(UltraExplorerBarGroup group)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        // Tha tool tip needs to contain some text information explictly
        bool error = false;
        // Error outranks Warning: the whole group is scanned for an error before any warning is
        // checked.
        for (int itemIdx = 0; itemIdx < group.Items.Count; itemIdx++)
        {
          IDataItem dataItem = group.Items[itemIdx].Tag as IDataItem;
          if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Error)
          {
            error = true;
          }
        }
        if(error)
        {
          // Need to set error tooltip flag
          UIControlUtilities.SetToolTip(m_ToolTip, this, treeresource.ErrorTooltip);
        }
        else
        {
          // Know you determine if there was an error from the above evaluation "error"
          bool warn = false;
          for (int itemIdx = 0; itemIdx < group.Items.Count; itemIdx++)
          {
            IDataItem dataItem = group.Items[itemIdx].Tag as IDataItem;
            if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Warning)
            {
              warn = true;
              UIControlUtilities.SetToolTip(m_ToolTip, this, treeresource.ChangeTooltip);
              break;
            }
          }
          if (!warn)
          {
            // An empty string clears the group tooltip when no item needs attention.
            UIControlUtilities.SetToolTip(m_ToolTip, this, "");
          }
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    /// Clear the tooltips from the control
    /// </summary>
    /// <param name="e">The arguments from the event.</param>
    protected override void OnMouseLeaveElement(UIElementEventArgs e)
    {
      if (e.Element is ItemUIElement || e.Element is GroupUIElement)
      {
        UIControlUtilities.SetToolTip(m_ToolTip, this, "");
      }
    }

    /// <summary>
    /// Intercept the mouse click events for this control
    /// </summary>
    /// <param name="e">The arguments from the mouse click event</param>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // A left click changes the highlight only when no modifier is held, which matches the
        // check-state rule above.
        if (e.Button == MouseButtons.Left && (Control.ModifierKeys == Keys.None ))
        {
          // Get the item in question, if any, that was clicked
          UltraExplorerBarItem foundItem = this.ItemFromPoint(e.Location);
          // Not all areas of the control yield an object to modify
          if (foundItem != null)
          {
            IDataItem dataItem = foundItem.Tag as IDataItem;
            int itemID = dataItem.ItemID;
            UIUpdateHighlightEventArgs args = new UIUpdateHighlightEventArgs(itemID);
            EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, m_MethodExplorerControlInst, args);
          }
        }
        // Right clicks with Ctrl and/or Shift held do nothing here; Alt alone is still allowed.
        // Non-right clicks fall to the else below, so a plain left click reaches the base handler
        // too.
        if (e.Button == MouseButtons.Right)
        {
          // Only trigger this behavior if neither Control nor Shift is depressed
          if (Control.ModifierKeys != Keys.Control && Control.ModifierKeys != Keys.Shift && Control.ModifierKeys != (Keys.Shift|Keys.Control))
          {
            // Get the item in question, if any, that was clicked
            UltraExplorerBarItem foundItem = this.ItemFromPoint(e.Location);
            // Not all areas of the control yield an object to modify
            if (foundItem != null)
            {
              IDataItem dataItem = foundItem.Tag as IDataItem;
              // If we right click on an item that is highlighted, then we need to keep that
              // highlight set, only if we right click on something that is not highlighted
              // then we need to change the highlight
              if (!dataItem.DisplayPreferences.Highlighted)
              {
                // Highlight the item clicked
                UIUpdateHighlightEventArgs args = new UIUpdateHighlightEventArgs(dataItem.ItemID);
                EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, m_MethodExplorerControlInst, args);
                // Show the context menu for the highlight
                UIDisplayContextMenuEventArgs args2 = new UIDisplayContextMenuEventArgs(ContextMenuLocation.MethodExplorerNode, dataItem, null);
                EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, m_MethodExplorerControlInst, args2);
              }
              else
              {
                UIDisplayContextMenuEventArgs args2 = new UIDisplayContextMenuEventArgs(ContextMenuLocation.MethodExplorerNode, dataItem, null);
                EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, m_MethodExplorerControlInst, args2);
              }
            }
            else
            {
              // Show the special context menu for the method explorer
              UIDisplayContextMenuEventArgs args = new UIDisplayContextMenuEventArgs(ContextMenuLocation.MethodExplorerSubstrateArea, null, null);
              EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, m_MethodExplorerControlInst, args);
            }
          }
        }
        else
        {
          base.OnMouseClick(e);	
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    internal void DisplayIconOnGroup(UltraExplorerBarGroup group)
    {
      try
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        bool error = false;
        // Same order of precedence as DisplayToolTipOnGroup: an error icon beats a change icon,
        // and no status clears the header image.
        for (int itemIdx = 0; itemIdx < group.Items.Count; itemIdx++)
        {
          IDataItem dataItem = group.Items[itemIdx].Tag as IDataItem;
          if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Error)
          {
            error = true;
          }
        }

        if (error)
        {
          System.Drawing.Icon errorIcon = Properties.Resources.erroricon;
          group.Settings.AppearancesSmall.HeaderAppearance.Image = errorIcon.ToBitmap();
        }
        else
        {
          // Know you determine if there was an error from the above evaluation "error"
          bool warn = false;
          System.Drawing.Icon warnIcon = Properties.Resources.changeicon;
          Bitmap bitMap = warnIcon.ToBitmap();
          for (int itemIdx = 0; itemIdx < group.Items.Count; itemIdx++)
          {
            IDataItem dataItem = group.Items[itemIdx].Tag as IDataItem;
            if (dataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Warning)
            {
              warn = true;
              group.Settings.AppearancesSmall.HeaderAppearance.Image = bitMap;
              break;
            }
          }
          if (!warn)
          {
            group.Settings.AppearancesSmall.HeaderAppearance.Image = null;
          }
        }
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    protected override void OnGroupCollapsed(GroupEventArgs e)
    {
      // The icon is set on collapse so the header still shows the status of its hidden items.
      DisplayIconOnGroup(e.Group);
      base.OnGroupCollapsed(e);
    }

    protected override void OnGroupExpanded(GroupEventArgs e)
    {
      try
      {
        // Pencil in fix for selction not getting to where it's supposed to be after an expansion has taken
        // place.
        if (e.Group.Expanded)
        {
          e.Group.EnsureGroupInView();
        }
                // An expanded group shows its items' own icons, so the header icon is cleared. Any
                // exception thrown here is swallowed, so the bar stays usable.
                e.Group.Settings.AppearancesSmall.HeaderAppearance.Image = null; 
                base.OnGroupExpanded(e);
            }
            catch
            {
            }
        }
    }
}
