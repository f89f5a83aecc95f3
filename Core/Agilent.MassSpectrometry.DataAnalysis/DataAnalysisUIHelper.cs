/*
 * Declares the handler signature for DAUIUpdateEventManipulator events.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal delegate void DAUIUpdateEventManipulatorEventHandler(object sender,
        DAUIUpdateEventManipulatorEventArgs e);
}
