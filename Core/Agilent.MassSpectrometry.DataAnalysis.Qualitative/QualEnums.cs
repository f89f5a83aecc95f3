namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	using System;

	using Agilent.MassSpectrometry.DataAnalysis;

	/// <summary>
	/// Qualitative identification algorithms.
	/// </summary>
	public enum QualIdentificationAlgorithms
	{
		/// <summary>
		/// DatabaseSearch Algorithm
		/// </summary>
		DatabaseSearch = 0,
		/// <summary>
		/// MFG algorithm
		/// </summary>
		MFG = 1,
		/// <summary>
		/// Library search algorithm
		/// </summary>
		LibrarySearch = 2,

		/// <summary>
		/// The name the logic (CmdIdentifyCompounds) uses for the compound library search.
		/// </summary>
		CompoundLibrary = LibrarySearch,
	}

	/// <summary>
	/// The QualIdentifyOptions
	/// </summary>
	public enum QualIdentifyOptions
	{
		/// <summary>
		/// All
		/// </summary>
		All = 0,
		/// <summary>
		/// OnlyUnidentified
		/// </summary>
		OnlyUnidentified = 1,
		/// <summary>
		/// OnlyHighlighted
		/// </summary>
		OnlyHighlighted = 2,

		// The names callers use for these options.
		AllCompounds = All,
		UnIdentifiedCompounds = OnlyUnidentified,
		SelectedCompounds = OnlyHighlighted
	}

	/// <summary>
	/// The method file origin enumeration.
	/// </summary>
	public enum QualMethodOrigin
	{
		/// <summary>
		/// Method file
		/// </summary>
		MethodFile,
		/// <summary>
		/// Default method file
		/// </summary>
		DefaultMethodFile,
		/// <summary>
		/// Memory defaults
		/// </summary>
		MemoryDefaults,
		/// <summary>
		/// Analysis method
		/// </summary>
		AnalysisMethod,

		// The names callers use for a method that came from a data file.
		Analysis = AnalysisMethod,
		AnalysisFile = AnalysisMethod,
		DataAnalysisMethod = AnalysisMethod
	}
}
