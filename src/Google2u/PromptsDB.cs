/*
 * Holds the text of the game's prompts, both titles such as Awesome and UhOh and full messages,
 * each looked up by id through GetRow.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Prompt titles and messages. "\n" is stored as a literal backslash-n, which the callers turn
    /// into line breaks; {0}, {1} ... are filled by string.Format or GenericPromptData's third
    /// argument.
    /// </summary>
    public class PromptsDB : Google2uTable<PromptsDB.rowIds>
    {
        /// <summary>
        /// Every id gets its own text below, so none falls back to its id in words. An id added
        /// here without a text would read, for example, as "No Coin".
        /// </summary>
        public enum rowIds
        {
            AdFailed, AdNotAvailable, AdSkipped, ArtifactUpgrade, Awesome, CollectCard, DeployedMission,
            EquippedTech, HeroUnlocked, MissionFailed, NoCoin, NoCrystal, NoInternet, NoItems, NoLoot,
            OneHeroRequired, Revive, UhOh, UpdateApp
        }

        /// <summary>
        /// The table is built once, when the type is first used, and every caller shares it.
        /// </summary>
        private static readonly PromptsDB _instance = new PromptsDB ();
        public static PromptsDB Instance { get { return _instance; } }

        /// <summary>
        /// GenericPromptData.GetMessage replaces only {0}. A message with more markers, such as
        /// Revive with {0} and {1} or DeployedMission with three names, has to go through
        /// string.Format, which throws a FormatException when it gets fewer arguments than markers.
        /// </summary>
        private PromptsDB () : base (new Dictionary<rowIds, string> {
            { rowIds.AdFailed, "The video could not be played. Please try again later." },
            { rowIds.AdNotAvailable, "No video is available right now. Please try again later." },
            { rowIds.AdSkipped, "The video was skipped, so no reward was given." },
            { rowIds.ArtifactUpgrade, "Upgrade {0} for {1} medals?" },
            { rowIds.Awesome, "Awesome!" },
            { rowIds.CollectCard, "Collect more cards of {0}\\nto unlock this hero." },
            { rowIds.DeployedMission, "{0}, {1} and {2} have been deployed on the mission." },
            { rowIds.EquippedTech, "{0} is equipped." },
            { rowIds.HeroUnlocked, "{0} has joined your team!" },
            { rowIds.MissionFailed, "The mission failed. Your heroes are back and ready." },
            { rowIds.NoCoin, "You don't have enough HexCoins." },
            { rowIds.NoCrystal, "You don't have enough HexCrystals." },
            { rowIds.NoInternet, "No internet connection. Please check your connection and try again." },
            { rowIds.NoItems, "This item is sold out." },
            { rowIds.NoLoot, "You don't have enough loot." },
            { rowIds.OneHeroRequired, "Your team needs at least one hero." },
            { rowIds.Revive, "Revive your team for {0} HexCrystals?\\nYou have {1}." },
            { rowIds.UhOh, "Uh oh!" },
            { rowIds.UpdateApp, "A new version is available.\\nUpdate the game to join this event." },
        }) { }
    }
}
