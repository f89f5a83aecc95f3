using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The units the program shows values in: chromatogram x (time) and spectrum x (m/z).</summary>
    public interface IPSetUnits : IParameterSet
    {
        /// <summary>Unit of chromatogram x values (minutes, seconds or scan numbers).</summary>
        DataUnit ChromXValueUnitType { get; set; }

        /// <summary>Unit of spectrum x values.</summary>
        DataUnit MsXValueUnitType { get; set; }

        /// <summary>The unit of a kind of value (its own unit for kinds the set does not govern).</summary>
        DataUnit GetUnits(DataValueType dvType);

        new IPSetUnits Clone();
    }

    /// <summary>The units the program shows values in.</summary>
    [Serializable]
    public class PSetUnits : ParameterSet, IPSetUnits
    {
        public static readonly string KeyChromXUnits = "ChromXUnits";
        public static readonly string KeyMsXUnits = "MsXUnits";

        public PSetUnits()
        {
            EnumParameter<DataUnit> chromX = new EnumParameter<DataUnit>(DataUnit.Minutes);
            chromX.ValueChoices = new DataUnit[] { DataUnit.Minutes, DataUnit.Seconds, DataUnit.ScanNumber };
            chromX.RestrictValueToChoices = true;
            chromX.DisplayName = "Chromatogram x axis";
            SetParameter(KeyChromXUnits, chromX);

            EnumParameter<DataUnit> msX = new EnumParameter<DataUnit>(DataUnit.Mz);
            msX.DisplayName = "Spectrum x axis";
            SetParameter(KeyMsXUnits, msX);
        }

        public PSetUnits(PSetUnits source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetUnits(this);
        }

        public new IPSetUnits Clone()
        {
            return (IPSetUnits)MakeClone();
        }

        public DataUnit ChromXValueUnitType
        {
            get { return ((EnumParameter<DataUnit>)this[KeyChromXUnits]).Value; }
            set { ((EnumParameter<DataUnit>)this[KeyChromXUnits]).Value = value; }
        }

        public DataUnit MsXValueUnitType
        {
            get { return ((EnumParameter<DataUnit>)this[KeyMsXUnits]).Value; }
            set { ((EnumParameter<DataUnit>)this[KeyMsXUnits]).Value = value; }
        }

        /// <summary>
        /// Times (retention and acquisition time and their differences) are in the chromatogram x
        /// unit, m/z values in the spectrum x unit; other kinds keep <see cref="DataUnit.None"/>
        /// (no conversion).
        /// </summary>
        public DataUnit GetUnits(DataValueType dvType)
        {
            switch (dvType)
            {
                case DataValueType.RetentionTime:
                case DataValueType.RetentionTimeDifference:
                    return ChromXValueUnitType;
                case DataValueType.Mz:
                    return MsXValueUnitType;
                default:
                    return DataUnit.None;
            }
        }
    }
}
