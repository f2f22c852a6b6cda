/*
 * Implemented by objects that take a thrown PhysicalItem, such as Fabricator.
 */
namespace Entities.ItemSystem
{
    public interface IThrowInteractable
    {
        void ThrowInteraction(PhysicalItem item);
    }
}
