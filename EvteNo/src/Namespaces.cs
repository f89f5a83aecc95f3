// Namespaces that files of 011 import but take no type from (libraries and parts that are not in the
// first commit); declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.Common
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CommandFramework
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Errors
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Graphics
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Plotting
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.UI
{
}

namespace Agilent.MassSpectrometry.Utilities.Services
{
}

namespace DisplayDefinitions
{
}
