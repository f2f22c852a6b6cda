/*
 * A service contract with a Prepare coroutine and a StartController entry point.
 */
using System.Collections;
using Fragment.Core.Services;

namespace Fragment.Core.GameModes
{
    public interface IGameController : IService
    {
        void                    StartController();
        IEnumerator             Prepare();
    }
}
