/*
 * A placeholder implementation in which every member throws an Exception carrying the localized
 * "not implemented" resource string. Any code that reaches this object through
 * IFindPeaksParameters therefore fails on its first call.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Collections.Generic;

  public class FindPeaksManualChemStationIntegratorParameters : IFindPeaksParameters
  {
    IParameterSet IFindPeaksParameters.ParameterSetByType(System.Type desiredType)
    {
      throw new Exception(BaseUtilities.GetResourceString("Method_Or_Operation_Is_Not_Implemented", true));
    }

    List<IParameterSet> IFindPeaksParameters.ParameterSets
    {
      get
      {
        throw new Exception(BaseUtilities.GetResourceString("Method_Or_Operation_Is_Not_Implemented", true));
      }
      set
      {
        throw new Exception(BaseUtilities.GetResourceString("Method_Or_Operation_Is_Not_Implemented", true));
      }
    }

    /// <summary>
    /// This property is implemented explicitly, so it is reachable only through the interface.
    /// </summary>
    IPSetPeakFilter IFindPeaksParameters.PeakFilterParameters
    {
      get
      {
        throw new Exception(BaseUtilities.GetResourceString("Method_Or_Operation_Is_Not_Implemented", true));
      }
      set
      {
        throw new Exception(BaseUtilities.GetResourceString("Method_Or_Operation_Is_Not_Implemented", true));
      }
    }
  }
}
