namespace Quester.Profile
{
    /// <summary>
    /// An entry of QuesterProfile.QuestsSorted; serializable like the profile that lists it.
    /// </summary>
    [System.Serializable]
    public class QuestsSorted
    {
    }
}
