// Stand-in for UnityEngine.LayerMask (engine not available here): a bit mask of layers, bit n for layer n.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
    }
}
