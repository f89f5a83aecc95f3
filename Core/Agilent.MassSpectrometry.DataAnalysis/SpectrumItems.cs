using System;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Contains methods for manipulating FX data selections.
	/// </summary>
	public class RangeSelection : System.IComparable<RangeSelection>
	{
		/// <summary>
		/// Constructs a selection
		/// </summary>
		/// <param name="min">Minimum domain value in domain units</param>
		/// <param name="max">Maximum domain value in domain units</param>
		/// <param name="lineColor">Line color</param>
		/// <param name="fillColor">Fill color</param>
		public RangeSelection(double min, double max, System.Drawing.Color lineColor, System.Drawing.Color fillColor)
		{
			// No check is made that min is at most max; Overlaps and CompareTo assume it.
			m_min = min;
			m_max = max;
			m_lineColor = lineColor;
			m_fillColor = fillColor;
		}

		/// <summary>
		/// Minimum domain value in domain units
		/// </summary>
		public double Min
		{
			get { return m_min; }
			set { m_min = value; }
		}

		/// <summary>
		/// Maximum domain value in domain units
		/// </summary>
		public double Max
		{
			get { return m_max; }
			set { m_max = value; }
		}

		/// <summary>
		/// Line color
		/// </summary>
		public System.Drawing.Color LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		/// <summary>
		/// Fill color
		/// </summary>
		public System.Drawing.Color FillColor
		{
			get { return m_fillColor; }
			set { m_fillColor = value; }
		}

		/// <summary>
		/// Returns true if this selection overlaps another selection
		/// </summary>
		/// <param name="min">New selection minimum</param>
		/// <param name="max">New selection maximum</param>
		public bool Overlaps(double min, double max)
		{
			// If to the right.
			if (m_min > max)
			{
				return false;
			}

			// If to the left.
			if (m_max < min)
			{
				return false;
			}

			return true;
		} // Overlaps

		#region IComparable implementation

		/// <summary>
		/// Orders by Min only, so two selections with equal Min compare as equal whatever their
		/// Max.
		/// </summary>
		int System.IComparable<RangeSelection>.CompareTo(RangeSelection selection)
		{
			double delta = m_min - selection.m_min;
			if (0 > delta)
			{
				return -1;
			}
			else if (0 < delta)
			{
				return 1;
			}
			return 0;
		}

		#endregion

		private double m_min;
		private double m_max;
		private System.Drawing.Color m_lineColor;
		private System.Drawing.Color m_fillColor;
	}

	/// <summary>
	/// Collection of FX data selections.
	/// Implements a list-sort for selections sections.  Also includes functionality
	/// for determining whether a new selection overlaps any of the selections in the 
	/// collection.
	/// </summary>
	public sealed class RangeSelectionCollection : IEnumerable<RangeSelection>, IEnumerable, IDisposable
	{
		/// <summary>
		/// Constructs selections collection.
		/// </summary>
		public RangeSelectionCollection()
		{
            selections = new List<RangeSelection>();
            m_unit = DataUnit.Unknown;
        }

		/// <summary>
		/// Finalize the instance when the garbage collection occurs.
		/// </summary>
		~RangeSelectionCollection()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose the object.
		/// </summary>
		/// <param name="disposing">True if the this is to be disposed immediately.</param>
		private void Dispose(bool disposing)
		{
			// ensure not already disposed
			if (disposing && selections != null)
			{
				// clean up managed resources if any
				selections.Clear();
				selections = null;
			}
		}

		/// <summary>
		/// Dispose the object immediately.  In normal operation, dispose is not called,
		/// rather when the garbage collection occurs, the Finalize() is called.
        /// However, dispose can be used for testing and also in case the garbage collection 
        /// does not occur.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			// Prevent this item from being put onto the finalize queue twice.
			GC.SuppressFinalize(this);
		}

		#region IEnumerable implementation

		IEnumerator<RangeSelection> IEnumerable<RangeSelection>.GetEnumerator()
		{
			return selections.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return selections.GetEnumerator();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Number of selections.
		/// </summary>
		public int Count
		{
			get
			{
				return selections.Count;
			}
		}

		/// <summary>
		/// Gets or sets the selection at the specified index.
		/// </summary>
		public RangeSelection this[int index]
		{
			get
			{
				return selections[index];
			}
			set
			{
				selections[index] = value;
			}
		}

		/// <summary>
		/// Adds a selection.
		/// </summary>
		public void Add(RangeSelection selection)
		{
			selections.Add(selection);
		}

		/// <summary>
		/// Removes a selection.
		/// </summary>
		public void Remove(RangeSelection selection)
		{
			selections.Remove(selection);
		}

		/// <summary>
		/// Removes the selection at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			selections.RemoveAt(index);
		}

		/// <summary>
		/// Removes all selections.
		/// </summary>
		public void Clear()
		{
			selections.Clear();
		}
		
		/// <summary>
		/// Checks for overlap between this selection and those previously defined.
		/// </summary>
		/// <param name="min">New selection minimum</param>
		/// <param name="max">New selection maximum</param>
		public bool Overlaps(double min, double max)
		{
			// Endpoints may be given in either order; (5, 2) is tested as 2..5.
			double lowValue = Math.Min(min, max);
			double highValue = Math.Max(min, max);

			foreach (RangeSelection selection in selections)
			{
				if (selection.Overlaps(lowValue, highValue))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sort contents.  Must be done explicitly using this.
		/// </summary>
		public void Sort()
		{
			// List.Sort is not stable, so selections with equal Min may come out in any order.
			selections.Sort();
		}

		/// <summary>
		/// Gets or sets DataUnit of selections.
		/// </summary>
		public DataUnit Unit
		{ 
			get
			{
				return m_unit;
			}
			set
			{
				m_unit = value;
			}
		}

		/// <summary>
		/// Converts selections from current units to specified unit.
		/// </summary>
		/// <param name="converter"></param>
		/// <param name="unit"></param>
		public void Convert(IUnitsConverter converter, DataUnit unit)
		{
            // The delay time is taken only when the converter is also IFXData; otherwise it is 0.
            double delayTime = 0.0;
            IFXData fxData = converter as IFXData;
            if (fxData != null)
                delayTime = fxData.DelayTime;
            // UnitConverterDelayChange may swap the converter through ref. The finally block
            // always restores it, even if a conversion throws.
            double saveDelayTime = FXDataBase.UnitConverterDelayChange(ref converter, delayTime);
            try
            {
                int iSelection = 0;
                for (; iSelection < this.Count; iSelection++)
                {
                    RangeSelection selection = this[iSelection];
                    // Min and Max are converted separately and are not reordered afterwards.
                    selection.Min = converter.Convert(m_unit, unit, selection.Min);
                    selection.Max = converter.Convert(m_unit, unit, selection.Max);
                }
                // The unit is updated only after every selection converts. If one throws partway,
                // earlier selections are already converted while Unit still names the old unit.
                m_unit = unit;
            }
            finally
            {
                FXDataBase.UnitConverterDelayRestore(converter, saveDelayTime);
            }
		}

		#endregion 

		private List<RangeSelection> selections;
		private DataUnit m_unit;
	}
}
