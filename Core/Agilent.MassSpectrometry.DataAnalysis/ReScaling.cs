/*
 * Maps a value on a 0 to 100 scale linearly onto the range min to max, truncating to an integer.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ReScaling
    {
        int min_;
        double factor_;

        public ReScaling(int min, int max)
        {
            if (max >= min && min >= 0 && max >= 0 && min <= 100 && max <= 100)
            {
                min_ = min;
                // Example: min 20 and max 60 give factor 0.4, so Scale(50) is 40.
                factor_ = (max - min) / 100.0;
            }
            else throw new Exception("ReScaling with inconsistent boundary values");
        }

        public int Scale(int value)
        {
            return (int)(min_ + value * factor_);
        }

        public int Scale(double value)
        {
            return (int)(min_ + value * factor_);
        }
    }
}
