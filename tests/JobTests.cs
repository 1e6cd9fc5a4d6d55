using System.Linq;
using CalradiaExpandedKingdoms.Example;
using HarmonyLib;
using StoryMode.CharacterCreationContent;
using StoryMode.ViewModelCollection.CharacterCreationContent;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.Towns;
using TaleWorlds.Core;
using Xunit;

namespace CalradiaExpandedKingdoms.Tests
{
    /// <summary>One test a job of the module, as the game runs it.</summary>
    public class JobTests : WorldTest
    {
        /// <summary>
        /// Checks the module's start: its Harmony id owns a patch on ConsiderWar, each reload
        /// follows whether CustomSpawns is among the loaded modules, and starting a game that is
        /// not a campaign adds no campaign behaviour.
        /// </summary>
        [Fact]
        public void Start_PatchesTheGameReadsCustomSpawnsAndAddsTheDialogueBehaviour()
        {
            // AccessTools.Method finds the method by name whatever its access, and GetPatchInfo
            // lists the Harmony ids that patched it; for a method nobody patched it gives null,
            // and the assertion would then throw.
            var patched = AccessTools.Method(typeof(KingdomDecisionProposalBehavior), "ConsiderWar");
            Assert.Contains("CalradiaExpandedKingdoms", Harmony.GetPatchInfo(patched).Owners);
            foreach (bool customSpawns in new[] { true, false })
            {
                // A new game: the module is loaded once again.
                new Harmony("CalradiaExpandedKingdoms").UnpatchAll("CalradiaExpandedKingdoms");
                // Unpatching first means each load patches again from nothing. The loop runs true
                // then false, so a load without CustomSpawns must also clear the flag, not only a
                // load with it set it.
                GameHost.LoadModule(customSpawns ? ["Native", "CustomSpawns"] : ["Native"]);
                Assert.Equal(customSpawns, Main.CustomSpawns);
            }
            // With an ariorum lord as partner, the hostile option must stay closed even right
            // after the reloads.
            Hero.OneToOneConversationHero = Get<Hero>("lord_clan_ariorum");
            Assert.False(Sentences["main_option_hostile_1"].OnCondition());
            var starter = new CampaignGameStarter();
            // OtherGame is not the campaign game type, so OnGameStart must leave the starter's
            // behaviour list empty.
            Module.OnGameStart(new Game(new OtherGame()), starter);
            Assert.Empty(starter.CampaignBehaviors);
        }

        /// <summary>
        /// An empty game type, used only to stand for any game that is not a campaign.
        /// </summary>
        private class OtherGame : GameType
        {
        }

        [Fact]
        public void Ariorum_DeclaresAndReceivesNoWar()
        {
            Kingdom ariorum = Get<Kingdom>("ariorum"), vlandia = Get<Kingdom>("vlandia"), empire = Get<Kingdom>("empire");
            var proposals = new KingdomDecisionProposalBehavior();
            // ConsiderWar returns whether war is worth proposing: ariorum may neither propose it
            // against vlandia nor be chosen by the empire, while empire against vlandia stays
            // true, so the block is specific to ariorum.
            Assert.False(proposals.ConsiderWar(ariorum.RulingClan, ariorum, vlandia));
            Assert.False(proposals.ConsiderWar(empire.RulingClan, empire, ariorum));
            Assert.True(proposals.ConsiderWar(empire.RulingClan, empire, vlandia));
            var barters = new DiplomaticBartersBehavior();
            // The barter behaviour's ConsiderWar returns nothing and acts on its own, so its
            // outcome is read back from FactionManager below.
            barters.ConsiderWar(ariorum.RulingClan, vlandia);
            barters.ConsiderWar(empire.RulingClan, ariorum);
            barters.ConsiderWar(empire.RulingClan, vlandia);
            Assert.False(FactionManager.IsAtWarAgainstFaction(ariorum, vlandia));
            Assert.False(FactionManager.IsAtWarAgainstFaction(empire, ariorum));
            Assert.True(FactionManager.IsAtWarAgainstFaction(empire, vlandia));
        }

        [Fact]
        public void NoClanJoinsAriorum()
        {
            // clan_free starts with no kingdom; both the mercenary and the vassal route into
            // ariorum must leave it so, and joining vlandia afterwards shows the clan could join a
            // kingdom at all.
            Clan free = Get<Clan>("clan_free");
            var barters = new DiplomaticBartersBehavior();
            barters.ConsiderClanJoinAsMercenary(free, Get<Kingdom>("ariorum"));
            barters.ConsiderClanJoin(free, Get<Kingdom>("ariorum"));
            Assert.Null(free.Kingdom);
            barters.ConsiderClanJoin(free, Get<Kingdom>("vlandia"));
            Assert.Same(Get<Kingdom>("vlandia"), free.Kingdom);
        }

