/*
 * A singleton table of English interface strings keyed by rowIds, filled once when the static
 * instance is built and read through Instance. Several rows are format strings that callers fill
 * with arguments before showing them.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Interface labels. Rows the code formats carry its placeholders (Day, ItemsLeft, EventEnd,
    /// ContributionInfo).
    /// </summary>
    public class UIDB : Google2uTable<UIDB.rowIds>
    {
        public enum rowIds
        {
            BuyToUnlock, ClaimNow, Color, Combat, Common, ContributionInfo, Day, Defeated, Delivery,
            Epic, EventEnd, EventEnded, FreeCoins, GoogleAccount, HexCoins, HexCrystals, Hp,
            InAppCoin0, InAppCoin1, InAppCoin2, InAppCrystal0, InAppCrystal1, InAppCrystal2,
            InAppCrystal3, InAppCrystal4, InAppCrystal5, Intel, ItemsLeft, Legendary, Level, Locked,
            Medic, MissionControl, NoNews, Power, Quantity, Rank, Rare, Rarity, Select, Selected,
            SpecialEvent, Support, UpdateNow, ZiggeeBundle, VickyBundle
        }

        /// <summary>
        /// Built when the class is first touched, so every caller shares the same rows.
        /// </summary>
        private static readonly UIDB _instance = new UIDB ();
        public static UIDB Instance { get { return _instance; } }

        /// <summary>
        /// Keys must be unique here, because a repeated key makes Dictionary throw while the static
        /// instance is built, and the whole type then fails to initialise. EventEnd takes days,
        /// hours, minutes and seconds in that order, so 1, 2, 3, 4 gives "Ends in 1d 2h 3m 4s".
        /// MissionEntry upper-cases ClaimNow, so it shows as "CLAIM NOW!".
        /// </summary>
        private UIDB () : base (new Dictionary<rowIds, string> {
            { rowIds.BuyToUnlock, "Open to get:" },
            { rowIds.ClaimNow, "Claim now!" },
            { rowIds.ContributionInfo, "You dealt {0} damage to the Mob Boss." },
            { rowIds.Day, "Day {0}" },
            { rowIds.Delivery, "Your purchase has been delivered to your mailbox." },
            { rowIds.EventEnd, "Ends in {0}d {1}h {2}m {3}s" },
            { rowIds.EventEnded, "Event ended" },
            { rowIds.FreeCoins, "Free coins" },
            { rowIds.GoogleAccount, "Google Play" },
            { rowIds.HexCoins, "HexCoins" },
            { rowIds.HexCrystals, "HexCrystals" },
            { rowIds.Hp, "HP" },
            { rowIds.InAppCoin0, "Pile of Coins" },
            { rowIds.InAppCoin1, "Bag of Coins" },
            { rowIds.InAppCoin2, "Chest of Coins" },
            { rowIds.InAppCrystal0, "Handful of Crystals" },
            { rowIds.InAppCrystal1, "Pouch of Crystals" },
            { rowIds.InAppCrystal2, "Sack of Crystals" },
            { rowIds.InAppCrystal3, "Crate of Crystals" },
            { rowIds.InAppCrystal4, "Vault of Crystals" },
            { rowIds.InAppCrystal5, "Mountain of Crystals" },
            { rowIds.ItemsLeft, "{0} left" },
            { rowIds.NoNews, "No news right now. Check back later!" },
        }) { }
    }
}
