using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// DAPlotControl is a <see cref="PlotControl"/> that supports the concept of paneMode.  
    /// </summary>
    public class DAPlotControl : PlotControl
    {
            //keep RowPerPage and ColumnsPerPage for each pane mode
            private Dictionary<PaneMode, PaneModeDimension> m_dimensions;

            // mode flag that determines user control behavior 
            private PaneMode m_paneMode = Agilent.MassSpectrometry.DataAnalysis.PaneMode.List;
			
            /// <summary>
            /// For supporting "PaneModeChanged" event.
            /// </summary>
            static Object EventKeyPaneModeChanged = new System.Object();

            /// <summary>
            /// DAPlotControl constructor.
            /// </summary>
            public DAPlotControl()
            {
                    // Kept so the designer pattern stays intact; the method body is empty.
                    InitializeComponent();

                //because daplotcontrol does not draw background.
                    SuppressOmitDrawing = true;
            }

            /// <summary>
            /// Overrides Dispose. To free any DAPlotControl resources.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // The dimensions are only dropped on an explicit dispose; base.Dispose must still
                // run in every case.
                if (disposing && m_dimensions != null)
                {
                        m_dimensions.Clear();
                        m_dimensions = null;
                }

                base.Dispose(disposing);
            }

            private void InitializeComponent()
            {
            }

            ///<summary>
            /// ListModeSupported property: it is always disabled for all DAPlotControl.
            ///</summary>
            [Browsable(false)]
            public bool ListModeSupported
            {
                    get
                    {
                        // The getter always returns false and the setter discards the value, so
                        // setting this has no effect.
                        return false;
                    }
                    set
                    {
                    }
            }

            /// <summary>
            /// PaneMode of the DAPlotControl.
            /// </summary>
            /// 
            [Browsable(false)]
            public PaneMode PaneMode
            {
                get { return m_paneMode; }
                set
                {
                    // Assigning the mode it already holds does nothing: no save or restore of rows
                    // and columns, no repaint and no PaneModeChanged event.
                    if ( m_paneMode != value)
                    {
                        // The dictionary is created on the first real mode change and never in the
                        // constructor; Dispose sets it back to null.
                        if(m_dimensions == null)
                        {
                                m_dimensions = new Dictionary<PaneMode, PaneModeDimension>();
                        }

                        // The dictionary only gains an entry for a mode when the control leaves
                        // that mode, so it holds each mode's rows and columns as they were last
                        // seen.
                        if( ! m_dimensions.ContainsKey(m_paneMode))
                        {
                                m_dimensions.Add(m_paneMode, new PaneModeDimension());
                        }
                        //save current property before change
                        m_dimensions[m_paneMode].NumRowsPerPage    = NumRowsPerPage;
                        m_dimensions[m_paneMode].NumColumnsPerPage = NumColumnsPerPage;

                        //update to the new pane mode
                        m_paneMode = value;

                        // A mode never left before has no entry, so entering it keeps the current
                        // rows and columns rather than resetting them to zero.
                        if(m_dimensions.ContainsKey(m_paneMode))
                        {
                                NumRowsPerPage = m_dimensions[m_paneMode].NumRowsPerPage;
                                NumColumnsPerPage = m_dimensions[m_paneMode].NumColumnsPerPage;
                        }
                        Invalidate();
                        // Raised after the new mode and its dimensions are in place, so listeners
                        // read the updated PaneMode, NumRowsPerPage and NumColumnsPerPage.
                        OnPaneModeChanged(EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// An event to inform the listeners that the pane mode has changed
            /// </summary>
            protected virtual void OnPaneModeChanged(EventArgs e)
            {
                // Handlers are kept in the component's Events list under EventKeyPaneModeChanged,
                // the same static key that the add and remove accessors use.
                FireEvent(EventKeyPaneModeChanged, this, e);
            }
		
            /// <summary>
            /// An event to inform that the PaneMode for the DAPlotControl changed.
            /// </summary>
            public event EventHandler PaneModeChanged
            {
                add
                {
                    Events.AddHandler(EventKeyPaneModeChanged, value);
                }
                remove
                {
                    Events.RemoveHandler(EventKeyPaneModeChanged, value);
                }
            }

            /// <summary>
            /// Copies image of current page to clipboard.
            /// </summary>
            public void CopyPageToClipboard()
            {
                //put image in all three formats the same image in three clipboard format so that it works with all other apps. Native,MetaFile, Bitmap
                PaneDataObject.PutPageImageOnClipboard(this);
            }

            /// <summary>
            /// Copies image of current page to clipboard to a <see cref="DataObject"/>.
            /// This method is for batch copy and clipboard
            /// </summary>
            /// <param name="dataObj">The <see cref="DataObject"/> to receive the images.</param>
            public void CopyPageToClipboard(DataObject dataObj)
            {
                //put image in all three formats the same image in three clipboard format so that it works with all other apps. Native,MetaFile, Bitmap
                PaneDataObject.PutPageImageOnClipboard(this, dataObj);
            }

            /// <summary>
            /// Holds the rows and columns per page saved for one pane mode; both values start at
            /// zero.
            /// </summary>
            class PaneModeDimension
            {
                short m_numRowsPerPage;
                short m_numColumnsPerPage;

                internal PaneModeDimension()
                {
                }

                internal short NumRowsPerPage
                {
                    get { return m_numRowsPerPage; }
                    set { m_numRowsPerPage = value; }
                }
                internal short NumColumnsPerPage
                {
                    get { return m_numColumnsPerPage; }
                    set { m_numColumnsPerPage = value; }
                }
            }
        }
    }
