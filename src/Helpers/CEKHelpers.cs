using TaleWorlds.CampaignSystem;
using TaleWorlds.ObjectSystem;

namespace CalradiaExpandedKingdoms.Helpers
{
    /// <summary>
    /// Looks up the game's objects by id. An unknown id gives null, except in GetClanLeaderByID, which throws.
    /// </summary>
    public static class CEKHelpers
    {
        public static Kingdom GetKingdomByID(string id)
        {
            return MBObjectManager.Instance.GetObject<Kingdom>(id);
        }

        public static CultureObject GetCultureObjectByID(string id)
        {
            return MBObjectManager.Instance.GetObject<CultureObject>(id);
        }

        public static CharacterObject GetNPCByID(string id)
        {
            return MBObjectManager.Instance.GetObject<CharacterObject>(id);
        }

        /// <summary>
        /// The hero leading the clan of that id.
        /// </summary>
        public static Hero GetClanLeaderByID(string id)
        {
            return MBObjectManager.Instance.GetObject<Clan>(id).Leader;
        }
    }
}