        [Fact]
        public void CulturalFeats_OfAnAddedCultureAreItsScreensFeat()
        {
            // rhodok is one of the module's own cultures: its characters must hold the Vlandian
            // cultural feat and no other culture's, while a native culture such as empire keeps
            // only its own.
            var rhodok = new CharacterObject("rhodok_character") { Culture = Get<CultureObject>("rhodok") };
            Assert.True(rhodok.GetFeatValue(DefaultFeats.Cultural.VlandianBattlePerception));
            Assert.False(rhodok.GetFeatValue(DefaultFeats.Cultural.SturgianSnowAgility));
            var imperial = new CharacterObject("imperial_character") { Culture = Get<CultureObject>("empire") };
            Assert.True(imperial.GetFeatValue(DefaultFeats.Cultural.EmpireConstructionExpert));
            Assert.False(imperial.GetFeatValue(DefaultFeats.Cultural.VlandianBattlePerception));
        }

        [Fact]
        public void CultureScreen_ShowsTheFeatAndTheModulesVlandiaText()
        {
            // The test passes null as the view model's second argument. The rhodok screen's
            // positive effect text must be exactly the Vlandian feat's description, and vlandia's
            // description must start with the module's text.
            var rhodok = new CharacterCreationCultureVM(Get<CultureObject>("rhodok"), null);
            Assert.Equal(DefaultFeats.Cultural.VlandianBattlePerception.Description.ToString(), rhodok.PositiveEffectText);
            Assert.StartsWith("The Separatists are well organised", new CharacterCreationCultureVM(Get<CultureObject>("vlandia"), null).DescriptionText);
        }

        [Fact]
        public void ParentsMenu_HasOneCategoryACultureThatSetsTheParents()
        {
            // The parents menu gets one category per culture in this order; picking culture i must
            // make only category i's condition true, so each culture sees exactly one set of six
            // parent options.
            var content = new StoryModeCharacterCreationContent();
            var characterCreation = new CharacterCreation();
            content.AddParentsMenu(characterCreation);
            var categories = characterCreation.GetCurrentMenu(0).MenuCategories;
            string[] cultures = ["nordling", "vagir", "rhodok", "apolssalian", "lyrion", "rebkhu", "paleician", "republic"];
            Assert.Equal(cultures.Length, categories.Count);
            for (int i = 0; i < cultures.Length; i++)
            {
                content.SetSelectedCulture(new CultureObject(cultures[i]));
                // The indices whose condition holds are compared with a one-element list, so zero
                // true conditions fail as surely as two do.
                Assert.Equal([i], Enumerable.Range(0, categories.Count).Where(c => categories[c].CategoryCondition()));
                Assert.Equal(6, categories[i].CharacterCreationOptions.Count);
            }
            // The sixth option of the third category, rhodok's: selecting it sets parent type 6
            // and occupation 7 without finalizing, and only applying it finalizes the parents.
            CharacterCreationOption mercenaries = categories[2].CharacterCreationOptions[5];
            mercenaries.OnSelect(characterCreation);
            Assert.Equal((6, 7, false), (content.ParentType, content.OccupationType, content.ParentsFinalized));
            mercenaries.OnApply(characterCreation);
            Assert.True(content.ParentsFinalized);
        }

        [Fact]
        public void NewCampaign_TakesOwnersFromSettlementsXmlAndPlacesLordsAndParties()
        {
            // A garrison: a clan's party with no leader.
            var garrison = TaleWorlds.ObjectSystem.MBObjectManager.Instance.RegisterObject(new MobileParty("garrison_V1") { ActualClan = Get<Clan>("clan_vlandia") });
            // Starting character creation sets up the new campaign. The garrison registered
            // beforehand is left at the default position. Owners come from the module's settlement
            // data. Manhunters are at war with both a kingdom and a free clan. Lords wait in a
            // settlement of their own clan, a lord's party stands at its town's gate, and a
            // caravan sits inside its town.
            new CharacterCreationState().OnInitialize();
            Assert.Equal(default, garrison.Position2D);
            Assert.Same(Get<Clan>("clan_ariorum"), Get<Settlement>("castle_V2").OwnerClan);
            Assert.Same(Get<Clan>("clan_empire"), Get<Settlement>("town_TT1").OwnerClan);
            Assert.True(FactionManager.IsAtWarAgainstFaction(Get<Kingdom>("vlandia"), Get<Clan>("manhunters_neutral")));
            Assert.True(FactionManager.IsAtWarAgainstFaction(Get<Clan>("clan_free"), Get<Clan>("manhunters_neutral")));
            Assert.Same(Get<Clan>("clan_ariorum"), Get<Hero>("lord_clan_ariorum").CurrentSettlement.OwnerClan);
            Assert.Same(Get<Settlement>("town_V1"), Get<Hero>("lady_vlandia").CurrentSettlement);
            MobileParty party = Get<MobileParty>("party_lord_vlandia");
            Assert.Null(party.CurrentSettlement);
            // It is equal to the gate position while CurrentSettlement is null, so the party waits
            // outside the town rather than in it.
            Assert.Equal(Get<Settlement>("town_V1").GatePosition, party.Position2D);
            Assert.Same(Get<Settlement>("town_TT1"), Get<MobileParty>("caravan_empire").CurrentSettlement);
        }

