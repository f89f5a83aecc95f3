/*
 * Checks a sequence formula string against the shared chemistry data dictionary. Null or empty
 * input throws ArgumentNullException to the caller. Otherwise the dictionary's parse result
 * decides validity, and on failure the reported invalid elements are copied into the caller's
 * list. Any exception from the dictionary call counts as invalid.
 */
using System;
using System.Diagnostics;
using C = System.Collections;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class SequenceFormula
  {
    public static bool ValidateSequenceFormula(string strSeqFormula, ref C.ArrayList arrInvalidElement)
    {
      Trace.WriteLine("ValidateSequenceFormula");
      bool blnValidity = true;
      // Reset on every call, so the caller's list stays null unless the dictionary reports invalid
      // elements.
      arrInvalidElement = null;
      try
      {
        if (strSeqFormula == null || strSeqFormula == string.Empty)
        {
          blnValidity = false;
          Trace.WriteLine("strSeqFormula is null");
          // The outer try has no catch, so this reaches the caller; the finally block still writes
          // its trace line.
          throw new ArgumentNullException("strSeqFormula object is null or empty");
        }
        string[] strInvalidElements;
        int[] intInvalidElementIndexes;
        IChemDataDictionary chemDict = ChemDataDictionaryStore.Dictionary;

        try
        {
          blnValidity = chemDict.ValidateParseFormula(strSeqFormula, out strInvalidElements, out intInvalidElementIndexes);
          if (!blnValidity)
          {
            arrInvalidElement = new C.ArrayList();
            foreach (string strElement in strInvalidElements)
            {              
              arrInvalidElement.Add(strElement);
            }
          }
        }
        catch
        {
          // Any exception from parsing is treated as an invalid formula rather than passed on.
          blnValidity = false;
        }
      }
      finally
      {
        Trace.WriteLine("Out ValidateSequenceFormula");
      }
      return blnValidity;
    }
  }
}
