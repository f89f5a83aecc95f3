// Namespaces that files of 010 import but take no type from (they name libraries and parts that are
// not in the first commit); declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.DataAnalysis.CoreUI
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Layout
{
}

namespace Agilent.MassSpectrometry.GlobalError
{
}

namespace Agilent.MSAcquisition.SampleInfoRW
{
}

namespace Agilent.MassSpectrometry.DataAccess.Core.Interface
{
}
