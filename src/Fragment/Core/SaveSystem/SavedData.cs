namespace Fragment.Core.SaveSystem
{
    /// <summary>
    /// Base of what an ISavable hands to the save system.
    /// </summary>
    public class SavedData
    {
    }
}
