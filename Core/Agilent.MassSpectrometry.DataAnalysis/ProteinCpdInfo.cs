/*
 * Plain serializable record with public fields holding a compound's target mass, its ion sets, a
 * fit score, a height, and two later-added values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
    public class ProteinCpdInfo
    {
        /// <summary>Target mass of this compound.</summary>
        public double targetMass;

        /// <summary>Ion set list.</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "IonSetList has to be publicly settable 'cause other library classes need to be able to set it.")]
        public List<IonSet> ionSetList;

        public int FitScore;
        
        public double Height;

        /// <summary>
        /// OptionalField lets older serialized data that lacks this field still deserialize,
        /// leaving it at 0.0; the same holds for Significance.
        /// </summary>
        [OptionalField]
        public double Uncertainty;

        [OptionalField]
        public double Significance;
    }
}
