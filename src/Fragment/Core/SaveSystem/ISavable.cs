/*
 * The contract for objects that supply a string id, return data to save, and accept loaded data.
 */
namespace Fragment.Core.SaveSystem
{
    public interface ISavable
    {
        string      GetGUID ();
        SavedData   GetDataToSave ();
        void        LoadSavedData (object savedData);
    }
}
