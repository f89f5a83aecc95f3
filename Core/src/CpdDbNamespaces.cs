// Namespaces of outside libraries that the compound database files import but take no type from;
// declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.DataAccess.MetlinDSL
{
}

namespace Agilent.MassSpectrometry.CoreDataAccess
{
}

namespace Agilent.MassSpectrometry.MetlinDataAccess
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Statistics
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Xml
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.Algorithms
{
}

namespace Agilent.MassSpectrometry.DataAnalysis.QuantitativeAnalysis
{
}
