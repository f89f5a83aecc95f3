namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region using

	using System;
	using System.Diagnostics;
	using Agilent.MassSpectrometry;
    using Agilent.MassSpectrometry.CommandModel;
	using Agilent.MassSpectrometry.DataAnalysis;

	#endregion

	/// <summary>
	/// Class to support qualitative analysis library searching command.
	/// </summary>
	[CommandClass("CmdLibaraySearchSpectrum")]
	public class CmdLibaraySearchSpectrum : QualCommandBase
	{
		public CmdLibaraySearchSpectrum(AppManager appManager) : base(appManager)
		{
		}

		/// <summary>
		/// Returned command parameters.
		/// </summary>
		/// <returns>An object array commands parameters.</returns>
		public override object[] GetParameters()
		{
			return new object[] {
			};
		}

		#region ICommand Members

		/// <summary>
		/// Gets whether this is an identification command.
		/// </summary>
		public override bool IsIdentificationCommand
		{
			get { return true; }
		}

		internal override void DoSpecialized()
		{
			Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] dataItems = (DataItem[])data;

			LimitProgressTracker progressTracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.LibraryProgress, 0, 100);
			progressTracker.ReportProgress(ProgressStage.OperationStart, 0, new QualUserMessage(QualMessage.OperationStarting));
			double progressStep = 0.0f;
			if (dataItems.Length > 0)
			{
				progressStep = 100.0d / dataItems.Length;
			}

			int overloadProgressRecorder = 0;
			double progressRecorder = 0.0;

			try
			{
				// first check that library is specified
				var searchSettings = m_AppManager[QualDAMethod.ParamKeySearchLibraryOptions] as PSetSearchLibraryOptions;
				if (!CheckSpectralLibPath())
				{
					GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.LibraryPathNotSpecified));
					return;
				}

				// get parameter sets required for library search
			    var librarySearchTool = new SpectralLibrarySearch();
                ILibrarySearchSettings libSettings = new LibrarySearchSettings();
			    libSettings.MultiLibrarySelection = m_AppManager[QualDAMethod.ParamKeyMultipleLibrarySelection] as IPSetMultipleLibrarySelection;
			    libSettings.AccurateMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearchLC] as IPSetLibrarySearchLC;
                libSettings.UnitMassSearchSettings = m_AppManager[QualDAMethod.ParamKeyLibrarySearch] as IPSetLibrarySearch;
                libSettings.PeakFilter = m_AppManager[QualDAMethod.ParamKeyLibraryPeakFilters] as IPSetPeakFilter;

				foreach (DataItem dataItem in dataItems)
				{
					if (CancelCommandIndicator.Cancel)
						return;

					Analysis analysis = GetAnalysis(dataItem.DataSourceID);
					SearchLibForSpectrum(dataItem, librarySearchTool, libSettings, progressTracker, progressStep, ref overloadProgressRecorder, ref progressRecorder, analysis);

					progressRecorder += progressStep * 0.5;
					if ((int)progressRecorder < 100 && (int)progressRecorder > overloadProgressRecorder)
					{
						overloadProgressRecorder = (int)progressRecorder;
						progressTracker.ReportProgress(ProgressStage.Progress, overloadProgressRecorder, new QualUserMessage(QualMessage.OperationProgressing));
					}
				}
			}
			finally
			{
				if (progressTracker != null)
				{
					progressTracker.ReportProgress(ProgressStage.OperationEnd, 100, new QualUserMessage(QualMessage.OperationComplete));
				}
			}
		}

		/// <summary>
		/// Determines if the "Spectrum Library Search" command is allowed to run given the input state and
		/// inputs to the command.
		/// </summary>
		/// <param name="appState">The app state containing the data hierarchy defining application state.</param>
		/// <param name="reasonIfNotAllowed">A <see cref="IUserMessage"/> containing a valid message indicating the reason why the
		/// command is not allowed when false is returned, undefined otherwise (and should be</param>
		/// <param name="data">the determined data</param>
		/// <returns><see langword="true"/> if command is allowed, <see langword="false"/> otherwise.</returns>
		public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
		{
            bool retVal = true;
            var queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.EqualCaseSensitive, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualCaseSensitive, ItemType.Spectrum);
            var selectedSpectra = appState.DataHeirarchy.QueryForDataItems(queryBuilder);

            reasonIfNotAllowed = null;
            data = null;
            if (selectedSpectra.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            // compound spectra not allowed
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqualCaseSensitive, ItemGroup.CompoundSpectra);
            selectedSpectra = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (selectedSpectra.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }
            data = selectedSpectra;
            return retVal;
		}
		#endregion
	}
}
