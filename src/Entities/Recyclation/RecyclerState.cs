/*
 * A three-value state enum, with Pending as the default zero value.
 */
namespace Entities.Recyclation
{
    public enum RecyclerState
    {
        Pending,
        Recycling,
        Done
    }
}
