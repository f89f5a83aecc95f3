// Namespaces that first-commit files import but take no type from (the program's own parts and
// libraries whose types the files no longer use); declared here so that their using directives
// resolve.
namespace Agilent.MassSpectrometry.BaseCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Base
{
}

namespace Agilent.MassSpectrometry.DataAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioCommon
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.BioConfirm
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Chromatography
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Consumables.Msentity
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Core
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DisplayTree
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Drawing
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.GenericIO
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Integration.Genie
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Library
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.UserInterface
{
}

namespace Agilent.MassSpectrometry.Forms
{
}

namespace Agilent.MassSpectrometry.GenieFindPeaks
{
}

namespace Agilent.MassSpectrometry.PropertyGridCommon
{
}

namespace Agilent.MassSpectrometry.UI
{
}

namespace Agilent.MassSpectrometry.UI.PlotWindow
{
}

namespace Agilent.MassSpectrometry.Util.Scripting
{
}

namespace Agilent.MassSpectrometry.Utilities.Errors
{
}

namespace Agilent.OpenLab.Framework.Common
{
}

namespace Agilent.OpenLab.UserManagement.Common
{
}

namespace Agilent.UnitValuesCommon
{
}
