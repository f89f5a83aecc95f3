// Namespaces that the export program's files import but take no type from; declared here so
// that their using directives resolve.
namespace Agilent.MassSpectrometry.DataAnalysis.Export
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.DataHandler
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Datamodel
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Definitions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ErrorHandling
{
}

namespace Agilent.MassSpectrometry.GUI.ExportDataFileUI
{
}

namespace Agilent.MassSpectrometry.MassSpecDataReader
{
}

namespace Agilent.MassSpectrometry.Utility
{
}
