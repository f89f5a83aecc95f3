using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a GUI control and cannot be simplified more than it already is.")]
    public partial class BoundTable : QualTable, IUIBoundTableDisplay
    {
        #region private vars

        protected IDataItem m_DataItem = null;
        protected bool m_itemAdded;
        protected TraceSwitch s_Debug = new TraceSwitch("BoundTable", "Debugging");

        #endregion
        #region public methods
        #endregion
        #region protected methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public BoundTable()
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                InitializeComponent();
                m_NoDataLabel.Text = BaseUtilities.GetEnumString(QualTableStrings.NoData, true);
                m_TableGrid = this.m_Grid;
                this.m_TableGrid.MouseDown += new MouseEventHandler(Grid_MouseDown);
                this.m_TableGrid.AfterColPosChanged += new AfterColPosChangedEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterColRegionSize += new ColScrollRegionEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterRowRegionSize += new RowScrollRegionEventHandler(Grid_AfterResize);
                this.m_TableGrid.AfterRowResize += new RowEventHandler(Grid_AfterResize);
                this.m_TableGrid.KeyDown += new KeyEventHandler(OnKeyDown);                
                this.m_TableGrid.AfterSortChange += new BandEventHandler(Grid_AfterSortChange);
                this.m_TableGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
                this.m_TableGrid.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.XPThemed;
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
            }
        }

        protected string NoDataLabel
        {
            set { m_NoDataLabel.Text = value; }
        }
        void IUIBoundTableDisplay.ShowPeakHeaders()
        {
            VShowPeakHeaders();
        }

        protected virtual void VShowPeakHeaders()
        {
        }

        #region IUIBoundTableDisplay Members
        IDataItem IUIBoundTableDisplay.DataItem
        {
            get { return VDataItem; }
        }
        #endregion

        protected virtual IDataItem VDataItem
        {
            get
            {
                return m_DataItem;
            }
        }
        /// <summary>
        /// This function uses the bound item that is assigned to the object.
        /// It is used in derrived classes to drive code from this object.
        /// It assumes that things like the TIC need to have their data calculated with first, then do what is
        /// specified in the settings.
        /// </summary>
        /// <param name="dataAction"></param>
        protected virtual void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            m_NoDataLabel.Visible = false;
        }

        protected virtual void ClearDataFromTable()
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                if (m_TableGrid.Rows.Count > 0)
                {
                    MemoryStream ms = new MemoryStream();
                    m_TableGrid.DisplayLayout.SaveAsXml(ms,
                        PropertyCategories.All);

                    this.m_LastLayout = ms;
                }

                m_TableGrid.DataSource = null;
                m_DataItem = null;
                m_NoDataLabel.Visible = true;
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
            }
        }

        #region QualTable

        protected override void VAddItem(IDataItem dataItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                EnableAllEvents(false);
                this.LoadNewDataInTable(dataItem, DataAction.AddItem);
                m_itemAdded = true;
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        protected override void VUpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                EnableAllEvents(false);

                this.LoadNewDataInTable(dataActionItem.DataItem, dataActionItem.Action);
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        protected override void VChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        protected override void VChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        protected override void VDeleteItem(IDataItem dataItem)
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                EnableAllEvents(false);
                if ((m_DataItem != null) && (dataItem.ItemID == m_DataItem.ItemID))
                {
                    ClearDataFromTable();
                }
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }

        protected override string VGetTitle()
        {
            if (m_DataItem == null)
                return String.Empty;
            return m_DataItem.DisplayPreferences.Description;
        }

        protected override void VPause()
        {
            this.m_TableGrid.BeginUpdate();
        }

        protected override void VResume()
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                EnableAllEvents(false);

                if (m_itemAdded)
                {
                    if (this != null && ((IUITableDisplay)this).AutoSizeColumns)
                    {
                        this.ResizeColumToLargestContent();
                    }

                    m_itemAdded = false;
                }
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
                this.m_TableGrid.EndUpdate();
                EnableAllEvents(true);
            }
        }

        protected virtual void Call_SetColumnHeaderCaptionAndTooltips()
        {
            /// We are caling this from here because of the fact that the column positions and colums need to be incialized, which only happens
            /// after a derived class is instantiated
            /// This is VERY IMPORTANT!!!
            SetColumn_HeaderCaptionAndTooltips_QualTableStrings();
        }

        protected override void VReset()
        {
            try
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Start);
                EnableAllEvents(false);
                ClearDataFromTable();
            }
#if TRACE
            catch (Exception e)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(s_Debug.TraceInfo, Tm.Finish);
                EnableAllEvents(true);
            }
        }
        #endregion

        protected void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            VGrid_MouseDown(sender, e);
    
        }

        protected virtual void VGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (!m_TableGrid.InvokeRequired)
                {
                    EnableAllEvents(false);
                    if (e.Button == MouseButtons.Right && VHasData())
                    {
                        OnShowContextMenuEvent(BuildTableContextMenuEventArgs(e,
                                                                              m_PermenentlyHiddenColumnNames,
                                                                              m_DataItem, null, null));
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        /// Checking to see if they clicked on a URL and if so launching it.

                        Infragistics.Win.UIElement uiElement = m_TableGrid.DisplayLayout.UIElement.ElementFromPoint(m_TableGrid.PointToClient(System.Windows.Forms.Control.MousePosition));
                        if (uiElement == null)
                            return;
                        CellUIElement cellUIElm = (CellUIElement)uiElement.GetAncestor(typeof(CellUIElement));
                        if (cellUIElm == null)
                            return;
                        UltraGridCell selected_cell = (UltraGridCell)cellUIElm.GetContext(typeof(UltraGridCell));
                        if (selected_cell == null)
                            return;
                        LaunchUrlFromCellClick(selected_cell);
                    }
                }
                else
                {
                    MouseEventHandler d = new MouseEventHandler(Grid_MouseDown);
                    this.BeginInvoke(d, new object[] { sender, e });
                }
            }
#if TRACE
            catch (Exception ex)
            {
                Trace.WriteLineIf(s_Debug.TraceError, Tm.Caught, ex.Message);
                throw;
            }
#endif
            finally
            {
                EnableAllEvents(true);
            }
        }



        protected override MemoryStream VTableLayout
        {
            get
            {
                return base.VTableLayout;
            }
            set
            {
                base.VTableLayout = value;
                Call_SetColumnHeaderCaptionAndTooltips();
            }
        }
        #endregion

        #region dispose
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "There is no finalizer")]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
