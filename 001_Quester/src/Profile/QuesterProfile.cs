/*
 * Serializable data holder for a quester profile: a quest file string plus lists of sorted quests,
 * quest NPCs, NPCs, blackspots and ulong GUIDs.
 */
namespace Quester.Profile
{
    using wManager.Wow.Class;
    using System.Collections.Generic;

    [System.Serializable]
    public class QuesterProfile
    {
        /// <summary>
        /// Starts every list empty and the quest file as an empty string, so callers can add
        /// entries without null checks.
        /// </summary>
        public QuesterProfile()
        {
            this.QuestFile = "";
            this.NpcQuest = new List<NPCQuest>();
            this.QuestsSorted = new List<QuestsSorted>();
            this.Npc = new List<Npc>();
            Blackspots = new List<Blackspot>();
            BlackGuids = new List<ulong>();
        }

        public string QuestFile { get; set; }

        public List<QuestsSorted> QuestsSorted { get; set; }

        public List<NPCQuest> NpcQuest { get; set; }

        public List<Npc> Npc { get; set; }

        public List<Blackspot> Blackspots { get; set; }

        public List<ulong> BlackGuids { get; set; }
    }
}
