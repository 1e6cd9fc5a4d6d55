/*
 * Registers a small, fixed campaign world in MBObjectManager.Instance and hands its objects back
 * by string id. Build must run once before any Get, and its order matters: cultures first, then
 * troops, whose upgrade targets are looked up as each troop is made. After that come kingdoms and
 * clans with their leaders, then settlements, since a village needs its bound town already
 * registered, then notables and parties. Every helper goes through Add, and ids are derived from
 * one another, so Kingdom("empire") yields clan_empire led by lord_clan_empire.
 */
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;

namespace CalradiaExpandedKingdoms.Example
{
    /// <summary>
    /// A small campaign world in the game's stand-in, with the ids that the module looks up, as the
    /// game creates them from its data.
    /// </summary>
    public static class World
    {
        public static T Get<T>(string id) where T : MBObjectBase => MBObjectManager.Instance.GetObject<T>(id);

        /// <summary>
        /// Returns what RegisterObject returns, so a helper can register an object and keep using
        /// it in one expression.
        /// </summary>
        private static T Add<T>(T obj) where T : MBObjectBase => MBObjectManager.Instance.RegisterObject(obj);

        private static CultureObject Culture(string id, bool canHaveSettlement, params FeatObject[] feats)
        {
            var culture = Add(new CultureObject(id) { CanHaveSettlement = canHaveSettlement });
            culture.CulturalFeats.AddRange(feats);
            return culture;
        }

        /// <summary>
        /// Level is 1 + 5 * tier, so tier 4 gives 21. Targets are fetched by id now, so they must
        /// be registered first; that is why empire_legionary comes before empire_cataphract. No
        /// targets gives null, not an empty array.
        /// </summary>
        private static CharacterObject Troop(string id, int tier, string type, params string[] upgradeTargets) =>
            Add(new CharacterObject(id) { Tier = tier, Level = 1 + 5 * tier, IsInfantry = type == "infantry", IsArcher = type == "archer", IsMounted = type == "cavalry", UpgradeTargets = upgradeTargets.Length == 0 ? null : upgradeTargets.Select(Get<CharacterObject>).ToArray() });

        /// <summary>
        /// The character's culture is set after the clan, so it takes the clan's culture, and the
        /// clan must already have one.
        /// </summary>
        private static Hero Hero(string id, Clan clan, bool isNoble = true, bool isFemale = false)
        {
            var hero = Add(new Hero(id) { Clan = clan, IsNoble = isNoble, IsFemale = isFemale });
            hero.CharacterObject.Culture = clan.Culture;
            return hero;
        }

        /// <summary>
        /// A clan with no kingdom is marked minor. Bandit clans get no leader hero. Any other clan
        /// gets a noble leader with the id "lord_" + id.
        /// </summary>
        private static Clan Clan(string id, string culture, Kingdom kingdom = null, bool isBanditFaction = false)
        {
            var clan = Add(new Clan(id) { Culture = Get<CultureObject>(culture), Kingdom = kingdom, IsBanditFaction = isBanditFaction, IsMinorFaction = kingdom == null });
            if (!isBanditFaction)
            {
                clan.Leader = Hero("lord_" + id, clan);
            }
            return clan;
        }

        /// <summary>
        /// Needs a culture registered under the same id as the kingdom. The ruling clan "clan_" +
        /// id belongs to the kingdom and uses that culture.
        /// </summary>
        private static Kingdom Kingdom(string id)
        {
            var kingdom = Add(new Kingdom(id) { Culture = Get<CultureObject>(id) });
            kingdom.RulingClan = Clan("clan_" + id, id, kingdom);
            return kingdom;
        }

        private static Settlement Settlement(string id, Clan owner, string culture, Town town = null, string bound = null, Hideout hideout = null)
        {
            // The count of settlements already registered places each gate on the diagonal in
            // creation order, so town_TT1 is at (0, 0), town_L1 at (1, 1) and hideout_forest at
            // (7, 7).
            int position = MBObjectManager.Instance.GetObjectTypeList<Settlement>().Count;
            return Add(new Settlement(id) { OwnerClan = owner, Culture = Get<CultureObject>(culture), Town = town, Village = bound == null ? null : new Village { Bound = Get<Settlement>(bound) }, Hideout = hideout, GatePosition = new Vec2(position, position) });
        }

