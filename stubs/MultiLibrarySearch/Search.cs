// Stand-in for the multi-library search library: runs a client's search on each of its libraries
// and ranks the hits of all of them together, best first, keeping at most a given number.
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch
{
    /// <summary>How the hits of several libraries are ranked.</summary>
    public enum SearchMode
    {
        /// <summary>Library after library: the hits of an earlier library come first.</summary>
        Linear,

        /// <summary>The libraries as one: all hits ranked together.</summary>
        Composite,
    }

    /// <summary>The libraries a multi-library search runs on and how their hits compare.</summary>
    public interface IMultiLibrarySearchClient<T>
    {
        int LibraryCount { get; }

        /// <summary>The hits of one library.</summary>
        IList<T> Search(int libraryIndex);

        /// <summary>Below 0 when the first hit is the worse one, above 0 when it is the better one.</summary>
        int Compare(T o1, T o2);
    }

    /// <summary>Runs a multi-library search.</summary>
    public static class Search
    {
        /// <summary>
        /// The hits of every library of the client, best first, at most maxHits of them (all when
        /// maxHits is not positive).
        /// </summary>
        public static IList<T> Process<T>(IMultiLibrarySearchClient<T> client, int maxHits, SearchMode mode)
        {
            Comparison<T> bestFirst = (a, b) => client.Compare(b, a);
            List<T> hits = new List<T>();
            for (int i = 0; i < client.LibraryCount; i++)
            {
                List<T> libraryHits = new List<T>(client.Search(i) ?? new List<T>());
                if (mode == SearchMode.Linear)
                {
                    StableSort(libraryHits, bestFirst);
                }
                hits.AddRange(libraryHits);
            }
            if (mode == SearchMode.Composite)
            {
                StableSort(hits, bestFirst);
            }
            if (maxHits > 0 && hits.Count > maxHits)
            {
                hits.RemoveRange(maxHits, hits.Count - maxHits);
            }
            return hits;
        }

        private static void StableSort<T>(List<T> items, Comparison<T> comparison)
        {
            List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < items.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, T>(i, items[i]));
            }
            indexed.Sort((a, b) =>
            {
                int c = comparison(a.Value, b.Value);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < items.Count; i++)
            {
                items[i] = indexed[i].Value;
            }
        }
    }
}
