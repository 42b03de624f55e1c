/*
 * Wraps a list of elements as a set, which is built either empty or from an array. A private Add
 * refuses an element that is already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mathematics
{
    public class Set<TElement>
    {
        List<TElement> elements = new List<TElement>();

        public Set() { }

        /// <summary>
        /// A null array throws. Otherwise the elements are copied in order into the set's own list,
        /// so later writes to the array do not reach the set.
        /// </summary>
        public Set(TElement[] elements)
        {
            if (elements == null) throw new ArgumentNullException("elements");

            if (elements.Length > 0) this.elements.AddRange(elements);
        }

        /// <summary>
        /// Contains compares with the default equality of TElement, so duplicates are judged by
        /// Equals. For a reference type without an Equals override, that means by identity.
        /// </summary>
        void Add(TElement element)
        {
            if (elements.Contains(element)) throw new ArgumentException("The specified element is already part of this set: " + element.ToString(), "element");
            elements.Add(element);
        }

        public Set<TElement> GetComplement(Set<TElement> other)
        {
            throw new NotImplementedException("Set.GetComplement");
        }

        public Set<TElement> GetDifference(Set<TElement> other)
        {
            throw new NotImplementedException("Set.GetDifference");
        }

        public Set<TElement> GetIntersection(Set<TElement> other)
        {
            throw new NotImplementedException("Set.GetIntersection");
        }

        public Set<TElement> GetSymmetricDifference(Set<TElement> other)
        {
            throw new NotImplementedException("Set.GetSymmetricDifference");
        }

        public Set<TElement> GetUnion(Set<TElement> other)
        {
            throw new NotImplementedException("Set.GetUnion");
        }
    }
}
