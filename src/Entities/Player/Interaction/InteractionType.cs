/*
 * The two interaction kinds; Fabricator starts work on Default and edits ingredients on
 * Alternative.
 */
namespace Entities.Player.Interaction
{
    public enum InteractionType
    {
        Default,
        Alternative
    }
}
