namespace Quester.Profile
{
    /// <summary>
    /// An entry of QuesterProfile.NpcQuest; serializable like the profile that lists it.
    /// </summary>
    [System.Serializable]
    public class NPCQuest
    {
    }
}
