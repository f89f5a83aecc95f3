/*
 * Stores a mirror plot's settings and serializes them through ISerializable under custom keys. The
 * settings are the X-axis offset flag, the top and bottom offsets, and the top and bottom time
 * ranges. GetObjectData writes a version number and these five values, each under a name with a
 * shared prefix. The protected deserialization constructor reads the version first, rejects
 * anything above zero, then reads the same keys back. ToString describes the plot from both time
 * ranges, or returns an empty string if either one is missing.
 */
using System;

using System.Data;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [Serializable]
    public class MirrorPlotParent : ISerializable, IQualMirrorPlot
    {
        /// <summary>
        /// Prepended to every key that is written and read, so the keys in GetObjectData and in the
        /// deserialization constructor must match exactly.
        /// </summary>
        protected const string SerializationPrefix = "MirrorPlotParent+";

        /// <summary>
        /// Written as the format version. The deserialization constructor only reads values for 0,
        /// so a new version needs a matching branch there.
        /// </summary>
        readonly int m_version = 0;

        public bool OffsetXAxes { get; set; }
        public double TopOffset { get; set; }
        public double BottomOffset { get; set; }
		public Agilent.MassSpectrometry.DataAnalysis.IRange TopTimeRange { get; set; }
		public Agilent.MassSpectrometry.DataAnalysis.IRange BottomTimeRange { get; set; }

        /// <summary>
        /// Leaves both time ranges null, so ToString returns an empty string until both are
        /// assigned.
        /// </summary>
        public MirrorPlotParent()
        {
        }

		public override string ToString()
		{
			if (this.TopTimeRange != null && this.BottomTimeRange != null)
			{
				// The out value of ValueString is not used; this one variable receives both
				// outputs.
				int temp;
				string top = this.TopTimeRange.ValueString(true, out temp);
				string bottom = this.BottomTimeRange.ValueString(true, out temp);
				// The resource format takes the top range text as {0} and the bottom range text as
				// {1}.
				string value = string.Format(AppLogic.Resources.CommandDescriptions.MirrorPlot_0_1, top, bottom);
				return value;
			}
			else
				return string.Empty;
		}


        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationPrefix + "m_version", m_version);
			info.AddValue(SerializationPrefix + "OffsetXAxes", this.OffsetXAxes, typeof(bool));
			// Ranges are stored as object graphs, so their runtime types must be serializable; a
			// null range is written as null.
			info.AddValue(SerializationPrefix + "TopTimeRange", this.TopTimeRange, typeof(Agilent.MassSpectrometry.DataAnalysis.IRange));
			info.AddValue(SerializationPrefix + "BottomTimeRange", this.BottomTimeRange, typeof(Agilent.MassSpectrometry.DataAnalysis.IRange));
			info.AddValue(SerializationPrefix + "TopOffset", this.TopOffset, typeof(double));
			info.AddValue(SerializationPrefix + "BottomOffset", this.BottomOffset, typeof(double));
        }
        #endregion

        protected MirrorPlotParent(SerializationInfo info, StreamingContext context)
        {
            try
            {
                int version = info.GetInt32(SerializationPrefix + "m_version");
                // A negative version matches neither branch, so nothing is read and the properties
                // keep their default values.
                if (version>0)
                {
                    throw new SerializationException("Unrecognized m_version for MirrorPlotParent deserialization: " + version.ToString());
                }
                else if (version==0)
                {
					this.OffsetXAxes = (bool)info.GetValue(SerializationPrefix + "OffsetXAxes", typeof(bool));
					this.TopTimeRange = (Agilent.MassSpectrometry.DataAnalysis.IRange)info.GetValue(SerializationPrefix + "TopTimeRange", typeof(Agilent.MassSpectrometry.DataAnalysis.IRange));
					this.BottomTimeRange = (Agilent.MassSpectrometry.DataAnalysis.IRange)info.GetValue(SerializationPrefix + "BottomTimeRange", typeof(Agilent.MassSpectrometry.DataAnalysis.IRange));
					this.TopOffset = (double)info.GetValue(SerializationPrefix + "TopOffset", typeof(double));
					this.BottomOffset = (double)info.GetValue(SerializationPrefix + "BottomOffset", typeof(double));
                }
            }
            catch
            {
                // Rethrows unchanged, so a missing key or a rejected version reaches the code that
                // started deserialization.
                throw;
            }
        }

        #region IQualMirrorPlot Members

        /// <summary>
        /// This explicit interface member only has a getter and returns the value of the public
        /// read-write property.
        /// </summary>
        bool IQualMirrorPlot.OffsetXAxes
        {
            get { return this.OffsetXAxes; }
        }

        #endregion
    }
}
