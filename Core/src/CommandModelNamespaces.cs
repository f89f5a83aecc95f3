// Namespaces of the outside command library (stubs/CommandModel) that first-commit files import
// (026) but take no type from; declared here so that their using directives resolve.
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
