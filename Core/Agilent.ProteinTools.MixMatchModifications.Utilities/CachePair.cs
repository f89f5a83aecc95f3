/*
 * Integer-double pair whose object Equals accepts any Pair<int,double> with the same integer and a
 * double within this instance's tolerance, which is 0.001 unless SetEpsilon changes it.
 */
using System;

namespace Agilent.ProteinTools.MixMatchModifications.Utilities
{
    class CachePair : Pair<int,double>
    {
        double _epsilon = 0.001;

        public CachePair(int left, double right) : base(left, right)
        {
            
        }

        internal void SetEpsilon(double epsilonValue)
        {
            _epsilon = epsilonValue;
        }

        public override bool Equals(Object o)
        {
            if (!( o is Pair<int, double>)) return false;
            
            Pair<int, double> o1 = o as Pair<int, double>;
            // Example: 1.0004 against 1.0 differs by 0.0004 and matches.
            double diffRel = this.GetRight() - o1.GetRight();
            return this.GetLeft().Equals(o1.GetLeft()) && Math.Abs(diffRel) < _epsilon;
            
        }
    }
}
