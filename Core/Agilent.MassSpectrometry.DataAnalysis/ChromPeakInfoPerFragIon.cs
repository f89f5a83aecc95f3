/*
 * Holds one fragment ion's chromatogram peak values as entries in the ValueDictionary inherited
 * from IdentificationResults. The static constructor builds a single attribute roster and unit map
 * for the class, and every instance constructor hands that roster, a new UnitDictionary built from
 * the map, and the table name to the base class. The explicit interface properties read a value
 * only when HasValue reports it set; otherwise they return NaN, an empty string, false or Unknown.
 * Clone goes through the copy constructor. Serialization adds a version entry under a
 * class-prefixed key, and the deserializing constructor checks it.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agilent.MassSpectrometry.DataAnalysis.Utils;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Pcdl;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
    public class ChromPeakInfoPerFragIon : IdentificationResults, IChromPeakInfoPerFragIon, ICloneable, ISerializable
    {
        #region Serialization and Construction Support

        /// <summary>
        /// VERSION_STRING is joined to NestedTableNameAsPREFIX, so the saved key is
        /// "ChromPeakInfoPerFragIon+m_version".
        /// </summary>
        private const string VERSION_STRING = "m_version", VALUEDICT_STRING = "m_valueDict";
        /// <summary>
        /// Only the copy constructor assigns this readonly field, so it otherwise keeps its default
        /// of 0. VGetObjectData writes that value, and the deserializing constructor accepts it.
        /// </summary>
        private readonly int m_version;

        ///<summary>
        ///The name of this table (string)
        ///</summary>
        private static string NestedTableName = "ChromPeakInfoPerFragIon";
        /// <summary>
        /// The prefix keeps this class's version entry apart from the names the base class adds to
        /// the same SerializationInfo. SerializationInfo.AddValue throws on a duplicate name.
        /// </summary>
        private static string NestedTableNameAsPREFIX = "ChromPeakInfoPerFragIon+";

        /// <summary>
        /// This attribute <b>MUST</b> be consistently maintained as an accurate roster of attributes for this class.
        /// </summary>
        [NonSerialized]
        public static AttributeDefinitions m_attrDefs = null;

        /// <summary>
        /// This mapping <b>MUST</b> be kept internally consistent. If you add units you <i>must</i> add them to the DataUnit enum and add appropriate valid mappings.
        /// </summary>
        [NonSerialized]
        public static UnitDictionary m_unitDict = null;

        /// <summary>
        /// Shared constructor that initializes the <b>m_attrDefs</b> and <b>m_unitDict</b> variables.
        /// </summary>
        static ChromPeakInfoPerFragIon()
        {
            // A static constructor runs before the first instance constructor, including its
            // base-call arguments, so m_attrDefs and m_unitDict are never null when they are
            // passed to the base.
            InitializeAttrDefs();
            InitializeUnitDict();
        }

        private static void InitializeAttrDefs()
        {
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            // Each entry gives an attribute, its stored CLR type and a DataValueType.
            // DataValueType is also the key type of m_unitDict, so only the entries whose
            // DataValueType appears there get a unit. CompoundID differs from the others in its
            // sixth argument, and FragIonSource differs in its last.
            m_attrDefs.Add(ResultAttribute.CompoundID, Compound.c_Tgt, typeof(Int64), DataValueType.None, false, true, true);
            m_attrDefs.Add(ResultAttribute.MZ, Compound.c_Tgt, typeof(double), DataValueType.MassToChargeRatio, false, false, true);
            m_attrDefs.Add(ResultAttribute.Height, Compound.c_Tgt, typeof(double), DataValueType.AbsoluteIntensity, false, false, true);
            m_attrDefs.Add(ResultAttribute.RetentionTime, Compound.c_Tgt, typeof(double), DataValueType.Time, false, false, true);
            m_attrDefs.Add(ResultAttribute.RetentionTimeDiff, Compound.c_Tgt, typeof(double), DataValueType.TimeDiff, false, false, true);
            m_attrDefs.Add(ResultAttribute.CoeultionScore, Compound.c_Tgt, typeof(double), DataValueType.None, false, false, true);
            m_attrDefs.Add(ResultAttribute.SignalToNoise, Compound.c_Tgt, typeof(double), DataValueType.Significance, false, false, true);
            m_attrDefs.Add(ResultAttribute.CollisionEnergy, Compound.c_Tgt, typeof(double), DataValueType.None, false, false, true);
            m_attrDefs.Add(ResultAttribute.FragmentorVoltage, Compound.c_Tgt, typeof(double), DataValueType.None, false, false, true);
            m_attrDefs.Add(ResultAttribute.FragmentIonsNotes, Compound.c_Tgt, typeof(string), DataValueType.None, false, false, true);
            m_attrDefs.Add(ResultAttribute.IonConfirmation, Compound.c_Tgt, typeof(bool), DataValueType.None, false, false, true);
            m_attrDefs.Add(ResultAttribute.FragIonParentCpdName, Compound.c_Tgt, typeof(string), DataValueType.None, false, false, true);
            // FragIonSource is stored as the FragmentIonSource enum itself, which the getter casts
            // back directly.
            m_attrDefs.Add(ResultAttribute.FragIonSource, Compound.c_Tgt, typeof(FragmentIonSource), DataValueType.None, false, false, false);
        }

        private static void InitializeUnitDict()
        {
            // Only Time, TimeDiff, MassToChargeRatio and AbsoluteIntensity are mapped.
            // Significance, used by SignalToNoise, and None get no unit entry.
            m_unitDict = new UnitDictionary();
            m_unitDict.Add(DataValueType.Time, DataUnit.Minute);
            m_unitDict.Add(DataValueType.TimeDiff, DataUnit.Minute);
            m_unitDict.Add(DataValueType.MassToChargeRatio, DataUnit.MassToChargeRatio);
            m_unitDict.Add(DataValueType.AbsoluteIntensity, DataUnit.Counts);
        }

        /// <summary>
        /// The base receives a new UnitDictionary built from the shared map, not the shared map
        /// object itself.
        /// </summary>
        public ChromPeakInfoPerFragIon() :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            // GetType().Name is the runtime type name, so a derived instance records its own class
            // name here.
            this.ValueDictionary.OwningClass = this.GetType().Name;
        }

        /// <summary>
        /// Copies only the attributes the source actually holds. An attribute unset in the source
        /// stays unset here, instead of receiving the NaN, empty or default value the source's
        /// getters would return.
        /// </summary>
        public ChromPeakInfoPerFragIon(IFragmentIonInfo iFragInfo)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            this.ValueDictionary.OwningClass = this.GetType().Name;
            // HasValue is reached through the concrete FragmentIonInfo. If iFragInfo is null or
            // another implementation, the new object is left with no values and only OwningClass
            // set.
            FragmentIonInfo fragInfo = iFragInfo as FragmentIonInfo;
            if (fragInfo == null)
                return;
            if (fragInfo.HasValue(ResultAttribute.MZ))
                (this as IChromPeakInfoPerFragIon).MZ = iFragInfo.MZ;
            if (fragInfo.HasValue(ResultAttribute.CollisionEnergy))
                (this as IChromPeakInfoPerFragIon).CollisionEnergy = iFragInfo.CollisionEnergy;
            if (fragInfo.HasValue(ResultAttribute.FragmentorVoltage))
                (this as IChromPeakInfoPerFragIon).FragmentorVoltage = iFragInfo.FragmentorVoltage;
            if (fragInfo.HasValue(ResultAttribute.RetentionTime))
                (this as IChromPeakInfoPerFragIon).RetentionTime = iFragInfo.RetentionTime;
            if (fragInfo.HasValue(ResultAttribute.RetentionTimeDiff))
                (this as IChromPeakInfoPerFragIon).RetentionTimeDiff = iFragInfo.RetentionTimeDiff;
            if (fragInfo.HasValue(ResultAttribute.Height))
                (this as IChromPeakInfoPerFragIon).Height = iFragInfo.Height;
            if (fragInfo.HasValue(ResultAttribute.SignalToNoise))
                (this as IChromPeakInfoPerFragIon).SignalToNoise = iFragInfo.SignalToNoise;
            if (fragInfo.HasValue(ResultAttribute.CoeultionScore))
                (this as IChromPeakInfoPerFragIon).CoeultionScore = iFragInfo.CoeultionScore;
            if (fragInfo.HasValue(ResultAttribute.FragmentIonsNotes))
                (this as IChromPeakInfoPerFragIon).FragmentIonsNotes = iFragInfo.FragmentIonsNotes;
            // The source exposes this flag as IonConfirmed, while this class stores it under
            // ResultAttribute.IonConfirmation.
            if (fragInfo.HasValue(ResultAttribute.IonConfirmation))
                (this as IChromPeakInfoPerFragIon).IonConfirmation = iFragInfo.IonConfirmed;
            if (fragInfo.HasValue(ResultAttribute.FragIonParentCpdName))
                (this as IChromPeakInfoPerFragIon).FragIonParentCpdName = iFragInfo.FragIonParentCpdName;
            if (fragInfo.HasValue(ResultAttribute.FragIonSource))
                (this as IChromPeakInfoPerFragIon).FragIonSource = iFragInfo.FragIonSource;
        }

        /// <summary>
        /// The base copy constructor copies the inherited state. m_version is copied explicitly,
        /// and OwningClass is set again from this object's runtime type.
        /// </summary>
        public ChromPeakInfoPerFragIon(ChromPeakInfoPerFragIon source)
            : base(source)
        {
            this.m_version = source.m_version;
            this.ValueDictionary.OwningClass = this.GetType().Name;
        }

        /// <summary>
        /// Returns the shared static roster instance; no new one is built per object.
        /// </summary>
        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = m_attrDefs;
        }

        /// <summary>
        /// Returns the shared static unit map, not the per-instance copy made by the constructors.
        /// </summary>
        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = m_unitDict;
        }

        #endregion

        /// <summary>
        /// ProductMZ of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.MZ
        {
            get
            {
                // The HasValue check keeps the cast from running on a missing entry. NaN marks an
                // unset value, and because NaN never equals itself, callers must test it with
                // double.IsNaN rather than ==.
                if (((IResultAttributes)this).HasValue(ResultAttribute.MZ))
                    return (double)this.ValueDictionary[ResultAttribute.MZ];
                else
                    return System.Double.NaN;
            }
            set
            {
                // Setting any value, NaN included, makes HasValue true from then on.
                this.ValueDictionary[ResultAttribute.MZ] = value;
            }
        }

        /// <summary>
        /// Height of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.Height
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.Height))
                    return (double)this.ValueDictionary[ResultAttribute.Height];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.Height] = value; }
        }

        /// <summary>
        /// RT of apex of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.RetentionTime
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.RetentionTime))
                    return (double)this.ValueDictionary[ResultAttribute.RetentionTime];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.RetentionTime] = value; }
        }

        /// <summary>
        /// RT difference between the measured and expected RT
        /// </summary>
        double IChromPeakInfoPerFragIon.RetentionTimeDiff
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.RetentionTimeDiff))
                    return (double)this.ValueDictionary[ResultAttribute.RetentionTimeDiff];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.RetentionTimeDiff] = value; }
        }

        /// <summary>
        /// Co-eultion score of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.CoeultionScore
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.CoeultionScore))
                    return (double)this.ValueDictionary[ResultAttribute.CoeultionScore];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.CoeultionScore] = value; }
        }

        /// <summary>
        /// Inspector specifies some remarks about this ion.
        /// </summary>
        string IChromPeakInfoPerFragIon.FragmentIonsNotes
        {
            // An unset note and a note explicitly set to an empty string read back the same.
            get 
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.FragmentIonsNotes))
                    return (string)this.ValueDictionary[ResultAttribute.FragmentIonsNotes];
                else
                    return string.Empty;
            }
            set
            {
                this.ValueDictionary[ResultAttribute.FragmentIonsNotes] = value;
            }
        }

        /// <summary>
        /// Fragmentor voltage of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.FragmentorVoltage
        {
            get 
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.FragmentorVoltage))
                    return (double)this.ValueDictionary[ResultAttribute.FragmentorVoltage];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.FragmentorVoltage] = value; }
        }

        /// <summary>
        /// Collision energy of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.CollisionEnergy
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.CollisionEnergy))
                    return (double)this.ValueDictionary[ResultAttribute.CollisionEnergy];
                else
                    return System.Double.NaN;
            }
            set { this.ValueDictionary[ResultAttribute.CollisionEnergy] = value; }
        }

        /// <summary>
        /// Signal to noise ratio of the chromatogram peak
        /// </summary>
        double IChromPeakInfoPerFragIon.SignalToNoise
        {
            get
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.SignalToNoise))
                    return (double)this.ValueDictionary[ResultAttribute.SignalToNoise];
                else
                    return System.Double.NaN;
            }
            set
            {
                this.ValueDictionary[ResultAttribute.SignalToNoise] = value;
            }
        }

        /// <summary>
        /// To specify if the fragment ion(s) are confirmed
        /// </summary>
        bool IChromPeakInfoPerFragIon.IonConfirmation
        {
            get 
            {
                if (((IResultAttributes)this).HasValue(ResultAttribute.IonConfirmation))
                {
                    object objValue = this.ValueDictionary[ResultAttribute.IonConfirmation];
                    // Convert.ToBoolean, rather than a cast, accepts a stored bool or another
                    // convertible form. For example, the string "True" gives true and the number 0
                    // gives false.
                    return Convert.ToBoolean(objValue);
                }
                else
                    return false;
            }
            set
            {
                this.ValueDictionary[ResultAttribute.IonConfirmation] = value;
            }
        }

        string IChromPeakInfoPerFragIon.FragIonParentCpdName
        {
            get
            {
                // Like FragmentIonsNotes, an unset value reads as string.Empty.
                if (((IResultAttributes)this).HasValue(ResultAttribute.FragIonParentCpdName))
                    return (string)this.ValueDictionary[ResultAttribute.FragIonParentCpdName];
                else
                    return string.Empty;
            }
            set
            {
                this.ValueDictionary[ResultAttribute.FragIonParentCpdName] = value;
            }
        }

        FragmentIonSource IChromPeakInfoPerFragIon.FragIonSource
        {
            get
            {
                // An unset source reads as FragmentIonSource.Unknown, so an explicitly stored
                // Unknown looks the same as an unset one.
                if (((IResultAttributes)this).HasValue(ResultAttribute.FragIonSource))
                return (FragmentIonSource)this.ValueDictionary[ResultAttribute.FragIonSource];
                else
                    return FragmentIonSource.Unknown;
            }
            set
            {
                this.ValueDictionary[ResultAttribute.FragIonSource] = value;
            }
        }




        #region ICloneable Members

        /// <summary>
        /// Goes through the copy constructor, so the clone is always a ChromPeakInfoPerFragIon,
        /// whatever the runtime type of this object.
        /// </summary>
        object ICloneable.Clone()
        {
            return new ChromPeakInfoPerFragIon(this);
        }

        #endregion



        #region serialization

        /// <summary>
        /// The base constructor restores the inherited state first. This class then reads its own
        /// version entry.
        /// </summary>
        protected ChromPeakInfoPerFragIon(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                // The version is read into a local variable, so the field keeps its default value.
                // A value above 0 is rejected; 0 is accepted.
                int m_version = info.GetInt32(NestedTableNameAsPREFIX + VERSION_STRING);
                if (m_version > 0)
                {
                    throw new SerializationException("Unrecognized m_version for ChromPeakInfoPerFragIon deserialization: " + m_version);
                }
                // Points the inherited m_attDefs at the shared static roster, the same instance
                // that VInitializeAttributeDefinitions hands out.
                m_attDefs = m_attrDefs;
                u = m_unitDict;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The base data is written first and then this class's version under its prefixed key.
        /// Lookups in SerializationInfo go by name, so the read side does not depend on this order.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue(NestedTableNameAsPREFIX + VERSION_STRING, m_version);
        }
        #endregion


    }
}
