using System;
using System.Collections.Generic;

namespace Fragment.Core.Pooling
{
    /// <summary>
    /// Keeps at most initialSize items; items returned beyond that are handed to destroy.
    /// </summary>
    public class Pool<T> where T : IPoolable
    {
        private readonly Stack<T>  _items = new Stack<T>();
        private readonly int       _initialSize;
        private readonly Func<T>   _create;
        private readonly Action<T> _destroy;

        public Pool(int initialSize, Func<T> create, Action<T> destroy)
        {
            _initialSize = initialSize;
            _create      = create;
            _destroy     = destroy;

            for (int i = 0; i < initialSize; i++)
            {
                _items.Push(create());
            }
        }

        /// <summary>
        /// Reuses a kept item, or creates one when none is left.
        /// </summary>
        public T Get()
        {
            T item = _items.Count > 0 ? _items.Pop() : _create();
            item.OnRestored();
            return item;
        }

        public void Return(T item)
        {
            item.OnReturnedToPool();

            if (_items.Count < _initialSize)
            {
                _items.Push(item);
            }
            else
            {
                _destroy(item);
            }
        }
    }
}
