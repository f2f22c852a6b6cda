/*
 * Plain counter, with no locking, that reports active while above zero. Decrement stops at zero,
 * so extra decrements are ignored. A negative starting count stays inactive until enough
 * increments lift it above zero.
 */
namespace Fragment.DataStructures
{
    public class Semaphore
    {
        private int _count;

        public Semaphore(int count = 0)
        {
            _count = count;
        }
        
        public void Increment()
        {
            _count++;
        }

        /// <summary>
        /// Decrements the value, but not lower than 0
        /// </summary>
        public void Decrement()
        {
            if (_count > 0)
                _count--;
        }

        public bool IsActive()
        {
            return _count > 0;
        }
    }
}
