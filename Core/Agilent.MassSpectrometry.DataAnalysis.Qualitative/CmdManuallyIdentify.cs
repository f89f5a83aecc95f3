/*
 * Attaches a manual identification result, built from a given parameter set, to one checked item.
 * IsCommandAllowed prefers the first checked compound and falls back to the first checked unknown
 * spectrum. DoSpecialized then replaces any existing manual ID result on that item's result list
 * inside a data-item update. Finally it marks the item as needing a save.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region using

	using System.Collections.Generic;
	using Agilent.MassSpectrometry;
    using Agilent.MassSpectrometry.CommandModel;
	using Agilent.MassSpectrometry.DataAnalysis;
	#endregion

	/// <summary>
	/// Class to support qualitative analysis compound ID command.
	/// </summary>
	[CommandClass("CmdManuallyIdentify")]
	public class CmdManuallyIdentify : QualCommandBase
	{
		/// <summary>
		/// Parameters for the new manual ID result; a copy-constructed ManualIdResultPlus is
		/// created from it each time the command runs.
		/// </summary>
		private IPSetManualIDResult m_psetManualId;
		private int m_dataItemId;

		public CmdManuallyIdentify(AppManager appManager, IPSetManualIDResult psetManualId, int dataItemId) :  base(appManager)
		{
			m_psetManualId = psetManualId;
			m_dataItemId = dataItemId;
		}

		/// <summary>
		/// Returned command parameters.
		/// </summary>
		/// <returns>An object array commands parameters.</returns>
		public override object[] GetParameters()
		{
			return new object[] { m_psetManualId, m_dataItemId };
		}

		/// <summary>
		/// Throws MSDAApplicationException when no checked compound or unknown spectrum exists.
		/// Otherwise it works on the item IsCommandAllowed returned.
		/// </summary>
		internal override void DoSpecialized()
		{
			IUserMessage reasonIfNotAllowed;
			object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
			DataItem compound = (DataItem)data;
			ICompound qualCompound = compound.InnerDataObject as ICompound;
			// A compound carries its own result list. Any other item is handled as a spectrum,
			// reaching its result list through IFXData.
			if(qualCompound != null)
			{
				IResultList results = qualCompound.ResultList;

				// Changes to the result list sit between StartDataItemUpdate and
				// EndDataItemUpdate, so they are reported as one ManIdResultsChanged action.
				DataActionItem dataAction = GeneratedActions.StartDataItemUpdate(DataAction.ManIdResultsChanged, compound);
                
				// The manual ID result found by ResultOfType is removed before the new one is
				// added, so the new result takes its place.
				if(results.ResultOfType(typeof(IManualIdResultPlus)) is IManualIdResultPlus existResult)
				{
                    results.Remove(existResult);
				}

				IManualIdResultPlus manIdResult;
				manIdResult = new ManualIdResultPlus((IPSetManualIDResult)m_psetManualId);
				results.Add(manIdResult);

				GeneratedActions.EndDataItemUpdate(dataAction);
			}
			else 
			{
				ISpectrum spectrum = compound.InnerDataObject as ISpectrum;
				IResultList results = ((IFXData)spectrum).ResultList;

				DataActionItem dataAction = GeneratedActions.StartDataItemUpdate(DataAction.ManIdResultsChanged, compound);

                if (results.ResultOfType(typeof(IManualIdResultPlus)) is IManualIdResultPlus existResult)
                {
                    results.Remove(existResult);
                }
				
				IManualIdResultPlus manIdResult;
				manIdResult = new ManualIdResultPlus((IPSetManualIDResult)m_psetManualId);
				results.Add(manIdResult);

				// Only the spectrum path also reports the changed result through ItemHasChanged.
				results.ItemHasChanged(manIdResult);

				GeneratedActions.EndDataItemUpdate(dataAction);
			}

			// Runs for both paths, so the hierarchy marks the item as needing a save.
			m_DataHierarchy.SetSaveNeeded(compound, true, GeneratedActions);
		}


		/// <summary>
		/// Determines if the "Manually Identify" command is allowed to run given the input state and
		/// inputs to the command.
		/// </summary>
		/// <param name="reasonIfNotAllowed">A <see cref="IUserMessage"/> containing a valid message indicating the reason why the
		/// command is not allowed when false is returned, undefined otherwise (and should be</param>
		/// <param name="data">the determined data</param>
        /// <param name="appState">app state</param>
        /// <returns><see langword="true"/> if command is allowed, <see langword="false"/> otherwise.</returns>
		public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
		    data = null;
			reasonIfNotAllowed = null;
            DataItem[] queryResult = null;

			// first get the checked compound items
			DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
			// The first query asks for checked compounds.
			queryBuilder.AddCondition(DataItemXMLAttrs.CheckMarkState, CompareOptions.EqualCaseSensitive, CheckMarkStatus.CheckedState);
			queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualCaseSensitive, ItemType.Compound);
            queryResult = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (queryResult.Length <= 0)
            {
                // The reason is set before trying spectra. If a spectrum is found it stays set,
                // but true is returned, so callers ignore it.
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                // try to retrieve selected spectrum
                queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.CheckMarkState, CompareOptions.EqualCaseSensitive, CheckMarkStatus.CheckedState);
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualCaseSensitive, ItemType.Spectrum);
                // The fallback accepts only checked spectra in the unknown-spectra group.
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualCaseSensitive, ItemGroup.SpectraUnknown);
                queryResult = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
                if (queryResult.Length <= 0)
                {
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                    return false;
                }
                else
                {
                    // The query already requires the checked state, so the first item is taken;
                    // with several checked items, the rest are not used.
                    foreach (DataItem selectedSpec in queryResult)
                    {
                        if (selectedSpec.CheckMarkState == CheckMarkStatus.CheckedState)
                        {
                            data = selectedSpec;
                            return true;
                        }
                    }
                    return false;
                }
            }
            else
            {
                foreach (DataItem selectedCompound in queryResult)
                {
                    if (selectedCompound.CheckMarkState == CheckMarkStatus.CheckedState)
                    {
                        data = selectedCompound;
                        return true;
                    }
                }
                return false;
            }
        }

	    /// <summary>
	    /// Marks this command as an identification command, like the library search command.
	    /// </summary>
	    public override bool IsIdentificationCommand => true;
	}
}
