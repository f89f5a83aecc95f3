using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Base control that holds the visibility flags for the print and export option checkboxes.
    /// Every flag setter raises DisplaySettingsChangeEvent, so listeners can refresh the layout
    /// after any change.
    /// </summary>
    public class BasePrintExportControl : BaseUIParamControl, IPrintExportOptions
    {

        #region IPrintExportOptions Members
        bool m_bShowCheckmarkBox = true; //A value indicating whether the checkmark checkbox is visible. default is true
        bool m_bShowHighlightedBox = true; //A value indicating whether the highlited checkbox is visible. default is true
        bool m_bShowOnlyVisibleColumnsCheckBox = true; //A value indicating whether the visible column checkbox is visible. default is true
        /// <summary>
        /// Unlike the Show* flags, this one selects the data orientation, with columns as the
        /// default.
        /// </summary>
        bool m_bUsingRowData; //A value indicating whether it is using row data. default is false
        bool m_bShowPeakLimitControl; //A value indicating whether the peak limit text box is visible. default is false
        bool m_bShowPrintPreview; //A value indicating whether the print preview checkbox is visible. default is false

        /// <summary>
        /// The setters here and below raise the event on every assignment, even when the value is
        /// unchanged. Do not assume a raised event means the value differs.
        /// </summary>
        public bool ShowOnlyVisibleColumnsCheckBox
        {
            get
            {
                return m_bShowOnlyVisibleColumnsCheckBox;
            }
            set
            {
                m_bShowOnlyVisibleColumnsCheckBox = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public bool ShowCheckmarkBox
        {
            get
            {
                return m_bShowCheckmarkBox;
            }
            set
            {
                m_bShowCheckmarkBox = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public bool ShowOnlyHighlightedCheckBox
        {
            get
            {
                return m_bShowHighlightedBox;
            }
            set
            {
                m_bShowHighlightedBox = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public bool ShowPeakLimitControl
        {
            get
            {
                return m_bShowPeakLimitControl;
            }
            set
            {
                m_bShowPeakLimitControl = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public bool ShowPrintPreview
        {
            get
            {
                return m_bShowPrintPreview;
            }
            set
            {
                m_bShowPrintPreview = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public bool UsingRowData
        {
            get
            {
                return m_bUsingRowData;
            }
            set
            {
                m_bUsingRowData = value;
                ThrowDisplaySettingsChangeEvent();
            }
        }

        public event DisplaySettingsChangedEventHandler DisplaySettingsChangeEvent;

        #endregion

        #region helping method
        /// <summary>
        /// This is the single place the event is raised, so every setter notifies listeners the
        /// same way.
        /// </summary>
        private void ThrowDisplaySettingsChangeEvent()
        {
            EventHelper.FireEventSynchronously(DisplaySettingsChangeEvent, this, EventArgs.Empty);
        }
        #endregion
        public BasePrintExportControl()
        {
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // BasePrintExportControl
            // 
            this.Name = "BasePrintExportControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
