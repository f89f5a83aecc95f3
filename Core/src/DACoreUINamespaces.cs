// Namespaces that the files of the UI library (027) import but take no type from (the program's
// own parts and libraries whose types the files no longer use); declared here so that their
// using directives resolve.
namespace Agilent.MassSpectrometry.CoreResources
{
}

namespace Agilent.MassSpectrometry.Navigators
{
}

namespace Agilent.MassSpectrometry.CustomQAUI
{
}

namespace Agilent.MassSpectrometry.Parameters
{
}

namespace Agilent.MassSpectrometry.DataStorage
{
}

namespace Agilent.MassSpectrometry.BaseError
{
}

namespace Agilent.MassSpectrometry.CoreTypes
{
}

namespace Agilent.MassSpectrometry.CoreErrorReporter
{
}

namespace Agilent.MassSpectrometry.EventHandlers
{
}

namespace Agilent.MassSpectrometry.Praline
{
}

namespace Agilent.MassSpectrometry.MSData
{
}

namespace Agilent.MassSpectrometry.Plot
{
}

namespace Agilent.MassSpectrometry.DataAccess.ReadOnly
{
}

namespace Agilent.MassSpectrometry.DataAccess.ReadWrite
{
}

namespace Agilent.MassSpectrometry.DataAccess.Util
{
}

namespace Agilent.MassSpectrometry.GUI.Common.GeneralForms
{
}

namespace Agilent.MassHunter.Quantitative.DataAnalysis.ImpExpInterfaces
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Parameters
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.TraceListeners
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.InformationSource
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.GraphicsInfo
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.EventHelpers
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Operations
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plot
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ProgramFramework
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MetaboliteID
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Internal
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Database
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plotting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.UIUnits
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Utility
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plotters
{
}

namespace ErrorReporting
{
}

// The recalibration control library RecalibrationUI imports; the window takes none of its types.
namespace Agilent.MassSpectrometry.DataAnalysis.pspl_sources.RecalibrationUIControl
{
}
