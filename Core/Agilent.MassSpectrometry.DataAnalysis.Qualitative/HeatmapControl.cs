/*
 * Exposes the heatmap view through IUIUpdateDisplay and IQualPlotControlBase. The IUIUpdateDisplay
 * side holds no data. Adding, deleting, pausing, resetting, reordering and updating do nothing.
 * HasData and HasHighlightedData report false and the title is fixed. The two state-change methods
 * and every event accessor throw. The IQualPlotControlBase side forwards each member to the single
 * field m_spectrumPlotControl, casting it to UIUpdateDisplayPlotControlBase, DAPlotControl or
 * PlotControl as the member needs, so its behaviour is whatever that plot control provides. Only
 * ChangeZoomRangeForPane checks its cast and skips the call when the cast fails.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.CoreUI;
#endregion // Using directives

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class HeatmapControl : UserControl, IHeatmapControl, IUIUpdateDisplay, IQualPlotControlBase
    {
        /// <summary>
        /// Target of every IQualPlotControlBase member below. The explicit casts throw
        /// InvalidCastException if this object is not of the cast type.
        /// </summary>
        private SpectrumUIUpdateDisplay m_spectrumPlotControl;

        private static TraceSwitch ts = new TraceSwitch("HeatmapControl", "Debugging");

        public HeatmapControl()
        {
            InitializeComponent();
        }

        #region IUIUpdateDisplay methods
        /// <summary>
        /// Always throws, whatever item or flag is passed, so display-state changes must not be
        /// routed to this control.
        /// </summary>
        void IUIUpdateDisplay.ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            throw new Exception("The method or operation is obsolete.");
        }

        /// <summary>
        /// Always throws as well, for any item and either initiatedHere value.
        /// </summary>
        void IUIUpdateDisplay.ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            throw new Exception("The method or operation is not obsolete.");
        }


        /// <summary>
        /// Any += or -= on this event through the interface throws NotImplementedException. The
        /// same holds for the other five events below.
        /// </summary>
        event UIUpdateHighlightEventHandler IUIUpdateDisplay.ChangeHighlightEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }


        private void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
        }

        event UIUpdateHighlightManyEventHandler IUIUpdateDisplay.ChangeHighlightManyEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        private void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
        }

        event UIUpdateMarkEventHandler IUIUpdateDisplay.ChangeMarkEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        private void OnChangeMarkEvent(UIUpdateMarkEventArgs e)
        {
        }

        event UIUpdateDeleteEventHandler IUIUpdateDisplay.DeleteEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        private void OnDeleteEvent(EventArgs e)
        {
        }

        event UIUpdateHighlightPeaksEventHandler IUIUpdateDisplay.HighlightPeaksEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        event UIUpdateContextMenuEventHandler IUIUpdateDisplay.ShowContextMenuEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        private void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// The item is dropped rather than stored; this is why HasData can always answer false.
        /// </summary>
        void IUIUpdateDisplay.AddItem(IDataItem dataItem, bool initiatedHere)
        {
        }

        void IUIUpdateDisplay.DeleteItem(IDataItem dataItem)
        {
        }

        /// <summary>
        /// Fixed title that does not depend on any item.
        /// </summary>
        string IUIUpdateDisplay.GetTitle()
        {
            return "Heatmap Window";
        }

        /// <summary>
        /// Always false, since AddItem keeps nothing.
        /// </summary>
        bool IUIUpdateDisplay.HasData()
        {
            return false;
        }

        bool IUIUpdateDisplay.HasHighlightedData()
        {
            return false;
        }

        /// <summary>
        /// Pause and Resume are both empty, so callers that bracket work with them get no batching
        /// here.
        /// </summary>
        void IUIUpdateDisplay.Pause()
        {
        }

        void IUIUpdateDisplay.Reorder(IDataItem[] items)
        {
        }

        void IUIUpdateDisplay.Reset()
        {
        }

        void IUIUpdateDisplay.Resume()
        {
        }

        void IUIUpdateDisplay.UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
        }
        #endregion

        #region IQualPlotControlBase Members

        /// <summary>
        /// From here on each member reads or writes the matching member of m_spectrumPlotControl.
        /// The cast chosen per member, UIUpdateDisplayPlotControlBase here, decides which type the
        /// field must have for that member to work.
        /// </summary>
        bool IQualPlotControlBase.CanUnzoomStep
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).CanUnzoomStep;
            }
        }

        void IQualPlotControlBase.ChangeZoomRange(bool xrange, IDataItem dataitem)
        {
            ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).ChangeZoomRange(xrange, dataitem);
        }

        /// <summary>
        /// Uses as instead of a cast. Unlike the other members, this one does nothing when the
        /// field is null or is not an IQualPlotControlBase.
        /// </summary>
        void IQualPlotControlBase.ChangeZoomRangeForPane(IRange xRange, IRange yRange)
        {
            IQualPlotControlBase pc = m_spectrumPlotControl as IQualPlotControlBase;
            if (pc != null)
                pc.ChangeZoomRangeForPane(xRange, yRange);
        }

        /// <summary>
        /// The parameterless overload copies through the DAPlotControl cast.
        /// </summary>
        void IQualPlotControlBase.CopyPageToClipboard()
        {
            ((DAPlotControl)m_spectrumPlotControl).CopyPageToClipboard();
        }

        /// <summary>
        /// Flag and dataItems are used only in the ConvertFXDatatoXMLString call. The plot control
        /// receives a freshly created DataObject.
        /// </summary>
        void IQualPlotControlBase.CopyPageToClipboard(ClipboardDataFlag flag, IDataItem[] dataItems)
        {
           CoreUtilities.ConvertFXDatatoXMLString(flag, dataItems);
           System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject();
           ((DAPlotControl)m_spectrumPlotControl).CopyPageToClipboard(data);
        }

        bool IQualPlotControlBase.FillPeaksWithTrafficLightColors
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).FillPeaksWithTrafficLightColors;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).FillPeaksWithTrafficLightColors = value;
            }
        }

        /// <summary>
        /// Focus, Font and Invalidate call the field's own members without any cast, so they need
        /// only a non-null field.
        /// </summary>
        bool IQualPlotControlBase.Focus()
        {
            return m_spectrumPlotControl.Focus();
        }

        /// <summary>
        /// Explicit implementation, so through the interface this reports the plot control's font,
        /// not this UserControl's own Font.
        /// </summary>
        Font IQualPlotControlBase.Font
        {
            get
            {
                return m_spectrumPlotControl.Font;
            }
            set
            {
                m_spectrumPlotControl.Font = value;
            }
        }

        void IQualPlotControlBase.Invalidate()
        {
            m_spectrumPlotControl.Invalidate();
        }

        LinePreference IQualPlotControlBase.LinePreference
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).LinePreference;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).LinePreference = value;
            }
        }

        bool IQualPlotControlBase.LinkAllAxesY 
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).LinkAllAxesY;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).LinkAllAxesY = value;
            }
        }

        short IQualPlotControlBase.MaxNumRowsPerPage
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).MaxNumRowsPerPage;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).MaxNumRowsPerPage = value;
            }
        }

        MouseTool IQualPlotControlBase.MouseTool
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).MouseTool;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).MouseTool = value;
            }
        }

        /// <summary>
        /// PaneMode goes through DAPlotControl rather than UIUpdateDisplayPlotControlBase, so the
        /// field must also be a DAPlotControl.
        /// </summary>
        PaneMode IQualPlotControlBase.PaneMode
        {
            get
            {
                return ((DAPlotControl)m_spectrumPlotControl).PaneMode;
            }
            set
            {
                ((DAPlotControl)m_spectrumPlotControl).PaneMode = value;
            }
        }


        PeakLabelMode IQualPlotControlBase.PeakLabelMode
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).PeakLabelMode;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).PeakLabelMode = value;
            }
        }

        Color IQualPlotControlBase.PeakStartEndTickMarkColor
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).PeakStartEndTickMarkColor;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).PeakStartEndTickMarkColor = value;
            }
        }
        /// <summary>
        /// The pane border colour uses PlotControl, a third cast type that the field must satisfy.
        /// </summary>
        System.Drawing.Color IQualPlotControlBase.SelectedPaneBorderColor
        {
            get
            {
                return ((PlotControl)m_spectrumPlotControl).SelectedPaneBorderColor;
            }
            set
            {                
                ((PlotControl)m_spectrumPlotControl).SelectedPaneBorderColor = value;
            }
        }

        /// <summary>
        /// The upcast makes no copy; the caller's own list object reaches SetVisibleSymbolKeys.
        /// </summary>
        void IQualPlotControlBase.SetVisibleSymbolKeys(List<string> keys)
        {
            ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).SetVisibleSymbolKeys((IEnumerable<string>)keys);
        }

        bool IQualPlotControlBase.ShowGridlines
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).ShowGridlines;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).ShowGridlines = value;
            }
        }

        bool IQualPlotControlBase.ShowPeakLabelsForAllSeries 
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).ShowPeakLabelsForAllSeries;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).ShowPeakLabelsForAllSeries = value;
            }
        }

        /// <summary>
        /// The value is forwarded unchanged, with no range check at this level.
        /// </summary>
        int IQualPlotControlBase.TopPlot 
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).TopPlot;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).TopPlot = value;
            }
        }

        bool IQualPlotControlBase.VerticalPeakLabels
        {
            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).VerticalPeakLabels;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).VerticalPeakLabels = value;
            }
        }

        /// <summary>
        /// Getter and setter pass the settings object straight through; no copy is made here.
        /// </summary>
        IPSetMSMSPeakLabel IQualPlotControlBase.BYIonSettings
        {

            get
            {
                return ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).BYIonSettings;
            }
            set
            {
                ((UIUpdateDisplayPlotControlBase)m_spectrumPlotControl).BYIonSettings = value;
            }
        }
        #endregion

    }
}
