/*
 * Three bundle choices, with Odin as the default zero value.
 */
namespace Fragment.Extensions.OdinExtensions
{
    public enum EditorIconsBundle
    {
        Odin,
        Custom,
        FontAwesome
    }
}
