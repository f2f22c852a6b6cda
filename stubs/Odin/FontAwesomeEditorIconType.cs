// Stand-in for Odin Inspector (package not available here): a few of its FontAwesome icon names.
namespace Sirenix.OdinInspector
{
    public enum FontAwesomeEditorIconType
    {
        CopySolid,
        PaletteSolid,
        PlaySolid,
        RotateLeftSolid,
        SquareSolid,
        TrashCanSolid
    }
}
