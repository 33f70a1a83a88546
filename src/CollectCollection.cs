using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GarlaRa
{
    /// <summary>
    /// Variation of a collection that supports collecting garbage, items
    /// they will be cleaned up later by calling Collect.
    /// </summary>
    internal sealed class CollectCollection<T> : Collection<T>
    {
        private Collection<T> garbage;

        public Collection<T> Garbage
        {
            get { return garbage; }
            // Must not be set to null; Collect reads it unconditionally.
            set { garbage = value; }
        }

     
        public CollectCollection()
        {
            this.garbage = new Collection<T>();
        }

        /// <summary>
        /// Removes each garbage item from this collection, then empties the garbage list. Items not
        /// present are skipped by Remove. Each garbage entry removes one occurrence, so duplicates
        /// remove several.
        /// </summary>
        public void Collect()
        {
            for (int i = 0; i < garbage.Count; i++)
                this.Remove(garbage[i]);

            garbage.Clear();
        }
    }
}
