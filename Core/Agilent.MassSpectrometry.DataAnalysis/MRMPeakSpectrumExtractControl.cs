using System.ComponentModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// User interface control that handles parameter sets related to extracting
  /// both chromatanalysis and mass specstra from a baseline.
  /// </summary>
  public class MRMPeakSpectrumExtractControl : PeakSpectrumExtractControl
  {
    private IContainer components;

    public MRMPeakSpectrumExtractControl()
    {
      InitializeComponent();
      // Disable unnecessary controls, don't even display it
      base.ShowTOFControls = false;
      // Disable the group box for controls that are not permitted
      this.groupBox1.Enabled = false;

      this.groupBox2.Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
  }
}
