/*
 * Lists serializable quest kinds; None comes first, so it is the enum's default value.
 */
namespace Quester.Profile
{
    [System.Serializable]
    public enum EasyQuestType
    {
        None,
        KillAndLoot,
        Gatherer,
        UseItemOn,
        UseSpellOn,
        InteractWithNpc,
        FullCSharpCode
    }
}
