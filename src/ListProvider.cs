/*
 * Serves items from an in-memory list through IItemsProvider, supplying the total count and copied
 * sub-ranges by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTo.JallaFen.App
{
    public class ListProvider<T> : IItemsProvider<T>
    {
        private IList<T> m_Items;

        public ListProvider(IList<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            m_Items = items;
        }


        public int FetchCount()
        {
            return m_Items.Count;
        }

        /// <summary>
        /// Skip and Take clamp out-of-range values, so a start index past the end yields an empty
        /// list; ToList returns a new list holding that range.
        /// </summary>
        public IList<T> FetchRange(int startIndex, int count)
        {
            return m_Items.Skip(startIndex).Take(count).ToList();
        }
    }
}
