namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Represents the method that will handle the SendCommand event
	/// </summary>
	/// <param name="sender">Source of the event</param>
	/// <param name="e">Event Data</param>
	public delegate void SendCommandEventHandler(object sender, QualCommandEventArgs e);
}