        private static void Notable(string id, string settlement, float power)
        {
            Settlement place = Get<Settlement>(settlement);
            // The notable joins its settlement's owner clan. With power 100 the stub model's daily
            // volunteer chance is min(1, 100 / 100) = 1.
            place.Notables.Add(Add(new Hero(id) { Clan = place.OwnerClan, CurrentSettlement = place, CanHaveRecruits = true, Power = power }));
        }

        /// <summary>
        /// Position2D is not set, so every party stays at the default (0, 0).
        /// </summary>
        private static void Party(string id, Clan clan, Hero leader, string settlement, bool isCaravan = false) =>
            Add(new MobileParty(id) { ActualClan = clan, LeaderHero = leader, CurrentSettlement = Get<Settlement>(settlement), IsCaravan = isCaravan });

        public static void Build()
        {
            Culture("empire", true, DefaultFeats.Cultural.EmpireConstructionExpert);
            Culture("vlandia", true, DefaultFeats.Cultural.VlandianBattlePerception);
            foreach (string id in new[] { "ariorum", "lyrion", "rhodok", "forest_bandits" })
            {
                Culture(id, true);
            }
            Culture("looters", false);

            Troop("empire_legionary", 4, "infantry");
            Troop("empire_archer", 3, "archer");
            Troop("empire_cataphract", 7, "cavalry", "empire_legionary");
            Troop("empire_infantry", 2, "infantry", "empire_legionary");
            Troop("empire_recruit", 1, "infantry", "empire_infantry", "empire_archer");
            Troop("empire_vigla_recruit", 2, "cavalry", "empire_cataphract");
            Troop("imperial_hikanatos_equites", 3, "cavalry");
            Troop("lyrion_recruit", 1, "infantry", "empire_archer");
            Troop("lyrion_aux_sicis_recruit", 2, "cavalry");
            Troop("lyrion_aux_ibis_footman", 2, "infantry");
            Get<CultureObject>("empire").BasicTroop = Get<CharacterObject>("empire_recruit");
            Get<CultureObject>("empire").EliteBasicTroop = Get<CharacterObject>("empire_vigla_recruit");
            Get<CultureObject>("lyrion").BasicTroop = Get<CharacterObject>("lyrion_recruit");

            Kingdom("empire");
            Kingdom("vlandia");
            Kingdom("ariorum");
            // A second noble of clan_vlandia, female, so the clan has a lord and a lady.
            Hero("lady_vlandia", Get<Clan>("clan_vlandia"), isFemale: true);
            Clan("clan_free", "vlandia");
            // player_clan has no kingdom, so it is a minor faction, and its leader
            // lord_player_clan becomes the main hero.
            TaleWorlds.CampaignSystem.Hero.MainHero = Clan("player_clan", "vlandia").Leader;
            Clan("looters", "looters", isBanditFaction: true);
            Clan("manhunters_neutral", "looters", isBanditFaction: true);
            Clan forestBandits = Clan("forest_bandits", "forest_bandits", isBanditFaction: true);

            Settlement("town_TT1", Get<Clan>("clan_empire"), "empire", new Town());
            Settlement("town_L1", Get<Clan>("clan_empire"), "lyrion", new Town());
            Settlement("town_V1", Get<Clan>("clan_vlandia"), "vlandia", new Town());
            Settlement("castle_V2", Get<Clan>("clan_vlandia"), "vlandia", new Town { IsCastle = true });
            Settlement("castle_A1", Get<Clan>("clan_ariorum"), "ariorum", new Town { IsCastle = true });
            // Villages come after the town and castle they are bound to, since the bound
            // settlement is looked up by id.
            Settlement("village_E1", Get<Clan>("clan_empire"), "empire", bound: "town_TT1");
            Settlement("village_A1", Get<Clan>("clan_ariorum"), "ariorum", bound: "castle_A1");
            // The hideout's map faction is the bandit clan that owns it.
            Settlement("hideout_forest", forestBandits, "forest_bandits", hideout: new Hideout { IsInfested = true, MapFaction = forestBandits });
            Notable("notable_TT1", "town_TT1", 100f);
            Notable("notable_L1", "town_L1", 100f);

            Party("party_lord_empire", Get<Clan>("clan_empire"), Get<Hero>("lord_clan_empire"), "town_TT1");
            Party("party_lord_vlandia", Get<Clan>("clan_vlandia"), Get<Hero>("lord_clan_vlandia"), "town_V1");
            Party("caravan_empire", Get<Clan>("clan_empire"), null, "town_TT1", isCaravan: true);
            Party("caravan_ariorum", Get<Clan>("clan_ariorum"), null, "castle_A1", isCaravan: true);
        }
    }
}
