// Namespaces of outside libraries that the library search files import but take no type from;
// declared here so that their using directives resolve.
namespace Agilent.AssayDev.Core.CrossCuttingInt
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Compounds.DataDictionary
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Devices
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Shared
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Factory
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CDBDataAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.CoreFindCompoundsLib
{
}
