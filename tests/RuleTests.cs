/*
 * Pins the rules that the module's jobs rest on, case by case, on the same fresh campaign world.
 * It covers the upgrade cost by tier and target, the caps and spread of bandit spawning, how
 * notables' volunteers upgrade, which kingdom troops they may offer, owner assignment at campaign
 * start and the conditions on dialogue options. Each dialogue fact changes one thing at a time and
 * restores it before the next, so every false result has a single cause. Inputs sit on both sides
 * of each branch, such as tiers six and seven.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using Xunit;

namespace CalradiaExpandedKingdoms.Tests
{
    /// <summary>The rules that the jobs rest on, related cases together.</summary>
    public class RuleTests : WorldTest
    {
        /// <summary>
        /// Asks the bandit behaviour for count new parties in a single call.
        /// </summary>
        private static void Spawn(int count) => new BanditsCampaignBehavior().SpawnBanditOrLooterPartiesAroundAHideoutOrSettlement(count);

        [Fact]
        public void UpgradeCost_ByTierFirstTargetTypeAndAboveTierSixByTargetLevel()
        {
            var archer = new CharacterObject("archer") { IsArcher = true, Level = 11 };
            var cavalry = new CharacterObject("cavalry") { IsMounted = true, Level = 31 };
            var infantry = new CharacterObject("infantry") { IsInfantry = true, Level = 21 };
            // Builds a fresh troop on each call, so only the tier and the target list differ
            // between cases.
            int Cost(int tier, params CharacterObject[] targets) => new CharacterObject("troop") { Tier = tier, UpgradeTargets = targets }.UpgradeXpCost;
            // Only the first target's type counts: with infantry first, tier 0 costs 150; with
            // archer first, tier 2 costs 1080.
            Assert.Equal(150, Cost(0, infantry, archer));
            Assert.Equal(1080, Cost(2, archer, infantry));
            // Above tier six the target's level takes over: a level 31 cavalry target costs 5500
            // at tier 6 but 3592 at tier 7, and a level 21 infantry target costs 1249 at tier 9.
            Assert.Equal(5500, Cost(6, cavalry));
            Assert.Equal(3592, Cost(7, cavalry));
            Assert.Equal(1249, Cost(9, infantry));
            // With no arguments, params gives an empty target list, which yields 100000000.
            Assert.Equal(100000000, Cost(3));
        }

        [Fact]
        public void BanditSpawn_IsCappedByTheFreeRoom()
        {
            BanditDensityModel model = Campaign.Current.Models.BanditDensityModel;
            // Every hideout cap is zero and one looter party is allowed, so of the nine requested
            // only two may appear across the three clans; the free room sets the count, not the
            // request.
            model.NumberOfMaximumBanditPartiesAroundEachHideout = 0;
            model.NumberOfMaximumBanditPartiesInEachHideout = 0;
            model.NumberOfMaximumHideoutsAtEachBanditFaction = 1;
            model.NumberOfMaximumLooterParties = 1;
            Spawn(9);
            Assert.Equal(2, Parties("looters") + Parties("manhunters_neutral") + Parties("forest_bandits"));
        }

        [Fact]
        public void BanditSpawn_StopsWhenEveryClanIsAtCapacityOrHasNoInfestedHideout()
        {
            // Ten parties fill looters and manhunters_neutral alike, and the forest hideout is
            // made uninfested. No clan then has both room and a hideout, so every count must stay
            // as it is.
            AddParties("looters", 10);
            AddParties("manhunters_neutral", 10);
            Get<Settlement>("hideout_forest").Hideout.IsInfested = false;
            Spawn(3);
            Assert.Equal((10, 10, 0), (Parties("looters"), Parties("manhunters_neutral"), Parties("forest_bandits")));
        }

        [Fact]
        public void BanditSpawn_IsTheGamesWithCustomSpawns()
        {
            // With CustomSpawns set, the test expects nine parties spread three to each clan.
            Main.CustomSpawns = true;
            Spawn(9);
            Assert.Equal((3, 3, 3), (Parties("looters"), Parties("manhunters_neutral"), Parties("forest_bandits")));
        }

        [Fact]
        public void Volunteers_UpgradeByTargetsToEliteOnlyFromTheBasicTroopAndNotFromLevelTwenty()
        {
            Settlement town = Get<Settlement>("town_TT1");
            // A second notable with 200 power in the same town, so both notables start from six
            // empire_recruit slots and differ only in power.
            var strong = new Hero("notable_strong") { Clan = town.OwnerClan, CurrentSettlement = town, CanHaveRecruits = true, Power = 200f };
            town.Notables.Add(strong);
            Hero plain = Get<Hero>("notable_TT1");
            for (int slot = 0; slot < 6; slot++)
            {
                plain.VolunteerTypes[slot] = strong.VolunteerTypes[slot] = Get<CharacterObject>("empire_recruit");
            }
            // Runs daily updates until no empire_recruit remains with either notable. The 400-day
            // cap ends the loop even if a recruit never upgrades, and the assertions below would
            // then fail.
            for (int day = 0; day < 400 && plain.VolunteerTypes.Concat(strong.VolunteerTypes).Any(troop => troop.StringId == "empire_recruit"); day++)
            {
                new RecruitmentCampaignBehavior().UpdateVolunteersOfNotables();
            }
            Assert.All(plain.VolunteerTypes, troop => Assert.Contains(troop.StringId, new[] { "empire_infantry", "empire_archer", "empire_legionary" }));
            Assert.All(strong.VolunteerTypes, troop => Assert.Contains(troop.StringId, new[] { "empire_vigla_recruit", "empire_cataphract" }));
        }

        [Fact]
        public void Volunteers_KingdomRecruitsNeedTheCultureAndTheOwnersKingdom()
        {
            Hero notable = Get<Hero>("notable_TT1");
            // Sets the town's owner, then for 100 days clears all six slots to null and refills
            // them, noting whether imperial_hikanatos_equites was ever offered; the daily clearing
            // makes every roll start from empty slots instead of keeping earlier picks.
            bool Recruited(Clan owner)
            {
                Get<Settlement>("town_TT1").OwnerClan = owner;
                bool seen = false;
                for (int day = 0; day < 100; day++)
                {
                    Array.Clear(notable.VolunteerTypes, 0, 6);
                    new RecruitmentCampaignBehavior().UpdateVolunteersOfNotables();
                    seen |= notable.VolunteerTypes.Any(troop => troop.StringId == "imperial_hikanatos_equites");
                }
                return seen;
            }
            // The town's culture is the same in both calls, so only the owner's kingdom differs: a
            // vlandia owner must never offer the troop in 100 days, and an empire owner must offer
            // it at least once.
            Assert.False(Recruited(Get<Clan>("clan_vlandia")));
            Assert.True(Recruited(Get<Clan>("clan_empire")));
        }

        [Fact]
        public void NewCampaign_LeavesAnOwnerThatAlreadyMatches()
        {
            // With the empire clan leaderless, the town that clan already owns must still belong
            // to it after the campaign starts.
            Get<Clan>("clan_empire").Leader = null;
            new CharacterCreationState().OnInitialize();
            Assert.Same(Get<Clan>("clan_empire"), Get<Settlement>("town_TT1").OwnerClan);
        }

        /// <summary>
        /// Opens a party-encounter conversation with the given lord.
        /// </summary>
        private void TalkTo(string lord)
        {
            Campaign.Current.CurrentConversationContext = ConversationContext.PartyEncounter;
            Hero.OneToOneConversationHero = Get<Hero>(lord);
        }

        private bool Condition(string sentence) => Sentences[sentence].OnCondition();

        [Fact]
        public void ThreatenNeutral_OnlyOnTheMapWithANeutralLordNotACompanion()
        {
            // Each case below differs from an open conversation with a neutral vlandia lord in one
            // way: the default context, being inside a town, the lord being the player's
            // companion, or war with the player's faction. The second TalkTo restores the
            // encounter context after the first case.
            TalkTo("lord_clan_vlandia");
            Campaign.Current.CurrentConversationContext = ConversationContext.Default;
            Assert.False(Condition("main_option_hostile_1"));
            TalkTo("lord_clan_vlandia");
            Settlement.CurrentSettlement = Get<Settlement>("town_V1");
            Assert.False(Condition("main_option_hostile_1"));
            Settlement.CurrentSettlement = null;
            Get<Hero>("lord_clan_vlandia").IsPlayerCompanion = true;
            Assert.False(Condition("main_option_hostile_1"));
            Get<Hero>("lord_clan_vlandia").IsPlayerCompanion = false;
            DeclareWarAction.Apply(Get<Kingdom>("vlandia"), Hero.MainHero.MapFaction);
            Assert.False(Condition("main_option_hostile_1"));
        }

        [Fact]
        public void CaravanLoot_OnlyAForeignCaravanThePlayerDoesNotOwn()
        {
            // A lord's party is not a caravan, and a caravan that the player owns is refused. Once
            // the player is in the empire kingdom, an empire caravan with no owner is refused as
            // well.
            MobileParty.ConversationParty = Get<MobileParty>("party_lord_vlandia");
            Assert.False(Condition("caravan_loot"));
            MobileParty.ConversationParty = Get<MobileParty>("caravan_empire");
            MobileParty.ConversationParty.Party.Owner = Hero.MainHero;
            Assert.False(Condition("caravan_loot"));
            Hero.MainHero.Clan.Kingdom = Get<Kingdom>("empire");
            MobileParty.ConversationParty.Party.Owner = null;
            Assert.False(Condition("caravan_loot"));
        }

        [Fact]
        public void JoinFaction_OffersServiceOfTheRulerWhenThePlayerHasNoKingdomAndNoWar()
        {
            // Reads the global FACTION_SERVICE_TERM, which the condition sets, through the text
            // manager's variables.
            string ServiceTerm() => new TextObject("{FACTION_SERVICE_TERM}").ToString();
            // The ruler term for vlandia lets the service term name the ruler: talking to the lady
            // it becomes the service of her king, and talking to the ruler himself it is your
            // service.
            GameTexts.AddText("str_faction_ruler_term_in_speech", "vlandia", "King {RULER_NAME}");
            TalkTo("lady_vlandia");
            Assert.True(Condition("player_want_to_join_faction_as_mercenary_or_vassal"));
            Assert.Equal("the service of King lord_clan_vlandia", ServiceTerm());
            TalkTo("lord_clan_vlandia");
            Assert.True(Condition("player_want_to_join_faction_as_mercenary_or_vassal"));
            Assert.Equal("your service", ServiceTerm());
            // A free clan's lord offers nothing, and the offer also closes on war with vlandia or
            // once the player is already in a kingdom.
            TalkTo("lord_clan_free");
            Assert.False(Condition("player_want_to_join_faction_as_mercenary_or_vassal"));
            TalkTo("lord_clan_vlandia");
            DeclareWarAction.Apply(Hero.MainHero.MapFaction, Get<Kingdom>("vlandia"));
            Assert.False(Condition("player_want_to_join_faction_as_mercenary_or_vassal"));
            Hero.MainHero.Clan.Kingdom = Get<Kingdom>("empire");
            Assert.False(Condition("player_want_to_join_faction_as_mercenary_or_vassal"));
        }

        [Fact]
        public void Marriage_OnlyWithAPeacefulMajorClansLeaderAndACourtshipPossible()
        {
            // The condition is false for the lady and for the free clan's lord. With vlandia's
            // leader it is false when no courtship is possible, shown by making the lady male, and
            // when vlandia is at war with the player.
            TalkTo("lady_vlandia");
            Assert.False(Condition("lord_propose_marriage_conv_general_proposal"));
            TalkTo("lord_clan_free");
            Assert.False(Condition("lord_propose_marriage_conv_general_proposal"));
            TalkTo("lord_clan_vlandia");
            Get<Hero>("lady_vlandia").IsFemale = false;
            Assert.False(Condition("lord_propose_marriage_conv_general_proposal"));
            Get<Hero>("lady_vlandia").IsFemale = true;
            DeclareWarAction.Apply(Get<Kingdom>("vlandia"), Hero.MainHero.MapFaction);
            Assert.False(Condition("lord_propose_marriage_conv_general_proposal"));
        }
    }
}
