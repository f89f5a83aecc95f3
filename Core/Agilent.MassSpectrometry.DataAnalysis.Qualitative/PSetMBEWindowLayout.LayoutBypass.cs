using System;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.OpenLab.Framework.Common;
using Agilent.OpenLab.UserManagement.Common;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region IPSetMBEWindowLayout, PSetMBEWindowLayout
    public partial class PSetMBEWindowLayout : ParameterSet, IPSetMBEWindowLayout
  { 

    /// <summary>
    /// Returns true only when the configuration both contains the disable-show-all-windows key and
    /// reports it applicable; a key that is present but not applicable leaves the hardcoded layouts
    /// enabled.
    /// </summary>
    private bool BypassHardcodedLayouts()
    {
        //Using FeatureConfig as a means to allow customers to access these layouts as part of RTM.
        //Normally such an implementation would occur as 
        //part of a UI modification that is not within the scope of a B3 software release.
        //The feature config setting should be used to disable these layouts.

        if (AppFeatureConfig.Configuration.Contains(QualFeatureConfig.Key_DisableShowAllWindows) &&
            AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_DisableShowAllWindows))
        {
            // Short-circuit order: the applicability check only runs after the key is found to be
            // present.
            return true;
        }
        return false;
    }
  }
  #endregion IPSetMBEWindowLayout, PSetMBEWindowLayout 
}
