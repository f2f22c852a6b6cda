/*
 * Callbacks for pooled objects: one on restore and one on return to the pool.
 */
namespace Fragment.Core.Pooling
{
    public interface IPoolable
    {
        void OnRestored();
        void OnReturnedToPool();
    }
}
