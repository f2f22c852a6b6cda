/*
 * Fabricator phases: collecting ingredients, recipe matched, and timed production.
 */
namespace Entities.Fabrication
{
    public enum FabricatorState
    {
        Pending,
        Ready,
        Fabricating
    }
}
