// Stand-in for the outside command library: namespaces of the library that the program's files
// import (026) but take no type from; declared so that their using directives resolve.
namespace Agilent.MassSpectrometry.CommandModel.DataModel
{
}

namespace Agilent.MassSpectrometry.CommandModel.Dialog
{
}

namespace Agilent.MassSpectrometry.CommandModel.Utility
{
}

namespace Agilent.MassSpectrometry.CommandModel.View
{
}

namespace Agilent.MassSpectrometry.CommandModel.ViewModel
{
}
