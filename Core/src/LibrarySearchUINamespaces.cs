// Namespaces that the library search panels import but take no type from (they name libraries and
// parts that are not in this code); declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.CoreServices
{
}

namespace Agilent.MassSpectrometry.CoreComponents.UI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.ActionableMessageMapper
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CommonUIs
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.SpectralLibSearch
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CoreSpectralLibrarySearch
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Extensibility
{
}
