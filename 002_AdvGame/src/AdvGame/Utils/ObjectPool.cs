/*
 * Pre-allocates an array of T instances and hands them out in order: GetOne advances a cursor,
 * Restart rewinds it so the same instances are handed out again, and the array doubles when the
 * cursor passes its end.
 */
using System;
using System.Collections.Generic;


namespace AdvGame.Utils
{
    internal class ObjectPool<T>
        where T : new()
    {
        private int m_index;
        private T[] m_items;

        public ObjectPool(int capacity)
        {
            m_items = new T[capacity];
            for (int i = 0; i < capacity; i++)
            {
                m_items[i] = new T();
            }
        }

        public T GetOne()
        {
            if (m_index >= m_items.Length)
            {
                ExtendCapacity();
            }
            return m_items[m_index++];
        }

        public IEnumerable<T> GetAll()
        {
            return m_items;
        }

        /// <summary>
        /// Objects are not reset here, so callers get back instances that still hold their earlier
        /// state.
        /// </summary>
        public void Restart()
        {
            m_index = 0;
        }

        private void ExtendCapacity()
        {
            var tempItems = new T[m_items.Length * 2];
            for (int i = m_items.Length - 1; i < tempItems.Length; i++)
            {
                tempItems[i] = new T();
            }

            Array.Copy(m_items, tempItems, m_items.Length);
            m_items = tempItems;
        }
    }
}
