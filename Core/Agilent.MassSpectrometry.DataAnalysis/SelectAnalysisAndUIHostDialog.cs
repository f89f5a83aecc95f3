/*
 * Hosts a multi-select analysis file list inside the settings host dialog and exposes it through
 * ISelectAnalysis. The base constructor calls the overridden InitializeUIComponents, which builds
 * the base controls before this list. Each selection change sets the OK button, is re-raised to
 * this dialog's subscribers, and refreshes the parameter controls.
 */
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis {
  public partial class SelectAnalysisAndUIHostDialog : UIHostDialog, ISelectAnalysis {

		#region Constructor, Dispose, Initialize
    public SelectAnalysisAndUIHostDialog(ISettingsEditorItem settingsItem, string helpnamespace)
      : base(settingsItem, helpnamespace) {
      this.KeyPreview = true;
      this.KeyDown += new KeyEventHandler(SelectAnalysisAndUIHostDialog_KeyDown);
    }

    private void SelectAnalysisAndUIHostDialog_KeyDown(object sender, KeyEventArgs e) {
      // Ctrl+A selects every listed file; KeyPreview lets the form see the key before the focused
      // child.
      if (e.Control && e.KeyCode == Keys.A) {
        m_selectAnalysisListControl.SelectAll();
      }
    }
    #endregion

    #region ISelectAnalysis implementations
    public IDataItem[] AnalysisFiles { set { m_selectAnalysisListControl.AnalysisFiles = value; } }
    public IDataItem[] HighlightFiles { set { m_selectAnalysisListControl.HighlightFiles = value; } }
    public IDataItem[] SelectedFiles { get { return m_selectAnalysisListControl.SelectedFiles; } }
    #endregion

    void m_selectAnalysisListControl_SelectionChangeEvent(object sender, SelectionChangedEventArgs e) {
			if (m_selectAnalysisListControl.SelectedFiles.Length > 0) {
				// OK is enabled only if ShowButtons includes it, while an empty selection always
				// disables it.
				if ((this.ShowButtons & DialogButtons.OK) == DialogButtons.OK)
					this.m_buttonOK.Enabled = true;
			}
			else {
				this.m_buttonOK.Enabled = false;
			}
			if (selectionChangeEvent != null) {
        selectionChangeEvent(this, e);
      }
      UpdateUIComponents();
    }

    protected override void InitializeUIComponents() {
      base.InitializeUIComponents();
      // Must follow base.InitializeUIComponents, because this designer code uses m_HostPanel and
      // the buttons the base creates.
      InitializeComponent();
      this.m_selectAnalysisListControl.SelectionChangeEvent += new SelectionChangeEventHandler(m_selectAnalysisListControl_SelectionChangeEvent);
    }

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ISelectAnalysis Members

		SelectionChangeEventHandler selectionChangeEvent;
		public event SelectionChangeEventHandler SelectionChangeEvent {
			add { selectionChangeEvent += value; }
			remove { selectionChangeEvent -= value; }
		}

		#endregion
	}
}