        [Fact]
        public void BanditSpawning_FollowsThePatchsRules()
        {
            // Ten parties already exist, five in each of two clans, before nine more are asked
            // for.
            AddParties("looters", 5);
            AddParties("manhunters_neutral", 5);
            new BanditsCampaignBehavior().SpawnBanditOrLooterPartiesAroundAHideoutOrSettlement(9);
            // 7 to 9 spawns: the hideout's clan fills past the looters' half first.
            Assert.InRange(Parties("forest_bandits"), 6, 7);
            // The count is summed over every bandit clan, so parties spawned for any bandit clan
            // count, not only the three named.
            Assert.InRange(Clan.BanditFactions.Sum(clan => clan.WarPartyComponents.Count), 17, 19);
        }

        [Fact]
        public void UpgradeXpCost_ByTierAndTargetType()
        {
            // empire_recruit has upgrade targets and costs 450; empire_legionary gives 100000000,
            // the same value RuleTests gets for a troop with no targets.
            Assert.Equal(450, Get<CharacterObject>("empire_recruit").UpgradeXpCost);
            Assert.Equal(100000000, Get<CharacterObject>("empire_legionary").UpgradeXpCost);
        }

        [Fact]
        public void Volunteers_FillEverySlotAndSort()
        {
            // VolunteerTypes is an array held by reference, so the update must write into this
            // same array for the later checks to see it. Slot 0 is seeded with an auxiliary
            // recruit, and after the update every slot must hold one of the three allowed ids.
            CharacterObject[] volunteers = Get<Hero>("notable_L1").VolunteerTypes;
            volunteers[0] = Get<CharacterObject>("lyrion_aux_sicis_recruit");
            new RecruitmentCampaignBehavior().UpdateVolunteersOfNotables();
            Assert.All(volunteers, troop => Assert.Contains(troop.StringId, new[] { "lyrion_recruit", "lyrion_aux_sicis_recruit", "lyrion_aux_ibis_footman" }));
            // The slots must already be in the order that OrderBy gives: level first, with a
            // mounted troop counted half a level higher. A mounted level 10 troop (10.5) therefore
            // sorts after a foot troop of level 10 and before one of level 11.
            Assert.Equal(volunteers.OrderBy(troop => troop.Level + (troop.IsMounted ? 0.5f : 0f)), volunteers);
        }

        [Fact]
        public void DialogueOptions_AreClosedToAriorum()
        {
            // Every dialogue condition is closed while either the partner lord or the conversation
            // party belongs to ariorum, and all are open for a vlandia lord with an empire
            // caravan; with no conversation party, the caravan loot option closes again.
            Campaign.Current.CurrentConversationContext = ConversationContext.PartyEncounter;
            Hero.OneToOneConversationHero = Get<Hero>("lord_clan_ariorum");
            MobileParty.ConversationParty = Get<MobileParty>("caravan_ariorum");
            Assert.All(Sentences.Values, sentence => Assert.False(sentence.OnCondition()));
            Hero.OneToOneConversationHero = Get<Hero>("lord_clan_vlandia");
            MobileParty.ConversationParty = Get<MobileParty>("caravan_empire");
            Assert.All(Sentences.Values, sentence => Assert.True(sentence.OnCondition()));
            MobileParty.ConversationParty = null;
            Assert.False(Sentences["caravan_loot"].OnCondition());
        }

        [Fact]
        public void VillageHostileAction_IsClosedInAriorumVillages()
        {
            // The test passes null as the menu condition's argument and switches only the current
            // settlement: village_A1 in ariorum is closed, while village_E1 is the open control.
            Settlement.CurrentSettlement = Get<Settlement>("village_A1");
            Assert.False(PlayerTownVisitCampaignBehavior.game_menu_village_hostile_action_on_condition(null));
            Settlement.CurrentSettlement = Get<Settlement>("village_E1");
            Assert.True(PlayerTownVisitCampaignBehavior.game_menu_village_hostile_action_on_condition(null));
        }
    }
}
