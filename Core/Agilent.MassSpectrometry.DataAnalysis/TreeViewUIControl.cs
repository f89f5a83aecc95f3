/*
 * Shows data items as a checkbox tree in an UltraTreeWrapper, with a drop-down docked above it
 * that picks whether items are organized by sample or by item type. Callers push changes through
 * IUIUpdateDisplay: AddItem and UpdateItem find or create the node, queue a DataAction in the
 * StateOfNode kept in the node's Tag and mark that state dirty. UpdateNodeOnEvent later replays
 * the queued actions through UpdateState, which sets highlight colors, the check box, the text,
 * the colored trace icon, the anchor icon and the purity icon. Pause and Resume bracket a batch of
 * updates: Resume replays dirty visible nodes, collapses unmarked subtrees that show nothing, and
 * scrolls to the first node added after Pause. Chromatogram and spectrum anchors are tracked in
 * internal node fields, and the anchor icon is drawn on the highest collapsed ancestor so it stays
 * visible.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Infragistics.Win.UltraWinTree;
using System.Runtime.Versioning;
using System.Security;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for TreeViewUIControl.
    /// </summary>
	public class TreeViewUIControl : UserControl, IUIUpdateDisplay, IUIViewDisplay, IDisposable
	{
        /// <summary>
        /// Created in Init, which the constructor calls, so it exists before any handler
        /// subscribes; every node lookup, StateOfNode lookup and event delegate goes through it.
        /// </summary>
        private UltraTreeWrapper	m_UltraTreeWrapper;
		/// <summary>
		/// Set by Dispose once Cleanup has finished; AddItem, UpdateItem, DeleteItem and
		/// ExpandAllSubnodes check it through Disposed and throw ObjectDisposedException when it is
		/// true.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Holds the StateOfNode built by the latest AddItem call; each add replaces it, while
		/// every node keeps its own state through its Tag.
		/// </summary>
		private StateOfNode			m_State;

        /// <summary>
        /// The node last made active by a highlight that came from elsewhere.
        /// </summary>
        private UltraTreeNode		m_LastActiveNode;
        /// <summary>
        /// Loaded from resources on first use with magenta made transparent, then reused by every
        /// node that shows the icon.
        /// </summary>
        private Bitmap				m_AnchorBitmap;
        private Bitmap				m_PurityPass;
        private Bitmap				m_PurityFail;
        private Bitmap				m_PurityCannotMeasure;

        /// <summary>
        /// Node that currently shows the chromatogram anchor icon; this may be a collapsed ancestor
        /// of the anchored node rather than the node itself, and it is null once the icon is
        /// erased.
        /// </summary>
        internal UltraTreeNode            m_ChromAnchorNodeIconDrawn;
        /// <summary>
        /// Node whose chromatogram item is anchored, set by AddItem and ProcessAnchoredTrue and
        /// cleared when an update removes the anchor.
        /// </summary>
        internal UltraTreeNode            m_ChromAnchorNode;
        /// <summary>
        /// Set alongside m_ChromAnchorNode when an anchored chromatogram is added.
        /// </summary>
        internal UltraTreeNode            m_ChromNodeTobeAnchored;
        internal UltraTreeNode            m_SpecNodeTobeAnchored;
        /// <summary>
        /// Spectrum counterpart of m_ChromAnchorNodeIconDrawn; ProcessAnchoredTrue does not record
        /// it on a node that already shows the chromatogram anchor.
        /// </summary>
        internal UltraTreeNode            m_SpecAnchorNodeIconDrawn;
        internal UltraTreeNode            m_SpecAnchorNode;

        /// <summary>
        /// Backing delegates for the public events; each accessor hands the combined delegate to
        /// the wrapper after it changes.
        /// </summary>
        private event UIUpdateHighlightEventHandler	m_ChangeHighlightEvent;
        private event UIUpdateHighlightManyEventHandler m_ChangeHighlightManyEvent;
        private event UIUpdateMarkEventHandler		m_ChangeMarkEvent;
        private event UIUpdateDeleteEventHandler	m_DeleteEvent;
        private event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;

        // Organization Mode
        private DataView			m_OrganizationMode = DataView.Sample;
        /// <summary>
        /// Its item order, Sample at index 0 and ItemType at index 1, must match the switch in the
        /// SelectedIndexChanged handler.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboBoxOrganizationMode;

        /// <summary>
        /// Recolored trace icons keyed by color, so each color is recolored only once per control
        /// and its bitmap is shared by all nodes of that color.
        /// </summary>
        private Dictionary<Color, Bitmap> m_ChromTable = null;
        private Dictionary<Color, Bitmap> m_SpecTable = null;
        /// <summary>
        /// Item IDs, as invariant decimal text, seen by AddItem or UpdateItem since the last Pause;
        /// Resume uses only the keys and reads the current check status from each node's state.
        /// </summary>
        private Dictionary<String, CheckMarkStatus> m_TreeViewState = null;
        // Chromatogram Anchor Flag
        internal bool m_AnchoredChromMode = false;

        // Spectrum Anchor Flag
        internal bool m_AnchoredSpecMode = false;

        // Pause / Resume related variables
        bool m_FlagPauseCalled = false;
        /// <summary>
        /// Set by the first AddItem after Pause; Resume scrolls it into view.
        /// </summary>
        internal UltraTreeNode m_FirstAddedNodeAfterPause = null;
        internal bool m_OnPaintCalledFromResume = false;

        /// <summary>
        /// True once an add has happened after Pause; it guards Resume's use of
        /// m_FirstAddedNodeAfterPause and is cleared after the scroll.
        /// </summary>
        private bool m_AddCalled = false;
        
        /// <summary>
        /// Held under a lock on the instance, the same lock Dispose takes; unlike the other events
        /// it is not handed to the wrapper.
        /// </summary>
        private UIUpdateHighlightPeaksEventHandler m_ChangeHighlightPeaksEvent;
        
        /// <summary>
        /// Shared by all instances; its verbose level gates the start and finish trace lines, and
        /// its error level gates the CollapseAll failure log in Resume.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TreeView", "TreeViewUIControl debugging");
		
        /// <summary>
        /// After each add or remove the wrapper receives the whole combined delegate, so it always
        /// holds the current handler list; removing the last handler passes it null.
        /// </summary>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent
        {
            add
            {
                this.m_ChangeHighlightEvent += value;
                this.m_UltraTreeWrapper.SetHighlightEvent(this.m_ChangeHighlightEvent);
            }
            remove
            {
                this.m_ChangeHighlightEvent -= value;
                this.m_UltraTreeWrapper.SetHighlightEvent(this.m_ChangeHighlightEvent);
            }
        }

        /// <summary>
        /// Same forwarding pattern as ChangeHighlightEvent, for highlights that cover many items.
        /// </summary>
        public event UIUpdateHighlightManyEventHandler ChangeHighlightManyEvent
        {
            add
            {
                this.m_ChangeHighlightManyEvent += value;
                this.m_UltraTreeWrapper.SetHighlightManyEvent(this.m_ChangeHighlightManyEvent);
            }
            remove
            {
                this.m_ChangeHighlightManyEvent -= value;
                this.m_UltraTreeWrapper.SetHighlightManyEvent(this.m_ChangeHighlightManyEvent);
            }
        }
        /// <summary>
        /// Forwards check mark handlers to the wrapper the same way.
        /// </summary>
        public event UIUpdateMarkEventHandler ChangeMarkEvent
        {
            add
            {
                this.m_ChangeMarkEvent += value;
                this.m_UltraTreeWrapper.SetMarkEvent(this.m_ChangeMarkEvent);
            }
            remove
            {
                this.m_ChangeMarkEvent -= value;
                this.m_UltraTreeWrapper.SetMarkEvent(this.m_ChangeMarkEvent);
            }
        }


        /// <summary>
        /// Forwards delete handlers to the wrapper the same way.
        /// </summary>
        public event UIUpdateDeleteEventHandler DeleteEvent
        {
            add
            {
                this.m_DeleteEvent += value;
                this.m_UltraTreeWrapper.SetDeleteEvent(this.m_DeleteEvent);
            }
            remove
            {
                this.m_DeleteEvent -= value;
                this.m_UltraTreeWrapper.SetDeleteEvent(this.m_DeleteEvent);
            }
        }

        /// <summary>
        /// Forwards context menu handlers to the wrapper the same way.
        /// </summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent
        {
            add
            {
                this.m_ShowContextMenuEvent += value;
                this.m_UltraTreeWrapper.SetShowContextMenuEvent(this.m_ShowContextMenuEvent);
            }
            remove
            {
                this.m_ShowContextMenuEvent -= value;
                this.m_UltraTreeWrapper.SetShowContextMenuEvent(this.m_ShowContextMenuEvent);
            }
        }

        public TreeViewUIControl()
        {
            // Init must run before any event accessor, since every accessor calls into the wrapper
            // it creates; ResizeRedraw makes the control repaint whenever its size changes.
            Init();
            ResizeRedraw = true;
        }

        protected bool Disposed
        {
            get { return this.disposed; }
        }

        // Exposing the Tree View Object for Testing
        public UltraTreeWrapper TreeObjectForTesting
        {
            get
            {
                return this.m_UltraTreeWrapper;
            }
        }
        #region Dispose

        public void Dispose()
        {
            // Cleanup runs once, under a lock on the instance, and the finalizer is then
            // suppressed.
            lock (this)
            {
                // A second call finds disposed already true and does nothing, so the wrapper is
                // disposed at most once through this path.
                if (!disposed)
                {
                    this.Cleanup();
                    this.disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }// Dispose method


        /// <summary>
        /// The wrapper is disposed first; a Win32Exception or any other exception there is only
        /// traced, so the event delegates, icon caches and base control are still released.
        /// </summary>
        protected virtual void Cleanup()
        {
            // Release any large managed objects referenced by this object.
            // These objects might be part of a graph of objects, and removing
            // the references to them at this point should eliminate the
            // entire graph.
            try
            {
                m_UltraTreeWrapper.Dispose();
            }
            catch (Win32Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // A failure in this block is traced and rethrown, so Dispose leaves disposed false and
            // a later Dispose call runs Cleanup again.
            try
            {
                m_ChangeHighlightEvent = null;
                m_ChangeMarkEvent = null;
                m_DeleteEvent = null;
                m_ChangeHighlightManyEvent = null;
                m_ShowContextMenuEvent = null;
                m_ChromTable = null;
                m_SpecTable = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                throw ;
            }
        }



        ~TreeViewUIControl()
        {
            // Cleanup disposes the wrapper and the base control, which belong to the UI thread, so
            // only Dispose runs it; the finalizer thread leaves them to their own finalizers.
        }
        #endregion Dispose



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //					
            // TreeViewUIControl
            // 
            this.Name = "TreeViewUIControl";
        }

        /// <summary>
        /// Builds the tree and the mode drop-down and empties the delegates, icon caches and
        /// check-state map; calling it again replaces the wrapper and the drop-down.
        /// </summary>
        public void Init()
        {
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Initializing the component", Tm.Start);            
            m_UltraTreeWrapper = new UltraTreeWrapper();

            m_UltraTreeWrapper.Parent = this;
            m_UltraTreeWrapper.SetInstance(this);
            m_AnchorBitmap = null;
            m_PurityCannotMeasure = null;
            m_PurityFail = null;
            m_PurityPass = null;
            // Every node starts with a check box; ChangeCheckMark switches single nodes to the
            // standard style when marking is not available.
            this.m_UltraTreeWrapper.Override.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.m_UltraTreeWrapper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_UltraTreeWrapper.ExpansionIndicatorColor = System.Drawing.Color.Black;
            this.m_UltraTreeWrapper.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;

            // Organization mode combo box control
            m_ComboBoxOrganizationMode = new System.Windows.Forms.ComboBox();
            this.m_ComboBoxOrganizationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxOrganizationMode.Parent = this;
            this.m_ComboBoxOrganizationMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_ComboBoxOrganizationMode.Items.Add(BaseUtilities.GetEnumString(DataView.Sample, true));
            this.m_ComboBoxOrganizationMode.Items.Add(BaseUtilities.GetEnumString(DataView.ItemType, true));
            // Selecting index 0 before the handler is attached means the initial selection raises
            // no OrganizationChangedEvent.
            this.m_ComboBoxOrganizationMode.SelectedIndex = 0;
            this.m_OrganizationMode = DataView.Sample;
            this.m_ComboBoxOrganizationMode.SelectedIndexChanged += new EventHandler(this.m_ComboBoxOrganizationMode_SelectedIndexChanged);

            m_ChangeHighlightEvent = null;
            m_ChangeMarkEvent = null;
            m_DeleteEvent = null;
            m_ChangeHighlightManyEvent = null;
            m_ShowContextMenuEvent = null;

            // Intialize the Chromatogram and Spectrum Dictionaries
            m_ChromTable = new Dictionary<Color, Bitmap>();
            m_SpecTable = new Dictionary<Color, Bitmap>();
            // Initialize The Collection for Tracking Node and its Attributes For Pause Mode            
            m_TreeViewState = new Dictionary<String, CheckMarkStatus>();
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Initializing the component", Tm.Finish);
        }


        /// <summary>
        /// To set or reset the state of mark check box 
        /// we need to set this check variable as true
        /// to distinguish the call from that on user interkation
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="bMarkState"></param>
		private void SetMarkState(ref UltraTreeNode treeNode, bool bMarkState)
		{
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function SetMarkState", Tm.Start);
			// Only Checked or Unchecked is ever written, and ChangeCheckMark calls this only when
			// the node's state differs from the wanted one.
			m_UltraTreeWrapper.CalledFromInterface = true;

			if (bMarkState)
				treeNode.CheckedState = CheckState.Checked;
			else 
				treeNode.CheckedState = CheckState.Unchecked;

			m_UltraTreeWrapper.CalledFromInterface = false;
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function SetMarkState", Tm.Finish);
		}

        /// <summary>
        /// To set or reset the highlight state of a tree node
        /// The highlighted nodes in the uitree are the nodes that are
        /// color coded 
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="treeNode"></param>

        private void SetLeftImageForNode(IDataItem dataItem, ref UltraTreeNode treeNode)
        {
            // Left images are cleared first, so the repeated calls from Add, UpdateColor,
            // UpdateSettingsFile and PurityIcons rebuild the icons instead of stacking them.
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::SetLeftImageForNode", Tm.Start);
                treeNode.LeftImages.Clear();
                IDisplayPreferences preferences = dataItem.DisplayPreferences;

                // For Spectrum and Plot Item
                if (dataItem.ItemType == ItemType.Spectrum)
                {
                    Bitmap tempImageForNode;
                    // On the first use of a color, a copy of the resource icon has every pixel
                    // that is not opaque white set to PrimaryColor; a second red spectrum then
                    // reuses the bitmap the first one built.
                    if (!m_SpecTable.ContainsKey(preferences.PrimaryColor))
                    {
                        Bitmap tempImageFromResource = Properties.Resources.spectrumSimplified;
                        tempImageForNode = new Bitmap(tempImageFromResource);
                        // The center color i.e. black needs to set as color for trace selected by the user
                        for (int i = 0; i < tempImageFromResource.Height; i++)
                        {
                            for (int j = 0; j < tempImageFromResource.Width; j++)
                            {
                                if (tempImageForNode.GetPixel(i, j) != Color.FromArgb(255, 255, 255))
                                {
                                    tempImageForNode.SetPixel(i, j, preferences.PrimaryColor);
                                }
                            }
                        }

                        m_SpecTable.Add(preferences.PrimaryColor, tempImageForNode);
                    }
                    else
                    {
                        tempImageForNode = m_SpecTable[preferences.PrimaryColor];
                    }
                    // The cached bitmap instance itself is added, so every node of the same color
                    // shares one image.
                    treeNode.LeftImages.Add(tempImageForNode);
                }
                else if (dataItem.ItemType == ItemType.Chromatogram)
                {
                    Bitmap tempImageForNode;
                    // Chromatograms use their own cache and base icon, so a spectrum and a
                    // chromatogram with the same color still get different images.
                    if (!m_ChromTable.ContainsKey(preferences.PrimaryColor))
                    {
                        Bitmap tempImageFromResource = Properties.Resources.chromatogramSimplified;
                        tempImageForNode = new Bitmap(tempImageFromResource);
                        // The center color i.e. black needs to set as color for trace selected by the user
                        for (int i = 0; i < tempImageFromResource.Height; i++)
                        {
                            for (int j = 0; j < tempImageFromResource.Width; j++)
                            {
                                if (tempImageForNode.GetPixel(i, j) != Color.FromArgb(255, 255, 255))
                                {
                                    tempImageForNode.SetPixel(i, j, preferences.PrimaryColor);
                                }
                            }
                        }

                        m_ChromTable.Add(preferences.PrimaryColor, tempImageForNode);
                    }
                    else
                    {
                        tempImageForNode = m_ChromTable[preferences.PrimaryColor];
                    }
                    treeNode.LeftImages.Add(tempImageForNode);
                }

                // Add Method and Edit Data ICON For Node
                if (dataItem.ItemType == ItemType.AppSettingsImage && dataItem.ItemGroup == ItemGroup.EditData)
                {
                    treeNode.LeftImages.Add(Properties.Resources.appsettingNode);
                }
                else if (dataItem.ItemType == ItemType.AppSettingsImage && dataItem.ItemGroup == ItemGroup.Method)
                {
                    treeNode.LeftImages.Add(Properties.Resources.methodNode);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function SetMarkState", Tm.Finish);
            }
        }


        /// <summary>
        /// Anchor Flag variable Creation
        /// </summary>
        /// <returns></returns>
        private Bitmap GetAnchorIcon()
        {
            // Loaded on the first call with magenta made transparent; later calls return the same
            // bitmap.
            if (this.m_AnchorBitmap == null)
            {
                m_AnchorBitmap = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Anchor;
                m_AnchorBitmap.MakeTransparent(System.Drawing.Color.Magenta);
            }
            return m_AnchorBitmap;
        }

        /// <summary>
        /// Same lazy load and reuse as GetAnchorIcon, for the cannot-measure purity icon.
        /// </summary>
        private Bitmap GetPurityCannotMeasureIcon()
        {
            if (m_PurityCannotMeasure == null)
            {
                m_PurityCannotMeasure = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PurityNotCalc;
                m_PurityCannotMeasure.MakeTransparent(System.Drawing.Color.Magenta);
            }
            return m_PurityCannotMeasure;
        }

        /// <summary>
        /// Lazy load of the purity pass icon, cached like the others.
        /// </summary>
        private Bitmap GetPurityPassIcon()
        {
            if (m_PurityPass == null)
            {
                m_PurityPass = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PurityAbove;
                m_PurityPass.MakeTransparent(System.Drawing.Color.Magenta);
            }
            return m_PurityPass;
        }

        /// <summary>
        /// Lazy load of the purity fail icon, cached like the others.
        /// </summary>
        private Bitmap GetPurityFailIcon()
        {
            if (m_PurityFail == null)
            {
                m_PurityFail = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PurityBelow;
                m_PurityFail.MakeTransparent(System.Drawing.Color.Magenta);
            }
            return m_PurityFail;
        }

        /// <summary>
        /// Sets the node's right images and reports the node now showing the anchor through the out
        /// parameter. The icon is added only when both showAnchoredFlag and mode are true;
        /// otherwise the node is left with no right images and the out value is null. Callers erase
        /// an anchor by passing an IconDrawn field both as the node and as the out target with
        /// showAnchoredFlag false, which clears that node and sets the field to null.
        /// </summary>
        internal void ForceAnchorOnItem(UltraTreeNode treeNode, bool showAnchoredFlag, bool mode, out UltraTreeNode anchoredNode)
        {
            // A null node clears nothing and only sets the out value to null.
            if (treeNode == null)
            {
                anchoredNode = null;
                return;
            }

            // All right images are removed, not just the anchor, so the anchor is the only right
            // image a node can keep.
            treeNode.RightImages.Clear();

            if (showAnchoredFlag)
            {
                if (mode == true)
                {
                    treeNode.RightImages.Add(GetAnchorIcon());
                    anchoredNode = treeNode;
                }
                else
                {
                    anchoredNode = null;
                }
            }
            else
            {
                anchoredNode = null;
            }
        }

        /// <summary>
        /// Runs during replay of an Add action. When neither anchor mode is on, the node is only
        /// left with no right images.
        /// </summary>
        private void ShowAnchorOnItemWhenAdded(IDataItem dataItem, UltraTreeNode treeNode)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::ShowAnchorOnItem", Tm.Start);
                treeNode.RightImages.Clear();

                // Check if there is anything anchored
                // because we just need to anchor that one
                if (m_AnchoredChromMode || m_AnchoredSpecMode)
                {
                    IPlotPreferences plotDisplayPref = dataItem.DisplayPreferences as IPlotPreferences;
                    // Display Preferences of type Plot Preferences
                    if (plotDisplayPref != null)
                    {
                        // An anchored item records itself and draws the icon through
                        // ProcessAnchoredTrue; returning here skips the redraw checks below.
                        if (plotDisplayPref.Anchored == true)
                        {
                            ProcessAnchoredTrue(dataItem, treeNode);
                            return;
                        }

                        // As the item has been added all the anchored nodes
                        // in this case chromatgram or spectrum and is shown
                        if (treeNode == m_ChromAnchorNodeIconDrawn)
                        {
                            // A node recorded as showing an anchor lost its icon when right images
                            // were cleared above, so it is drawn again, and its field is set to
                            // null if that anchor mode is off.
                            ForceAnchorOnItem(treeNode, true, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);
                        }
                        else if (treeNode == m_SpecAnchorNodeIconDrawn)
                        {
                            ForceAnchorOnItem(treeNode, true, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
                        }
                    }
                    // Display Preferences is not of plot preferences type
                    // then we add the anchored flag when called from previous node
                    else
                    {
                        // Without plot preferences the node cannot be anchored itself, but it may
                        // be the collapsed ancestor that carries an anchor icon for a descendant.
                        if (treeNode == m_ChromAnchorNodeIconDrawn)
                        {
                            ForceAnchorOnItem(treeNode, true, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);
                        }
                        else if (treeNode == m_SpecAnchorNodeIconDrawn)
                        {
                            ForceAnchorOnItem(treeNode, true, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::ShowAnchorOnItem", Tm.Finish);
            }
        }

        /// <summary>
        /// Called straight from UpdateItem for ChangeAnchored, not through replay. Only plot
        /// preference items change the anchor state; for any other item the node just loses its
        /// right images.
        /// </summary>
        private void ShowAnchorOnItemWhenUpdated(IDataItem dataItem, UltraTreeNode treeNode)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::ShowAnchorOnItem", Tm.Start);
                treeNode.RightImages.Clear();

                // Check if there is anything anchored
                // because we just need to anchor that one
                if (m_AnchoredChromMode || m_AnchoredSpecMode)
                {
                    IPlotPreferences plotDisplayPref = dataItem.DisplayPreferences as IPlotPreferences;
                    // Display Preferences of type Plot Preferences
                    if (plotDisplayPref != null)
                    {
                        if (plotDisplayPref.Anchored == true)
                        {
                            ProcessAnchoredTrue(dataItem, treeNode);
                        }
                        else
                        {
                            // Anchor removed: the stored anchored node for that item type is
                            // forgotten and the icon is erased from whichever node draws it, which
                            // may be an ancestor.
                            if (dataItem.ItemType == ItemType.Chromatogram)
                            {
                                m_ChromAnchorNode = null;
                                ForceAnchorOnItem(m_ChromAnchorNodeIconDrawn, false, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);

                            }
                            else if (dataItem.ItemType == ItemType.Spectrum)
                            {
                                m_SpecAnchorNode = null;
                                ForceAnchorOnItem(m_SpecAnchorNodeIconDrawn, false, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
                            }

                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::ShowAnchorOnItem", Tm.Finish);
            }
        }

        /// <summary>
        /// Records the node as the anchored one for its item type and draws the icon on its highest
        /// collapsed ancestor, or on the node itself when no ancestor is collapsed.
        /// </summary>
        private void ProcessAnchoredTrue(IDataItem dataItem, UltraTreeNode treeNode)
        {
            UltraTreeNode collapsedAnchoredNode = null;

            if (dataItem.ItemType == ItemType.Chromatogram)
            {
                m_ChromAnchorNode = treeNode;
                collapsedAnchoredNode = HighestCollapsedParentNode(m_ChromAnchorNode, null);
                // If collapsed node exist then put anchor on it
                if (collapsedAnchoredNode != null)
                {
                    ForceAnchorOnItem(collapsedAnchoredNode, true, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);
                }
            }
            else if (dataItem.ItemType == ItemType.Spectrum)
            {
                m_SpecAnchorNode = treeNode;
                collapsedAnchoredNode = HighestCollapsedParentNode(m_SpecAnchorNode, null);

                // A spectrum anchor is not recorded on the node already drawing the chromatogram
                // anchor; otherwise erasing the spectrum anchor later would clear that node's
                // right images and remove the chromatogram icon too.
                if (collapsedAnchoredNode != null && collapsedAnchoredNode != m_ChromAnchorNodeIconDrawn)
                {
                    ForceAnchorOnItem(collapsedAnchoredNode, true, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
                }
            }
        }
        /// <summary>
        /// Updating the status of the node in the tree
        /// As a result of an event
        /// </summary>
        /// <param name="treeNode"></param>
        public void UpdateNodeOnEvent(UltraTreeNode treeNode)
        {
            // The StateOfNode is looked up by the node key; when it is dirty, every queued action
            // is replayed in order through UpdateState and the dirty flag is reset. The action
            // list is not cleared here, and a node with no state or a clean state is skipped.
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateNodeOnEvent", Tm.Start);
                StateOfNode state = m_UltraTreeWrapper.GetStateOfNode(treeNode.Key);
                if (state != null && state.DirtyFlag == true)
                {
                    // Changing the state of the node
                    for (int i = 0; i < state.Actions.Count; i++)
                    {
                        UpdateState(state.DataItem, state.Actions[i], ref treeNode, state.InitiatedHereFlag);
                    }
                    state.DirtyFlag = false;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateNodeOnEvent", Tm.Finish);
            }
        }

        /// <summary>
        /// Restyles a node from its item's Highlighted and Exhibit flags. Highlighted items use the
        /// system highlight colors, with gray text when not exhibited; other items use the tree
        /// background with black text when exhibited and gray text when not.
        /// </summary>
        private void ChangeHighlightExhibit(UltraTreeNode treeNode, IDataItem dataItem)
        {
            // Checking the contents of the DataItem Objects Display Preferences
            // Display Prefernces is an Interface we can look into the type of object
            // and if it is of type PlotPreferences
            IDisplayPreferences displayPref = dataItem.DisplayPreferences;
            // HIGHLIGHTED FIELD								
            // Setting the highlight field of the node to the DataItem Highlight Field Contents
            // Highlight Contents
            if (displayPref.Highlighted == true)
            {
                treeNode.Override.NodeAppearance.BackColor = System.Drawing.SystemColors.Highlight;
                treeNode.Override.NodeAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;
                if (displayPref.Exhibit == false)
                {
                    treeNode.Override.NodeAppearance.ForeColor = System.Drawing.SystemColors.GrayText;
                }

                // Get the topmost ancestor that is still highlighted
                UltraTreeNode topMostNode = treeNode;

                // Walks up while each parent's Tag state is highlighted: with A over B over C,
                // where B and C are highlighted but A is not, the walk starts at C and stops at B.
                while (topMostNode.Parent != null)
                {
                    StateOfNode parentState = (StateOfNode)topMostNode.Parent.Tag;
                    if (!parentState.DataItem.DisplayPreferences.Highlighted)
                        break;

                    topMostNode = topMostNode.Parent;
                }
                // If we are the one to initiate the highlight then we do not
                // need to bring the item into view we need to keep it where it
                // was initially
                StateOfNode stateOfNode = m_UltraTreeWrapper.GetStateOfNode(treeNode.Key);
                // Only a highlight that came from elsewhere moves the active node; a highlight
                // started in this tree leaves the selection where the user put it.
                if (stateOfNode.InitiatedHereFlag == false)
                {
                    m_UltraTreeWrapper.ActiveNode = topMostNode;
                    m_LastActiveNode = m_UltraTreeWrapper.ActiveNode;
                    m_UltraTreeWrapper.SetActiveNode(m_LastActiveNode);
                }
            }
            else
            {
                treeNode.Override.NodeAppearance.BackColor = m_UltraTreeWrapper.Appearance.BackColor;
                if (displayPref.Exhibit == true)
                {
                    treeNode.Override.NodeAppearance.ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    treeNode.Override.NodeAppearance.ForeColor = System.Drawing.SystemColors.GrayText;
                }
            }
        }

        /// <summary>
        /// Maps the item's CheckMarkStatus onto the node. TreeMarked checks it, TreeNotMarked
        /// unchecks it, TreeMarkNotAvailable removes the check box, and any other status leaves the
        /// node unchanged.
        /// </summary>
        private void ChangeCheckMark(UltraTreeNode treeNode, IDataItem dataItem)
        {
            IDisplayPreferences displayPref = dataItem.DisplayPreferences;
            if (displayPref.CheckMarkStatus == CheckMarkStatus.TreeMarked)
            {
                if (treeNode.CheckedState != CheckState.Checked)
                    SetMarkState(ref treeNode, true);
            }
            else if (displayPref.CheckMarkStatus == CheckMarkStatus.TreeNotMarked)
            {
                if (treeNode.CheckedState != CheckState.Unchecked)
                    SetMarkState(ref treeNode, false);
            }
            else if (displayPref.CheckMarkStatus == CheckMarkStatus.TreeMarkNotAvailable)
            {
                // No branch here restores the check box style once a node has been switched to
                // standard.
                treeNode.Override.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
            }

        }
        /// <summary>
        /// Applies one queued action to a node. Add does the full setup in order: colors, check
        /// box, text, trace icon, anchor and purity icons. Actions not listed, and Invoke,
        /// OpenInNewRow, OpenInSameRow and IntegrationSelected, change nothing.
        /// </summary>
        private void UpdateState(IDataItem dataItem, DataAction action, ref UltraTreeNode treeNode, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateState", Tm.Start);
                // Checking the Data Action field in the Data Action Collection for each Data Item Updation
                switch (action)
                {
                    case DataAction.Add:
                        ChangeHighlightExhibit(treeNode, dataItem);
                        ChangeCheckMark(treeNode, dataItem);
                        // Setting the Name field of the Node to the DataItem Description Field Contents
                        treeNode.Text = dataItem.DisplayPreferences.Description;

                        SetLeftImageForNode(dataItem, ref treeNode);
                        ShowAnchorOnItemWhenAdded(dataItem, treeNode);
                        // PurityIcons calls SetLeftImageForNode again, so the left images are
                        // rebuilt and any purity icon follows the trace icon.
                        PurityIcons(dataItem, ref treeNode);
                        break;
                    case DataAction.Highlight:
                        ChangeHighlightExhibit(treeNode, dataItem);						
                        break;
                    case DataAction.HighlightMultiple:
                        ChangeHighlightExhibit(treeNode, dataItem);                        
                        break;
                    case DataAction.Mark:
                        ChangeCheckMark(treeNode, dataItem);
                        break;
                    case DataAction.Rename:
                        // Setting the Name field of the Node to the DataItem Description Field Contents
                        treeNode.Text = dataItem.DisplayPreferences.Description;
                        break;
                    case DataAction.ApplyParameters:
                    case DataAction.ApplyProcessingCalc:
                    case DataAction.PasteParameters:
                    case DataAction.PasteProcessingCalc:
                        // Applying or pasting parameters or processing calculations can change the
                        // description, so only the node text is refreshed.
                        treeNode.Text = dataItem.DisplayPreferences.Description;
                        break;
                    case DataAction.UpdateColor:
                        // to take care of color change on update of color in chromatogram name
                        SetLeftImageForNode(dataItem, ref treeNode);
                        break;
                    case DataAction.UpdateSettingsFile:
                        SetLeftImageForNode(dataItem, ref treeNode);
                        break;
                    case DataAction.UpdatePurity:
                        PurityIcons(dataItem, ref treeNode);
                        break;
                    case DataAction.Invoke:
                    case DataAction.OpenInNewRow:
                    case DataAction.OpenInSameRow:
                     case DataAction.IntegrationSelected:
                        // Dummy to avoid the event from default
                        break;
                }                
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateState", Tm.Finish);
            }
        }


        // Helper Functions for Collapse and Expansion
        private bool HasHighlightedNodes(UltraTreeNode parentNode)
        {
            // Searches depth first below the node, not the node itself, and returns at the first
            // highlighted descendant; a node without children gives false, and every descendant
            // must carry a StateOfNode.
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                StateOfNode nodeState = m_UltraTreeWrapper.GetStateOfNode(parentNode.Nodes[i].Key) as StateOfNode;
                if (nodeState.DataItem.DisplayPreferences.Highlighted == true)
                    return true;

                if (HasHighlightedNodes(parentNode.Nodes[i]) == true)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Collapses nothing itself: returns true only when no descendant is highlighted or
        /// exhibited, and stops at the first one that is. A node without children gives true.
        /// </summary>
        private bool CollapseNodeAndSubTree(UltraTreeNode parentNode)
        {
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                StateOfNode nodeState = m_UltraTreeWrapper.GetStateOfNode(parentNode.Nodes[i].Key) as StateOfNode;
                if (nodeState.DataItem.DisplayPreferences.Highlighted == true || nodeState.DataItem.DisplayPreferences.Exhibit == true)
                    return false;

                if (CollapseNodeAndSubTree(parentNode.Nodes[i]) == false)
                    return false;
            }

            return true;
        }
        // Set Dirty flag in StateOfNode for given DataItem
        // Data Item is needed to get it for hashing
        private void SetDirtyFlag(IDataItem dataItem, bool dirtyFlag, bool initiatedHereFlag)
        {           
            // The state is found by the item ID in base 10, which must reach the same state as the
            // node key that UpdateNodeOnEvent uses; an ID with no state throws
            // NullReferenceException.
            string strItemID = Convert.ToString(dataItem.ItemID, 10);
            StateOfNode stateOfNode = m_UltraTreeWrapper.GetStateOfNode(strItemID);
            stateOfNode.DirtyFlag = dirtyFlag;
            stateOfNode.InitiatedHereFlag = initiatedHereFlag;            
        }

        // Update Expansion on DataItem Change
        private void UpdateExpansion(UltraTreeNode changedNode, IDataItem dataItem, bool initiatedHere)
        {
            // For a highlighted item the topmost highlighted ancestor is scrolled into view, found
            // by the same walk as in ChangeHighlightExhibit, unless the highlight started here or
            // that node is already visible.
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateExpansion", Tm.Start);
                UltraTreeNode topMostNode;
                StateOfNode tempState;
                if (dataItem.DisplayPreferences.Highlighted)
                {
                    // Get the topmost ancestor that is still highlighted
                    topMostNode = changedNode;

                    while (topMostNode.Parent != null)
                    {
                        tempState = (StateOfNode)topMostNode.Parent.Tag;
                        if (!tempState.DataItem.DisplayPreferences.Highlighted)
                            break;

                        topMostNode = topMostNode.Parent;
                    }

                    if (!topMostNode.IsInView && !initiatedHere)
                    {
                        topMostNode.BringIntoView();
                    }
                }
                
                // Rather update the dataitem for this node
                StateOfNode changedNodeState = m_UltraTreeWrapper.GetStateOfNode(changedNode.Key);
                // Storing the item here means later replays read the DataItem passed to this call.
                changedNodeState.DataItem = dataItem;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Function UpdateExpansion", Tm.Finish);
            }
        }

        #region IUIUpdateDisplay Members

        /// <summary>
        /// Creates the node and queues its setup without styling it: the Add action is replayed
        /// when UpdateNodeOnEvent runs for the node. A ParentID of zero makes a root node; any
        /// other value requires the parent to be in the tree already.
        /// </summary>
        void IUIUpdateDisplay.AddItem(IDataItem dataItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.AddItem", Tm.Caught);
                if (Disposed)
                {
                    throw new ObjectDisposedException("TreeViewUIControl", "Object is already disposed");
                }

                IDisplayPreferences prefer = dataItem.DisplayPreferences;
                UltraTreeNode tempNode;
                if (dataItem.ParentID == 0)
                {
                    tempNode = m_UltraTreeWrapper.AddNodeToTree(dataItem, m_UltraTreeWrapper.Nodes, dataItem.DisplayPreferences.Description);
                }
                else
                {
                    // If the parent item is not in the tree, the lookup yields null and the access
                    // to its Nodes throws out of AddItem.
                    UltraTreeNode tempParentNode = m_UltraTreeWrapper.GetNodeByItemID(dataItem.ParentID);
                    tempNode = m_UltraTreeWrapper.AddNodeToTree(dataItem, tempParentNode.Nodes, dataItem.DisplayPreferences.Description);
                }

                // Anchored State flag initialization
                IPlotPreferences plotPref = dataItem.DisplayPreferences as IPlotPreferences;
                // Only plot preference items can be anchored; the anchor icon itself is drawn
                // later when Add is replayed.
                if (plotPref != null && plotPref.Anchored == true)
                {
                    if (dataItem.ItemType == ItemType.Chromatogram)
                    {
                        m_ChromAnchorNode = tempNode;
                        m_ChromNodeTobeAnchored = tempNode;
                    }
                    else if (dataItem.ItemType == ItemType.Spectrum)
                    {
                        m_SpecAnchorNode = tempNode;
                        m_SpecNodeTobeAnchored = tempNode;
                    }
                }

                //Initial Purity Icon Display
                if (dataItem.ItemType == ItemType.Purity)
                {
                    // Purity items get their icons at once, before the Add replay rebuilds them.
                    PurityIcons(dataItem, ref tempNode);
                }

                m_State = new StateOfNode();
                m_State.DataItem = dataItem;
                // Adding the Add Action to the corresponding StateofNode Object
                m_State.AddItemActionToList(DataAction.Add);
                // Assigning the StateofNode in the Tag Property of the Added Node
                tempNode.Tag = m_State;

                // Adding to the treestate
                if (!m_TreeViewState.ContainsKey(dataItem.ItemID.ToString(CultureInfo.InvariantCulture)))
                {
                    // The check status stored here is not read back; Resume uses only the key and
                    // reads the status from the node's state.
                    m_TreeViewState.Add(dataItem.ItemID.ToString(CultureInfo.InvariantCulture), dataItem.DisplayPreferences.CheckMarkStatus);
                }

                // Must follow the Tag assignment, because SetDirtyFlag and UpdateExpansion both
                // read the state through the node.
                SetDirtyFlag(dataItem, true, initiatedHere);
                UpdateExpansion(tempNode, dataItem, initiatedHere);
                // The flag is cleared at once, so only the first add after Pause is remembered for
                // Resume to scroll to.
                if (m_FlagPauseCalled)
                {
                    m_FirstAddedNodeAfterPause = tempNode;
                    m_FlagPauseCalled = false;
                    m_AddCalled = true;
                }
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.AddItem", Tm.Finish);
            }
        }
       
        /// <summary>
        /// Marks the item's node dirty and queues the action for replay. ChangeAnchored is applied
        /// at once and not queued, and UpdatePurity on Purity items is drawn at once and also
        /// queued. An item with no node is only traced. Only Highlight replaces the DataItem held
        /// in the node state; other actions replay against the stored one.
        /// </summary>
        void IUIUpdateDisplay.UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            try
            {
                // Getting the DataItem Object from the passed Data Action Object Parameter
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.UpdateItem", Tm.Start);
                IDataItem dataItem = dataActionItem.DataItem;
                if (Disposed)
                {
                    throw new ObjectDisposedException("TreeViewUIControl", "Object is already disposed");
                }
                // do a lookup in the tree the item for which there is a value change
                UltraTreeNode treeNode = m_UltraTreeWrapper.GetNodeByItemID(dataItem.ItemID);
                if (treeNode != null)
                {
                    SetDirtyFlag(dataItem, true, initiatedHere);
                    // Check and expand if highlighted flag is set
                    UltraTreeNode changedNode = m_UltraTreeWrapper.GetNodeByItemID(dataItem.ItemID);
                    // if the action is highlight then we need to update the expansion
                    // the node which has the requesting item highlighted should be 
                    // brought into view					
                    if (dataActionItem.Action == DataAction.Highlight)
                    {
                        // Scrolls the highlighted ancestor into view and stores the new DataItem
                        // in the node state.
                        UpdateExpansion(changedNode, dataItem, initiatedHere);
                    }

                    // setting the dirty flag to force an update of the tree item.
                    StateOfNode tempState = m_UltraTreeWrapper.GetStateOfNode(changedNode.Key);
                    //Even if same action already exist in Action collection of state of node
                    //then also add the same to the action collection to show the change
                    if (dataActionItem.Action == DataAction.ChangeAnchored)
                    {
                        ShowAnchorOnItemWhenUpdated(dataItem, treeNode);
                    }
                    else
                    {
                        // The action is added even when the list already holds it, so a repeated
                        // change is replayed again.
                        tempState.AddItemActionToList(dataActionItem.Action);
                    }                    
                    // for update the purity icon
                    if (dataActionItem.Action == DataAction.UpdatePurity)
                    {
                        if (dataItem.ItemType == ItemType.Purity)
                        {
                            PurityIcons(dataItem, ref treeNode);
                        }
                    }

                    // Adding to the treestate
                    if (!m_TreeViewState.ContainsKey(dataItem.ItemID.ToString(CultureInfo.InvariantCulture)))
                    {
                        m_TreeViewState.Add(dataItem.ItemID.ToString(CultureInfo.InvariantCulture), dataItem.DisplayPreferences.CheckMarkStatus);
                    }
                }
                else
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.UpdateItem: Data item not present - " + dataItem.ItemID.ToString());
                }
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.UpdateItem", Tm.Finish);
            }						
        }
        
 
        private void PurityIcons(IDataItem dataItem, ref UltraTreeNode tempNode)
        {
            IDisplayPreferences displayPref = dataItem.DisplayPreferences;
            SetLeftImageForNode(dataItem, ref tempNode);
            if (displayPref.IconStatus == IconStatus.CannotMeasurePurity)
            {
                tempNode.LeftImages.Add(GetPurityCannotMeasureIcon());
            }
            else if (displayPref.IconStatus == IconStatus.FailPurityMeasure)
            {
                tempNode.LeftImages.Add(GetPurityFailIcon());
            }
            else if (displayPref.IconStatus == IconStatus.PassPurityMeasure)
            {
                tempNode.LeftImages.Add(GetPurityPassIcon());
            }
        }

        void IUIUpdateDisplay.ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        void IUIUpdateDisplay.ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        void IUIUpdateDisplay.DeleteItem(IDataItem dataItem)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.DeleteItem", Tm.Start);

                if (Disposed)
                {
                    throw new ObjectDisposedException("TreeViewUIControl", "Object is already disposed");
                }

                UltraTreeNode tempNode = m_UltraTreeWrapper.GetNodeByItemID(dataItem.ItemID);
                if (tempNode != null)
                {
                    // The previous visible row is scrolled into view before removal, so that area
                    // stays on screen after the row is gone.
                    if (tempNode.PrevVisibleNode != null)
                        tempNode.PrevVisibleNode.BringIntoView();

                    // The node is removed by index from its parent's collection, or from the root
                    // collection for a top-level node, which also takes its subtree with it.
                    if (tempNode.Parent != null)
                    {
                        tempNode.Parent.Nodes.RemoveAt(tempNode.Index);
                    }
                    else
                    {
                        m_UltraTreeWrapper.Nodes.RemoveAt(tempNode.Index);
                    }
                }
                else
                {
                    // The item's key stays in m_TreeViewState; Resume tolerates this because it
                    // skips keys with no node.
                    Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.DeleteItem : Data item not present - " + dataItem.ItemID.ToString());                    
                }
                // No node is active after a delete, whether or not the item was found.
                m_UltraTreeWrapper.SetActiveNode(null);

            }catch(NullReferenceException e)
            {
                // A NullReferenceException during delete is traced and swallowed, so DeleteItem
                // does not throw it to the caller.
                Trace.WriteLineIf(ts.TraceVerbose, String.Concat("TreeView:: ", e.Message), Tm.Caught);
                m_UltraTreeWrapper.CalledFromInterface = false;
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.DeleteItem", Tm.Finish);
            }
        }

        #region Pause and Resume

        void IUIUpdateDisplay.Pause()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.Pause", Tm.Start);
                // Emptying the map means Resume revisits only items added or updated after this
                // point.
                m_TreeViewState.Clear();
                // Updates are not held back here; AddItem and UpdateItem still queue dirty states,
                // and this flag only makes the first following add be remembered.
                m_FlagPauseCalled = true;
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDispl\u0001y.Pause", Tm.Finish);
            }
        }

        void IUIUpdateDisplay.Resume()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.Resume", Tm.Start);
                // Only visible nodes are replayed here; dirty nodes outside the view keep their
                // dirty flag.
                List<UltraTreeNode> visibleNodes = m_UltraTreeWrapper.GetVisibleNodes();
                int i;
                for (i = 0; i < visibleNodes.Count; i++)
                {
                    UpdateNodeOnEvent(visibleNodes[i]);
                }

                // Each item seen since Pause that is still in the tree and now TreeNotMarked is
                // fully collapsed when nothing below it is highlighted or exhibited; for example,
                // item 42 with only plain, non-exhibited children is collapsed.
                foreach (KeyValuePair<String, CheckMarkStatus> pair in m_TreeViewState)
                {
                    UltraTreeNode tempNode = m_UltraTreeWrapper.GetNodeByKey(pair.Key);

                    if (tempNode != null)
                    {
                        StateOfNode nodeState = m_UltraTreeWrapper.GetStateOfNode(tempNode.Key);

                        CheckMarkStatus tempCheckMarkStatus = nodeState.DataItem.DisplayPreferences.CheckMarkStatus;
                        if (tempCheckMarkStatus == CheckMarkStatus.TreeNotMarked)
                        {
                            // Adding the functionality for collapse all node and subnode
                            if (CollapseNodeAndSubTree(tempNode) == true)
                            {
                                try
                                {
                                    // An ArgumentOutOfRangeException from CollapseAll is logged at
                                    // error level and the loop moves on to the next item.
                                    tempNode.CollapseAll();
                                }
                                catch (ArgumentOutOfRangeException e)
                                {
                                    string logMsg = string.Format("treeNode.CollapseAll ArgumentOutOfRangeException: {0}{2}Stack trace: {1}",
                                                                    e.Message,e.StackTrace, Environment.NewLine);
                                    Trace.WriteLineIf(ts.TraceError, logMsg, Tm.Caught);
                                }
                            }
                        }
                    }
                }

                // m_FlagPauseCalled is only cleared by an add, so without one the first add after
                // this Resume is still remembered.
                if (m_AddCalled == true)
                {
                    if (m_FirstAddedNodeAfterPause.IsInView == false)
                    {
                        m_FirstAddedNodeAfterPause.BringIntoView();
                    }
                    m_AddCalled = false;
                }
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIUpdateDisplay.Resume", Tm.Finish);
            }
        }

        #endregion

        void IUIUpdateDisplay.Reset()
        {
            try
            {
                // Only the nodes are cleared; the anchor fields, icon caches and check-state map
                // keep their values.
                m_UltraTreeWrapper.Nodes.Clear();
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
            }
        }

        bool IUIUpdateDisplay.HasData()
        {
            try
            {
                // An empty tree gives false; any node at all gives true.
                if (m_UltraTreeWrapper.GetNodeCount(true) == 0)
                    return false;

                return true;
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
            }
        }

        /// <summary>
        /// Checks each root node and then its descendants, returning at the first highlighted item;
        /// an empty tree gives false.
        /// </summary>
        bool IUIUpdateDisplay.HasHighlightedData()
        {
            try
            {
                // we are iterating through the ultratreenodes collection
                for (int i = 0; i < m_UltraTreeWrapper.Nodes.Count; i++)
                {
                    StateOfNode nodeState = m_UltraTreeWrapper.GetStateOfNode(m_UltraTreeWrapper.Nodes[i].Key) as StateOfNode;
                    if (nodeState.DataItem.DisplayPreferences.Highlighted == true)
                        return true;

                    if (HasHighlightedNodes(m_UltraTreeWrapper.Nodes[i]) == true)
                        return true;
                }

                return false;
            }
            finally
            {
                m_UltraTreeWrapper.CalledFromInterface = false;
            }
        }

        string IUIUpdateDisplay.GetTitle()
        {
            // Not availble in historical views
            return null;
        }

        /// <summary>
        /// Rebuilds the tree by clearing it and adding the items in array order with initiatedHere
        /// false, so each parent must come before its children. Each rebuilt node replays Add when
        /// UpdateNodeOnEvent runs, and the anchor icons are then drawn again on the highest
        /// collapsed ancestor of each stored anchored node.
        /// </summary>
        void IUIUpdateDisplay.Reorder(IDataItem[] items)
        {
            IUIUpdateDisplay thisAsDisplay = this;
            thisAsDisplay.Reset();
            int i = 0;
            for (i = 0; i < items.Length; i ++)
            {
                thisAsDisplay.AddItem(items[i], false);
            }

            // code to refresh the anchor icon
            UltraTreeNode tempNode = HighestCollapsedParentNode(m_ChromAnchorNode, null);
            if (tempNode != null)
            {
                ForceAnchorOnItem(tempNode, true, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);
            }

            tempNode = HighestCollapsedParentNode(m_SpecAnchorNode, null);
            if (tempNode != null)
            {
                ForceAnchorOnItem(tempNode, true, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
            }

        }

        /// <summary>
        /// Walks from the node toward the root, or until TopMostNode, keeping the last collapsed
        /// parent seen, which is the highest. With C under a collapsed S under a collapsed G at the
        /// root, the walk goes C to S to G and returns G; with only S collapsed it returns S; with
        /// none collapsed it returns C. A null node returns null.
        /// </summary>
        internal UltraTreeNode HighestCollapsedParentNode(UltraTreeNode node, UltraTreeNode TopMostNode)
        {
            if (node == null)
                return null;

            UltraTreeNode parentNode;
            UltraTreeNode retNode = null;
            retNode = node;
            while (node != TopMostNode && node != null)
            {
                parentNode = node.Parent;
                if (parentNode != null && parentNode.Expanded == false)
                    retNode = parentNode;

                node = parentNode;
            }

            return retNode;
        }
        #endregion


        #region IUIViewDisplay Members

        /// <summary>
        /// Expands the item's node and everything below it while the wrapper's events are turned
        /// off; an item with no node changes nothing.
        /// </summary>
        void IUIViewDisplay.ExpandAllSubnodes(IDataItem dataItem)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIViewDisplay.ExpandAllSubnodes", Tm.Start);
                if (Disposed)
                {
                    throw new ObjectDisposedException("TreeViewUIControl", "Object is already disposed");
                }
                // Get Corresponding node from the Tree
                UltraTreeNode expandNode = m_UltraTreeWrapper.GetNodeByItemID(dataItem.ItemID);
                if (expandNode != null)
                {
                    // Suppress Call because set is overloaded and also the state of node change
                    // is suppressed
                    m_UltraTreeWrapper.EventManager.AllEventsEnabled = false;
                    // Expand Operation in the Node
                    expandNode.ExpandAll(ExpandAllType.Always);
                    // Enable call because set is overloaded and also the state of node change
                    // is suppressed
                    m_UltraTreeWrapper.EventManager.AllEventsEnabled = true;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IUIViewDisplay.ExpandAllSubnodes", Tm.Finish);
            }
        }

        DataView IUIViewDisplay.OrganizationMode
        {
            get
            {
                return m_OrganizationMode;
            }
            // Setting SelectedItem can raise SelectedIndexChanged, but m_OrganizationMode already
            // holds the new value, so the handler sees no change and OrganizationChangedEvent is
            // not raised.
            set
            {
                m_OrganizationMode = value;
                this.m_ComboBoxOrganizationMode.SelectedItem = BaseUtilities.GetEnumString(value, true);

            }
        }

        bool IUIViewDisplay.AnchoredChromatogramMode
        {
            get
            {
                return m_AnchoredChromMode;
            }
            // Whether turned on or off, the chromatogram anchor icon is erased and its IconDrawn
            // field set to null; it comes back only when an add, anchor update or Reorder draws it
            // again.
            set
            {
                m_AnchoredChromMode = value;
                ForceAnchorOnItem(m_ChromAnchorNodeIconDrawn, false, m_AnchoredChromMode, out m_ChromAnchorNodeIconDrawn);
            }
        }

        bool IUIViewDisplay.AnchoredSpectrumMode
        {
            get
            {
                return m_AnchoredSpecMode;
            }
            // Same as the chromatogram setter, for the spectrum anchor icon.
            set
            {
                m_AnchoredSpecMode = value;
                ForceAnchorOnItem(m_SpecAnchorNodeIconDrawn, false, m_AnchoredSpecMode, out m_SpecAnchorNodeIconDrawn);
            }
        }

        /// <summary>
        /// Raised synchronously from the drop-down handler, and only when the selected mode differs
        /// from the previous one.
        /// </summary>
        public event UIViewOrganizationChangedEventHandler OrganizationChangedEvent;

        public event UIUpdateHighlightPeaksEventHandler HighlightPeaksEvent
        {
            // Adding and removing lock on the instance, the same lock Dispose takes.
            add
            {
                lock (this)
                {
                    m_ChangeHighlightPeaksEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_ChangeHighlightPeaksEvent -= value;
                }
            }
        }

        #endregion

        private void m_ComboBoxOrganizationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataView prevMode = m_OrganizationMode;
            // Index 0 selects Sample and index 1 selects ItemType; any other index, such as -1 for
            // no selection, keeps the previous mode.
            switch (m_ComboBoxOrganizationMode.SelectedIndex)
            {
                case 0:
                    m_OrganizationMode = DataView.Sample;
                    break;
                case 1:
                    m_OrganizationMode = DataView.ItemType;
                    break;
            }

            if (m_OrganizationMode != prevMode)
            {
                UIViewOrganizationChangedEventArgs eventArgs = new UIViewOrganizationChangedEventArgs(m_OrganizationMode);
                EventHelper.FireEventSynchronously(OrganizationChangedEvent, this, eventArgs);
            }
        }
    }
}
