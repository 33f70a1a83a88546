/*
 * Gives a small data class three fields that the constructor fills from a new Random, and value
 * equality over those fields. Equals(object) rejects null and any object whose runtime type is not
 * exactly Foo, then defers to Equals(Foo), which compares A, B and C. GetHashCode mixes the same
 * three fields, so equal objects hash alike. The == and != operators route through the static
 * object.Equals, which handles null operands before reaching the overrides.
 */
using System;
using System.Xml.Serialization;

namespace GarlaRa
{
    /// <summary>
    /// A simple data class filled with random values.
    /// </summary>
    public class Foo : IEquatable<Foo>
    {
        public int A;
        public float B;
        public bool C;
        public Foo()
        {
            var r = new Random();
            A = r.Next();
            B = (float)r.NextDouble();
            C = r.Next() % 2 == 0;
            
        }

        /// <summary>
        /// Helpful for Debug.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", A, B, C);
        }

        /// <summary>
        /// Compares two Foo objects
        /// </summary>
        /// <returns>If equal, true.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type test means an instance of a class derived from Foo never equals a
            // Foo, even with identical fields.
            if (obj.GetType() != typeof (Foo))
                return false;
            return Equals((Foo) obj);
        }

        /// <summary>
        /// Compares two Foo objects for value.
        /// </summary>
        /// <param name="other">The other Foo.</param>
        /// <returns></returns>
        public bool Equals(Foo other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other.A == A && other.B == B && other.C.Equals(C);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = A;
                // Example: with A = 1, result becomes 397 XOR the hash of B. Unchecked lets the
                // multiply wrap instead of throwing on overflow.
                result = (result*397) ^ B.GetHashCode();
                result = (result*397) ^ C.GetHashCode();
                return result;
            }
        }

        public static bool operator ==(Foo left, Foo right)
        {
            // The static object.Equals returns true when both are null and false when only one is;
            // otherwise it calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(Foo left, Foo right)
        {
            return !Equals(left, right);
        }
    }
}
