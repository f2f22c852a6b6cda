/*
 * Fixed-capacity ring buffer of references that overwrites the oldest item once full. Push writes
 * at _tail and advances it, and Pop reads and clears the slot at _head. _isFull tells a full
 * buffer from an empty one, since both have _head equal to _tail. GetLength and enumeration walk
 * from _head and stop at the first null slot, so a pushed null ends them early.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Fragment.DataStructures
{
    public class CircularBuffer<T> : IEnumerable<T> where T : class
    {
        private readonly T[] _buffer;
        private readonly int _size;
        private          int _head;
        private          int _tail;
        private          bool _isFull;

        /// <summary>
        /// Indexes the raw array, not relative to _head, so index 0 is the oldest item only while
        /// _head is 0.
        /// </summary>
        public T this[int index] => _buffer[index];
        
        public bool IsEmpty => !_isFull && _head == _tail;
        
        /// <summary>
        /// Capacity must be at least 1. With 0, the first Push indexes past the empty array.
        /// </summary>
        public CircularBuffer(int capacity)
        {
            _size = capacity;
            _buffer = new T[capacity];
            _head = 0;
            _tail = 0;
            _isFull = false;
        }
        
        public void Push(T item)
        {
            _buffer[_tail] = item;
            
            // When full, _tail sits on _head, so this write replaced the oldest item and _head
            // moves to the next-oldest. With capacity 3 after A, B, C, both indices are 0; D
            // overwrites A in slot 0, and _head and _tail become 1.
            if (_isFull && _tail == _head)
            {
                _head = (_head + 1) % _size;                
            }
            else if ((_tail + 1) % _size == _head)
            {
                // This write filled the last free slot.
                _isFull = true;
            }
            
            _tail = (_tail + 1) % _size;
        }
        
        public T Pop()
        {
            if (IsEmpty)
            {
                throw new InvalidOperationException("Buffer is empty");
            }
            
            T item = _buffer[_head];
            // Clearing the slot keeps the null-terminated walk in GetLength and the enumerator
            // correct.
            _buffer[_head] = null;
            _head = (_head + 1) % _size;
            // Removing any item always leaves a free slot.
            _isFull = false;
            return item;
        }

        public int GetLength()
        {
            int length = 0;
            for (int i = _head; i < _head + _size; i++)
            {
                int index = i % _size;
                if (_buffer[index] == null)
                {
                    break;
                }
                length++;
            }
            return length;
        }
        
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = _head; i < _head + _size; i++)
            {
                int index = i % _size;
                if (_buffer[index] == null)
                {
                    yield break;
                }
                yield return _buffer[index];
            }
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
