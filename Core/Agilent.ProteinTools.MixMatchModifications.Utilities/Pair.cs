/*
 * Immutable holder for two values, read back through internal getters. The typed Equals returns
 * false for null and otherwise needs both components equal by their own Equals; CachePair
 * overrides object Equals to loosen the right-hand check.
 */
using System;

namespace Agilent.ProteinTools.MixMatchModifications.Utilities
{
    class Pair<L, R> : IEquatable<Pair<L, R>>
    {
        private readonly L _left;
        private readonly R _right;

        public Pair(L left, R right)
        {
            this._left = left;
            this._right = right;
        }

        internal L GetLeft()
        {
            return _left;
        }

        internal R GetRight()
        {
            return _right;
        }

        public bool Equals(Pair<L, R> o)
        {
            if (o == null) 
                return false;
            
            return this._left.Equals(o.GetLeft()) && this._right.Equals(o.GetRight());
        }
    }
}
