// Namespaces that the export parts (003's export manager, 004's MGF export window, 030's mzData
// writer) import but take no type from; declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.DataAnalysis.Export.Persistence
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qq
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qual.Extensions
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Quant
{
}

namespace Agilent.MassSpectrometry.MIDAC
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MGFExportTool
{
}

namespace Agilent.MassSpectrometry.XmlSerialization
{
}

namespace Agilent.MassSpectrometry.GeneratedFiles
{
}

namespace Agilent.MassSpectrometry.DataAccess.BDA
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Serialization
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plotting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.MSMS
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Deconvolution
{
}

namespace System.ExtendedObject
{
}
