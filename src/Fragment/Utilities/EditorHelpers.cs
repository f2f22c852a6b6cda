/*
 * CreateDirectory has an empty body, so calling it leaves the file system unchanged.
 */
using UnityEngine;

namespace Fragment.Utilities
{
    public static class EditorHelpers
    {
        public static void CreateDirectory(string path)
        {
        }
    }
}
