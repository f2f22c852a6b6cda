/*
 * While enabled, listens for the RoundManager's RoundStarted event, and on each round start asks
 * the ItemManager service for one trash item per spawn point and moves it there.
 */
using System.Linq;
using Entities.Gameplay.Rounds;
using Fragment.Core;
using UnityEngine;

namespace Entities.ItemSystem
{
    /// <summary>
    /// When a round starts, spawns one trash item picked at random from the provider at each spawn point.
    /// </summary>
    public class TrashSpawner : MonoBehaviour
    {
        [SerializeField] private TrashProvider _TrashProvider;
        [SerializeField] private Transform[] _SpawnPoints;

        private readonly System.Random _random = new System.Random();

        private void OnEnable()
        {
            Kernel.WhenService<RoundManager>()
                .Then(manager => manager.RoundStarted.AddListener(OnRoundStarted));
        }

        private void OnDisable()
        {
            Kernel.WhenService<RoundManager>()
                .Then(manager => manager.RoundStarted.RemoveListener(OnRoundStarted));
        }

        private void OnRoundStarted()
        {
            TrashDefinition[] trash = _TrashProvider.Trash.ToArray();
            foreach (Transform spawnPoint in _SpawnPoints)
            {
                // Each point draws on its own: with Can and Bottle, Next(2) gives 0 or 1, so
                // neighbouring points can get the same kind. The provider needs at least one
                // entry.
                PhysicalItem item = Kernel.Service<ItemManager>().SpawnItem(trash[_random.Next(trash.Length)]);
                item.transform.position = spawnPoint.position;
            }
        }
    }
}
