/*
 * Wraps a spectrum mirror plot display for the mirror plot control. The constructor hands the
 * display to the base class, the initialization override applies single-pane, scrollable layout
 * settings after the base setup, and highlight changes are copied onto the display and repainted.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Summary description for QualSpectrumMirrorUIComponent.
	/// </summary>
	public class QualSpectrumMirrorUIComponent : QualMirrorPlotControl
	{
		private SpectrumMirrorPlotUIUpdateDisplay m_spectrumPlotControl = new SpectrumMirrorPlotUIUpdateDisplay();

		public QualSpectrumMirrorUIComponent()
		{
			// The inherited MirrorPlotControl property and the field now refer to the same display
			// object.
			MirrorPlotControl = m_spectrumPlotControl;
		}

		protected override void InitializeMirrorPlot()
		{
			// Base setup runs first, so the settings below are applied after it and override any
			// the base assigns.
			base.InitializeMirrorPlot ();
			
			m_spectrumPlotControl.AnchorColumns							   = ((short)(0));
			m_spectrumPlotControl.AnchorRows							   = ((short)(0));
			m_spectrumPlotControl.BorderWidth							   = 2;
			m_spectrumPlotControl.DefaultPlotAreaBackColor = System.Drawing.SystemColors.Window;
			m_spectrumPlotControl.ListModeSupported						   = false;
			m_spectrumPlotControl.NumColumnsPerPage						   = ((short)(1));
			m_spectrumPlotControl.NumRowsPerPage						   = ((short)(1));
			m_spectrumPlotControl.PaneBorderColor				   = System.Drawing.SystemColors.Control;
			m_spectrumPlotControl.Panes.ColumnCount						   = 0;
			m_spectrumPlotControl.Panes.RowCount						   = 0;
			m_spectrumPlotControl.PaneSelectionMode						   = Agilent.MassSpectrometry.GUI.Plot.PaneSelectionMode.PaneFocus;
			m_spectrumPlotControl.SelectedPaneBorderColor		   = System.Drawing.Color.Cyan;
			m_spectrumPlotControl.LinkAllAxesY							   = false;
			m_spectrumPlotControl.MaxNumRowsPerPage						   = ((short)(1));
			m_spectrumPlotControl.PaneMode								   = PaneMode.ScrollablePanes;
		}

		/// <summary>
		/// Highlights the changed item.
		/// </summary>
		/// <param name="dataActionItem">Item whose highlight state changed</param>
		public void HighlightChanged(IDataActionItem dataActionItem)
		{
			// Add and Replace copy the item's own highlight flag, and Reset clears it; any other
			// action leaves the display unchanged and skips the repaint.
			if(dataActionItem.Action == DataAction.Add || dataActionItem.Action == DataAction.Replace)
			{
				m_spectrumPlotControl.Highlighted = dataActionItem.DataItem.DisplayPreferences.Highlighted;
				m_spectrumPlotControl.Invalidate();
			}
				//Repaint Mirror plot window when you delete all chromatograms.
			else if(dataActionItem.Action == DataAction.Reset)
			{
				m_spectrumPlotControl.Highlighted = false;

				//Repaint	QualSpectrumMirrorUIComponent with m_spectrumPlotControl
				m_spectrumPlotControl.Invalidate();
			}
		}
	}
}
