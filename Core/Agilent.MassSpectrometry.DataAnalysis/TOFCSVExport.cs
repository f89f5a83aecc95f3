/*
 * Writes a mass-spectrometry data file as delimited text laid out in bracketed sections, by
 * overriding three hooks of CSVExport. WriteHeaderFilterInfo writes the data source and the m/z,
 * retention-time and threshold filter settings. WriteSpectraHeaderInfo writes the spectrum count
 * and the column format line, then opens the [spectra] section. WriteSpectrumIntoOutputFile
 * appends one row per spectrum it is given. All three write through the base class's writer and
 * use its delimiter, export parameters and cancel indicator, so rows fall under [spectra] only if
 * both header methods run first.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  #region CSV File
  public class TOFCSVExport : CSVExport
  {
    /// <summary>
    /// Sets header informtation of the data file used for export
    /// </summary>
    protected override void WriteHeaderFilterInfo()
    {
      IBDAFileInformation recInfo = m_BDADataAccess.FileInformation;

      m_StreamWriter.WriteLine("[data source]");
      m_StreamWriter.WriteLine("file name" + m_TextDelimter + m_ExportParams.FileName);
      m_StreamWriter.WriteLine("[filters]");

      // Mass Range - if no filter, then it is empty
      string massRange = "";
      // An empty m/z filter leaves nothing after the delimiter, giving "mass range" and a blank
      // cell; a set filter fills two cells, start then end.
      if (!m_ExportParams.MZFilterValue.IsEmpty())
      {
        massRange = m_ExportParams.MZFilterValue.Start.ToString() + m_TextDelimter + m_ExportParams.MZFilterValue.End.ToString();
      }
      m_StreamWriter.WriteLine("mass range" + m_TextDelimter + massRange);

      // Time Range - if no filter, then it is empty
      string timeRange = "";
      if (!m_ExportParams.RTFilterValue.IsEmpty())
      {
        timeRange = m_ExportParams.RTFilterValue.Start.ToString() + m_TextDelimter + m_ExportParams.RTFilterValue.End.ToString();
      }
      m_StreamWriter.WriteLine("time range" + m_TextDelimter + timeRange);
      
      // Abs threshold 
      string absThreshold = "";
      // The cell stays empty unless ProfileAbsThreshold is greater than zero.
      if (m_ExportParams.ProfileAbsThreshold > 0)
      {
        absThreshold = m_ExportParams.AbsThreshold.ToString();
      }
      m_StreamWriter.WriteLine("abundance threshold (absolute)" + m_TextDelimter + absThreshold);
    }

    /// <summary>
    /// Sets spectral information into the output export CSV file.
    /// </summary>
    /// <param name="chromLength">Number of spectra to write to the csv file.</param>
    protected override void WriteSpectraHeaderInfo(int chromLength)
    {
      // The count is written exactly as the caller passes it; rows written later are not counted
      // or checked against it.
      m_StreamWriter.WriteLine("number of spectra" + m_TextDelimter + chromLength.ToString());
      m_StreamWriter.WriteLine("[format]");
      // This line gives the column order that every row from WriteSpectrumIntoOutputFile follows:
      // seven fixed cells, then alternating x and y values.
      string line = "retention time" + m_TextDelimter + "sample" + m_TextDelimter + 
        "period" + m_TextDelimter + "experiment" + m_TextDelimter +
        "polarity" + m_TextDelimter + "scan type" + m_TextDelimter +
        "points" + m_TextDelimter + 
        " x1" + m_TextDelimter + "y1" + m_TextDelimter +
        "x2" + m_TextDelimter + "y2" + m_TextDelimter + "...";
      m_StreamWriter.WriteLine(line);
      m_StreamWriter.WriteLine("[spectra]");
    }

    /// <summary>
    /// Writes the spectral information such as mass and abundance values to the CSV file
    /// </summary>
    /// <param name="iter">iterator</param>
    /// <param name="retentionTime">retention time</param>
    /// <param name="spectrum">BDAspectrum object</param>
    protected override void WriteSpectrumIntoOutputFile(int iter, double retentionTime, IBDASpecData spectrum)
    {
      // A spectrum with no overall scan record writes no row at all, so the file can hold fewer
      // rows than the "number of spectra" value.
      BDASpecData bdaSpec = spectrum as BDASpecData;
      MSOverallScanRecordInfo scanRecord = bdaSpec.MSOverallScanRecordInformation;
      if (scanRecord == null)
      {
        return;
      }
      int totalDataPoints = spectrum.TotalDataPoints;
      string polarity = "+";

      if (spectrum.IonPolarity == IonPolarity.Negative)
      {
        polarity = "-";
      }

      string storageType = "profile";

      if (spectrum.MSStorageMode == MSStorageMode.PeakDetectedSpectrum)
      {
        storageType = "peak";
      }

      // The doubled delimiter leaves the sample column empty; TimeSegmentID fills the period
      // column and MethodNumber fills the experiment column.
      string line = retentionTime.ToString() + m_TextDelimter + m_TextDelimter +
          scanRecord.TimeSegmentID.ToString() + m_TextDelimter +
          scanRecord.MethodNumber.ToString() + m_TextDelimter +
          polarity + m_TextDelimter +
          storageType + m_TextDelimter;

      double[] massArr = spectrum.XArray;
      float[] yArray = spectrum.YArray;

      // The -1 values are placeholders and are read only when mzFilterRequired is true.
      double minMassFilter = -1;
      double maxMassFilter = -1;
      bool mzFilterRequired = false;

      if (!m_ExportParams.MZFilterValue.IsEmpty())
      {
        mzFilterRequired = true;
        minMassFilter = m_ExportParams.MZFilterValue.Start;
        maxMassFilter = m_ExportParams.MZFilterValue.End;
      }

      double absThreshold = 0; // default is no filter

      // The threshold applies only to profile spectra that are not peak-detected during export.
      // Peak spectra, and profile spectra exported with peak detection, keep every point that
      // passes the mass filter.
      if (spectrum.MSStorageMode == MSStorageMode.ProfileSpectrum)
      {
        if (!m_ExportParams.PeakDetectProfileData)
        {
          absThreshold = m_ExportParams.ProfileAbsThreshold;
        }
      }

      System.Text.StringBuilder str = new System.Text.StringBuilder();

      string massAbundanceTerminalStr = "";

      bool abundanceFilter = true;
      double numberOfDataPoints = 0;
      // Example with an m/z filter of 100–200 and masses 90, 150, 250: 90 is skipped, 150 is kept,
      // and 250 ends the loop. Points after the first mass above the range are never examined, so
      // the range is applied correctly only when XArray is in ascending order.
      for (int i = 0; i < totalDataPoints; i++)
      {
        // Cancelling stops the scan early, but the row is still written with the pairs gathered so
        // far.
        if (m_CancelIndicator.Cancel)
        {
          break;
        }

        abundanceFilter = true; // by default , export the data based on the mass filter
        if (mzFilterRequired)
        {
          if (massArr[i] < minMassFilter)
          {
            continue;
          }
          
          if (massArr[i] > maxMassFilter)
          {
            break;
          }
        }

        // With a threshold of 50, an abundance of 49.9 is dropped and 50 is kept.
        if (absThreshold > 0)
        {
          abundanceFilter = false;
          if (yArray[i] >= absThreshold)
          {
            abundanceFilter = true;
          }
        }

        if (abundanceFilter)
        {
          numberOfDataPoints++;
          str.AppendFormat("{0}{1}{2}", massArr[i], m_TextDelimter, yArray[i]);
            
          // The delimiter goes after each kept pair unless that pair sits at the array's final
          // index.
          if(i != totalDataPoints - 1)
          {
              str.Append(m_TextDelimter);
          }
        }
      }
      // write the mass abundance array
      massAbundanceTerminalStr = str.ToString();

      // The points column holds the number of kept pairs, not TotalDataPoints. Because it is a
      // double, a whole count such as 3 prints as "3".
      line = line + numberOfDataPoints.ToString() + m_TextDelimter;
      line = line + massAbundanceTerminalStr;

      m_StreamWriter.WriteLine(line);
      // Flushing after every row pushes each spectrum to the stream as soon as it is built.
      m_StreamWriter.Flush();
    }
  }
  #endregion

}
