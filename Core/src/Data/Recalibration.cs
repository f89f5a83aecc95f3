/*
 * Models the mass calibration of TOF spectra as a parameter set with an ion polarity and steps
 * stored under keys. Step "0" holds the coefficients A and T0 of sqrt(m/z) = A (t - T0).
 * PSetTofCalibration converts masses to flight times and back from that step alone. Recalibrate
 * refits the same step in place from measured times of known masses, so later conversions on the
 * same object use the new coefficients. Clones go through MakeClone and the copy constructors,
 * which leave the copying to DataParameterSet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Formulas of TOF calibration steps.</summary>
    public enum TofCalibrationFormula
    {
        /// <summary>sqrt(m/z) = A (t - T0).</summary>
        Traditional = 0,
    }

    /// <summary>Converts between times of flight and m/z values.</summary>
    public interface ITofTimeMassConverter
    {
        double[] MassesToTimes(double[] masses);

        double[] TimesToMasses(double[] times);

        double MassToTime(double mass);

        double TimeToMass(double time);
    }

    /// <summary>Fits a calibration to times of flight of known masses.</summary>
    public interface ITofCalibrator
    {
        void Recalibrate(double[] times, double[] knownMasses);
    }

    /// <summary>One step of a TOF calibration.</summary>
    public interface IPSetTofCalStep : IParameterSet
    {
        TofCalibrationFormula CalibrationFormula { get; }

        double GetCoefficient(int index);
    }

    /// <summary>The traditional TOF calibration step: sqrt(m/z) = A (t - T0).</summary>
    [Serializable]
    public class PSetTraditionalTofCalStep : DataParameterSet, IPSetTofCalStep
    {
        public static readonly string KeyA = "A";
        public static readonly string KeyT0 = "T0";

        public PSetTraditionalTofCalStep()
            : this(1.0, 0.0)
        {
        }

        public PSetTraditionalTofCalStep(double a, double t0)
        {
            // A carries an exclusive limit at 0 while T0 gets LimitType.None, since the
            // conversions divide by A but T0 is a free offset.
            Put(KeyA, Number(a, DataValueType.Double, DataUnit.Dimensionless, 10, 0, LimitType.Exclusive), "A");
            Put(KeyT0, Number(t0, DataValueType.Double, DataUnit.Dimensionless, 10, double.MinValue, LimitType.None), "T0");
        }

        public PSetTraditionalTofCalStep(PSetTraditionalTofCalStep source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetTraditionalTofCalStep(this);
        }

        public TofCalibrationFormula CalibrationFormula
        {
            get { return TofCalibrationFormula.Traditional; }
        }

        /// <summary>Coefficient 0 is A, 1 is T0.</summary>
        public double GetCoefficient(int index)
        {
            // Indices follow the formula's order, and any other index throws rather than returning
            // a default.
            switch (index)
            {
                case 0:
                    return Get<double>(KeyA);
                case 1:
                    return Get<double>(KeyT0);
                default:
                    throw new ArgumentOutOfRangeException("index");
            }
        }

        public void SetCoefficients(double a, double t0)
        {
            Set(KeyA, a);
            Set(KeyT0, t0);
        }
    }

    /// <summary>
    /// The mass calibration of TOF spectra: its steps under the keys "0", "1"... (the stand-in's
    /// data has one traditional step: sqrt(m/z) = A (t - T0)).
    /// </summary>
    public interface IPSetTofCalibration : IParameterSet
    {
        int StepCount { get; }

        IonPolarity IonPolarity { get; set; }

        new IPSetTofCalibration Clone();
    }

    /// <summary>The mass calibration of TOF spectra.</summary>
    [Serializable]
    public class PSetTofCalibration : DataParameterSet, IPSetTofCalibration, ITofTimeMassConverter, ITofCalibrator
    {
        public static readonly string KeyIonPolarity = "IonPolarity";

        /// <summary>The acquisition's traditional calibration (the device layer's A and T0, t in ns).</summary>
        public PSetTofCalibration()
            : this(UserCalibration.AcquisitionA, UserCalibration.AcquisitionT0)
        {
        }

        public PSetTofCalibration(double a, double t0)
        {
            Put(KeyIonPolarity, new EnumParameter<IonPolarity>(IonPolarity.Positive), "Polarity");
            // Step keys are decimal strings counted from "0", and StepCount and Traditional both
            // depend on that key form.
            Put("0", new PSetTraditionalTofCalStep(a, t0), "Traditional");
        }

        public PSetTofCalibration(PSetTofCalibration source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetTofCalibration(this);
        }

        public new IPSetTofCalibration Clone()
        {
            return (IPSetTofCalibration)MakeClone();
        }

        public int StepCount
        {
            get
            {
                int count = 0;
                // Counts keys "0", "1", ... up to the first one that is missing or not a step, so
                // steps after a gap are not counted; with only step "0" the result is 1.
                while (GetParameter(count.ToString(CultureInfo.InvariantCulture)) is IPSetTofCalStep)
                {
                    count++;
                }
                return count;
            }
        }

        public IonPolarity IonPolarity
        {
            get { return Get<IonPolarity>(KeyIonPolarity); }
            set { Set(KeyIonPolarity, value); }
        }

        private PSetTraditionalTofCalStep Traditional
        {
            // The conversions and Recalibrate read step "0" through this cast, so that key must
            // hold a PSetTraditionalTofCalStep.
            get { return (PSetTraditionalTofCalStep)GetParameter("0"); }
        }

        public double MassToTime(double mass)
        {
            return MassesToTimes(new double[] { mass })[0];
        }

        public double TimeToMass(double time)
        {
            return TimesToMasses(new double[] { time })[0];
        }

        public double[] MassesToTimes(double[] masses)
        {
            double a = Traditional.GetCoefficient(0), t0 = Traditional.GetCoefficient(1);
            double[] times = new double[masses.Length];
            for (int i = 0; i < masses.Length; i++)
            {
                // Solving sqrt(m) = A (t - T0) for t gives sqrt(m) / A + T0, and a negative mass
                // is treated as 0 and maps to T0; for A = 2 and T0 = 8, a mass of 16 gives 4 / 2 +
                // 8 = 10.
                times[i] = Math.Sqrt(Math.Max(0, masses[i])) / a + t0;
            }
            return times;
        }

        public double[] TimesToMasses(double[] times)
        {
            double a = Traditional.GetCoefficient(0), t0 = Traditional.GetCoefficient(1);
            double[] masses = new double[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                // This is the inverse: with A = 2 and T0 = 8, t = 10 gives a root of 4 and a mass
                // of 16; a time below T0 gives a negative root whose square is still positive.
                double root = a * (times[i] - t0);
                masses[i] = root * root;
            }
            return masses;
        }

        /// <summary>
        /// Fits A and T0 by least squares of sqrt(m/z) against t (one known mass shifts T0
        /// only).
        /// </summary>
        public void Recalibrate(double[] times, double[] knownMasses)
        {
            // Each time must pair with one known mass, and at least one pair is needed.
            if (times == null || knownMasses == null || times.Length != knownMasses.Length || times.Length == 0)
            {
                throw new ArgumentException("Times and known masses of equal, non-zero number are needed.");
            }
            int n = times.Length;
            double a = Traditional.GetCoefficient(0);
            if (n == 1)
            {
                // With one pair, A is kept and only T0 moves so that the pair fits exactly: A = 2,
                // t = 10 and mass 16 give T0 = 10 - 4 / 2 = 8.
                Traditional.SetCoefficients(a, times[0] - Math.Sqrt(knownMasses[0]) / a);
                return;
            }
            double st = 0, sr = 0, stt = 0, str = 0;
            for (int i = 0; i < n; i++)
            {
                // The regression is done on sqrt(mass) against time, which makes the formula
                // linear in t.
                double r = Math.Sqrt(knownMasses[i]);
                st += times[i];
                sr += r;
                stt += times[i] * times[i];
                str += times[i] * r;
            }
            double denominator = n * stt - st * st;
            // The denominator is n squared times the variance of the times, so it is zero only
            // when all times are equal and no slope exists.
            if (denominator == 0)
            {
                throw new ArgumentException("The times of the known masses must differ.");
            }
            // Least-squares slope and intercept. For times 10 and 20 with masses 400 and 900
            // (roots 20 and 30), n = 2, st = 30, sr = 50, stt = 500 and str = 800, so the slope is
            // (1600 - 1500) / 100 = 1 and the intercept is (50 - 30) / 2 = 10, giving A = 1 and T0
            // = -10.
            double slope = (n * str - st * sr) / denominator;
            double intercept = (sr - slope * st) / n;
            // sqrt(m) = slope t + intercept = A (t - T0)
            Traditional.SetCoefficients(slope, -intercept / slope);
        }
    }
}
