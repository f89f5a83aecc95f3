/*
 * Picks the extraction parameter set out of the sets handed to a chromatogram peak filter control,
 * keeps its original and current copies, and while refreshing enables the control only when the
 * current set's Integrate flag is true.
 */
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// UI of chrom parameter set
  /// </summary>
  public class DeconvChromPeakFiltersControl : ChromPeakFiltersControl
  {
    #region private members
    private PSetExtractChrom m_extractOriginalPSet;
    private PSetExtractChrom m_extractCurrentPSet;
    #endregion

    #region public methods

    /// <summary>
    /// Constructor
    /// </summary>
    public DeconvChromPeakFiltersControl()
    {
      // Two slots are allocated; SetParameterSets writes the extraction pair into slot 1.
      m_PSets = new PSetReferences[2];
    }
    
    #endregion

    #region ChromPeakFiltersControl override

    protected override void SetParameterSets(PSetReferences[] psets)
    {
      if (psets != null)
      {
        // When several entries hold extraction sets, the last matching one overwrites earlier
        // ones.
        foreach (PSetReferences items in psets)
        {
          PSetExtractChrom peakDetOrig = items.OriginalPSet as PSetExtractChrom;

          if (peakDetOrig != null)
          {
            PSetExtractChrom peakDetCurr = items.CurrentPSet as PSetExtractChrom;

            if (peakDetCurr != null)
            {
              m_extractOriginalPSet = peakDetOrig;
              m_extractCurrentPSet = peakDetCurr;
              m_PSets[1].OriginalPSet = m_extractOriginalPSet;
              m_PSets[1].CurrentPSet = m_extractCurrentPSet;
            }
          }
        }
        // The base class gets the full array even when no extraction pair was found; a null array
        // skips it entirely.
        base.SetParameterSets(psets);
      }
    }

    /// <summary>
    /// Update Peak Filters Control.
    /// </summary>
    protected override void VRefreshUI()
    {
      // Until an extraction set has been stored, Enabled keeps whatever value it already had.
      if(m_extractCurrentPSet != null)
      {
        Enabled = m_extractCurrentPSet.Integrate;
      }
      base.VRefreshUI();
    }
    #endregion
  }
}
