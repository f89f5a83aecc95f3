using System;
using System.Collections;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Compares two ranges
  /// </summary>
  public class RangeComparer : IComparer
  {
    /// <summary>
    /// The direction that the sort should occur.
    /// </summary>
    private int m_sortDirectionFactor = 1;

    /// <summary>
    /// Ascending gives a factor of +1 and Descending gives -1, which reverses every comparison
    /// result.
    /// </summary>
    public RangeComparer(SortDirection sortDirection)
    {
      if (sortDirection == SortDirection.Descending)
      {
        m_sortDirectionFactor = -1;
      }
    }

    #region IComparer Members
    /// <summary>
    /// Ranges are ordered by width (End minus Start). A non-empty range counts as greater than a
    /// null or empty one. Example: in descending order, widths 5 and 2 compare as -1, so the 5
    /// comes first.
    /// </summary>
    int IComparer.Compare(Object x, Object y)
    {
      IRange rangeX = x as IRange;
      IRange rangeY = y as IRange;

      if (rangeX != null && !rangeX.IsEmpty() && rangeY != null && !rangeY.IsEmpty())
      {
        double rangeXWidth = rangeX.End - rangeX.Start;
        double rangeYWidth = rangeY.End - rangeY.Start;

        // return a comparison that indicates whether rangeX is before, after, or equal to rangeY.
        return rangeXWidth.CompareTo(rangeYWidth) * m_sortDirectionFactor;
      }
      else if (rangeX != null && !rangeX.IsEmpty() &&
        (rangeY == null || rangeY.IsEmpty()))
      {
        return m_sortDirectionFactor;
      }
      else if ((rangeX == null || rangeX.IsEmpty()) &&
        rangeY != null && !rangeY.IsEmpty())
      {
        return -1 * m_sortDirectionFactor;
      }

      // Two empty ranges compare equal, as do an empty one and a null one.
      return 0;
    }

    #endregion
  }
}
