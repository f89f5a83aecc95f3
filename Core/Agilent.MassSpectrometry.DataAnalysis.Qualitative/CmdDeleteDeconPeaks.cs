/*
 * Deletes the highlighted peaks of a selected deconvoluted spectrum. IsCommandAllowed gathers
 * selected deconvoluted spectra outside the Manual_New group whose peak list has at least one
 * highlighted peak. DoSpecialized removes the highlighted peaks from the first of them inside an
 * ItemChanged update, then marks that item as needing save.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdDeleteDeconPeaks")]
    public class CmdDeleteDeconPeaks : QualCommandBase
    {
        public CmdDeleteDeconPeaks(AppManager appManager)
            : base(appManager)
        {
        }       
        
          public override object[] GetParameters()
        {
            return new object[] {};
        }

          internal override void DoSpecialized()
          {
               IUserMessage reasonIfNotAllowed;
              object data;
                DataItem[] diSelectedItems ;
            
              if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
                  throw new  MSDAApplicationException(reasonIfNotAllowed);
               // IsCommandAllowed returned true, so data is a non-empty DataItem array; only
               // element 0 is processed even when several spectra qualify.
               diSelectedItems = (DataItem[])data;

              this.DeleteSpectrumPeaks(diSelectedItems[0], GeneratedActions);
            
          }


          private void DeleteSpectrumPeaks(DataItem selectedItem, ActionItemCollection generatedActions)
        {
            ISpectrum spec = selectedItem.InnerDataObject as ISpectrum;
            // Returns without recording any action when the inner object is not a spectrum, is not
            // deconvoluted, or has a null or empty peak list.
            if (spec == null)
                return;

            if (spec.Description.SpecType != SpecType.MSDeconvoluted)
            {
                return;
            }
               
            IPeakList peakList = spec.PeakList;

            if (peakList == null || peakList.Count < 1)
            {
                return;
            }
            // The peak list is used through IItemHighlighting, which deletes whichever peaks are
            // currently highlighted.
            IItemHighlighting highlightItems = peakList as IItemHighlighting;
            
            // The deletion sits between StartDataItemUpdate and EndDataItemUpdate, so it is
            // recorded as one ItemChanged action on the spectrum item.
            DataActionItem dataItemAction = generatedActions.StartDataItemUpdate(DataAction.ItemChanged, selectedItem);

            highlightItems.DeleteAllHighlightedItems();

            generatedActions.EndDataItemUpdate(dataItemAction);
            // Marks the item as changed so the edit is saved with the data; the call also receives
            // the action collection.
            m_DataHierarchy.SetSaveNeeded(selectedItem, true, generatedActions);

            

        }
          public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
            {
                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OpEquals, ItemType.Spectrum);
                query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.OpEquals, SpecType.MSDeconvoluted);
                query.AddCondition(DataItemXMLAttrs.SelectionState, CompareOptions.OpEquals, true);
                query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OpNotEquals, ItemGroup.Manual_New);

                DataItem[] diItems;
                diItems = appState.DataHeirarchy.QueryForDataItems(query);

                if (diItems.Length <= 0)
                {
                    data = null;
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                    return false;
                }
                else
                {
                    // Keeps only spectra that have a peak list with at least one highlighted peak.
                    // If none qualify, the reason is NoPeaksSelected, while an empty query gives
                    // NoSpectraSelectedSelectOneOrMoreSpectra.
                    List<DataItem> specItems = new List<DataItem>();
                    foreach (DataItem item in diItems)
                    {
                        ISpectrum spec = item.InnerDataObject as ISpectrum;
                        if (spec.PeakList != null)
                        {

                        IItemHighlighting highlights = spec.PeakList as IItemHighlighting;
                        if (highlights.IsAnyItemHighLighted())
                        {
                            specItems.Add(item);
                        }
                        }
                    }

                    if (specItems.Count < 1)
                    {
                        data = null;
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.NoPeaksSelected);
                        return false;
                    }
                    else
                    {
                        data = specItems.ToArray();
                        reasonIfNotAllowed = null;
                        return true;
                    }
                }
                 
            }

          }
      
}
