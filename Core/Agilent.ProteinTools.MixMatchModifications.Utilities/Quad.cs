/*
 * Immutable holder for four values of independent types, read back through internal getters. Its
 * typed Equals returns false for null and otherwise requires each of the four components to equal
 * its counterpart by that component's own Equals.
 */
using System;

namespace Agilent.ProteinTools.MixMatchModifications.Utilities
{
    class Quad<L, ML, MR, R> : IEquatable<Quad<L, ML, MR, R>>
    {
        private readonly L _left;
        private readonly ML _middleLeft;
        private readonly MR _middleRight;
        private readonly R _right;

        public Quad(L left, ML middleLeft, MR middleRight, R right)
        {
            this._left = left;
            this._middleLeft = middleLeft;
            this._middleRight = middleRight;
            this._right = right;
        }

        internal L GetLeft()
        {
            return _left;
        }
        internal ML GetMiddleLeft()
        {
            return _middleLeft;
        }

        internal MR GetMiddleRight()
        {
            return _middleRight;
        }

        internal R GetRight()
        {
            return _right;
        }

        public bool Equals(Quad<L, ML, MR, R> o)
        {
            if (o == null) 
                return false;

            // Components are compared in order and the check stops at the first mismatch, so the
            // Equals of later components is not called.
            return this._left.Equals(o.GetLeft()) &&
                this._middleLeft.Equals(o.GetMiddleLeft()) &&
                this._middleRight.Equals(o.GetMiddleRight()) &&
                this._right.Equals(o.GetRight());
        }
    }
}
