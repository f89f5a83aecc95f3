// Namespaces of the outside GUI libraries that first-commit files import (010, 027) but take no
// type from; declared here so that their using directives resolve.
namespace Agilent.MassSpectrometry.GUI.Data
{
}

namespace Agilent.MassSpectrometry.GUI.PlotSymbol
{
}

namespace Agilent.MassSpectrometry.GUI.Tables
{
}
