// The game's part, and no more: loads the module from its SubModule.xml, starts it as the game does,
// sets up a small campaign world in the game's stand-in, runs each job and prints what came back.
using System;
using System.Linq;
using HarmonyLib;
using StoryMode.CharacterCreationContent;
using StoryMode.ViewModelCollection.CharacterCreationContent;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.Towns;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using static CalradiaExpandedKingdoms.Example.World;

namespace CalradiaExpandedKingdoms.Example
{
    /// <summary>
    /// Runs one pass of numbered checks against a single shared world. Wars, clan_free's kingdom,
    /// settlement owners and the current settlement are all static state, so each step sees what
    /// earlier steps left behind and reordering the steps changes what is printed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            MBSubModuleBase module = GameHost.LoadModule("Native", "SandBoxCore", "SandBox", "StoryMode", "CalradiaExpandedKingdoms");
            // Only the Values of the returned collection are used, in the talks at the end, where
            // each sentence's condition is called in turn.
            var sentences = GameHost.StartCampaign(module);
            // Harmony.GetAllPatchedMethods counts the methods patched by any Harmony instance in
            // the process, so this number is not limited to the module's own patches.
            Console.WriteLine($"1. Start: {module.GetType().FullName} patched {Harmony.GetAllPatchedMethods().Count()} methods; CustomSpawns = {CalradiaExpandedKingdoms.Main.CustomSpawns}");

            // World.Get only looks ids up, so these objects must already be registered when Main
            // reaches this point.
            Kingdom ariorum = Get<Kingdom>("ariorum"), vlandia = Get<Kingdom>("vlandia"), empire = Get<Kingdom>("empire");
            var proposals = new KingdomDecisionProposalBehavior();
            var barters = new DiplomaticBartersBehavior();
            Console.WriteLine($"2. Empire considers war on ariorum: {proposals.ConsiderWar(empire.RulingClan, empire, ariorum)}, on vlandia: {proposals.ConsiderWar(empire.RulingClan, empire, vlandia)}");
            // DeclareWarAction keeps each war as a pair, and IsAtWarAgainstFaction looks for the
            // pair in either order, so the readout below does not depend on which side declared.
            barters.ConsiderWar(ariorum.RulingClan, vlandia);
            barters.ConsiderWar(empire.RulingClan, ariorum);
            barters.ConsiderWar(empire.RulingClan, vlandia);
            Console.WriteLine($"   Barters: ariorum at war with vlandia: {FactionManager.IsAtWarAgainstFaction(ariorum, vlandia)}, empire with ariorum: {FactionManager.IsAtWarAgainstFaction(empire, ariorum)}, empire with vlandia: {FactionManager.IsAtWarAgainstFaction(empire, vlandia)}");

            Clan free = Get<Clan>("clan_free");
            // World builds clan_free without a kingdom, so it starts as a minor faction. "none"
            // below means its Kingdom stayed null after both offers.
            barters.ConsiderClanJoin(free, ariorum);
            barters.ConsiderClanJoinAsMercenary(free, ariorum);
            Console.WriteLine($"3. clan_free asked to join ariorum: kingdom = {free.Kingdom?.StringId ?? "none"}");
            // If clan_free took the ariorum offer, this repeats the offer for a clan that already
            // has a kingdom.
            barters.ConsiderClanJoinAsMercenary(free, vlandia);
            Console.WriteLine($"   clan_free asked to serve vlandia: kingdom = {free.Kingdom?.StringId ?? "none"}");

            // Setting Culture in the initializer rebuilds the character's feats from rhodok's list
            // at that moment. World registers rhodok with no feats, so both values are false
            // unless that list or the feat methods are changed at run time.
            var rhodokCharacter = new CharacterObject("rhodok_character") { Culture = Get<CultureObject>("rhodok") };
            Console.WriteLine($"4. A rhodok character has Vlandian battle perception: {rhodokCharacter.GetFeatValue(DefaultFeats.Cultural.VlandianBattlePerception)}, Sturgian snow agility: {rhodokCharacter.GetFeatValue(DefaultFeats.Cultural.SturgianSnowAgility)}");
            // PositiveEffectText is the first cultural feat's description, or an empty string when
            // there is none. The null callback is never called by the constructor.
            Console.WriteLine($"5. Culture screen, rhodok: \"{new CharacterCreationCultureVM(Get<CultureObject>("rhodok"), null).PositiveEffectText}\"; vlandia: \"{new CharacterCreationCultureVM(Get<CultureObject>("vlandia"), null).DescriptionText}\"");

            // Creating the content also makes it CharacterCreationContentBase.Instance, which is
            // where the culture chosen below is read from.
            var content = new StoryModeCharacterCreationContent();
            var characterCreation = new CharacterCreation();
            content.AddParentsMenu(characterCreation);
            content.SetSelectedCulture(Get<CultureObject>("rhodok"));
            // Conditions run only here, after the culture is set, so they see rhodok. A category
            // without a condition counts as shown.
            var shown = characterCreation.GetCurrentMenu(0).MenuCategories.Where(category => category.CategoryCondition?.Invoke() ?? true).ToList();
            Console.WriteLine($"6. Parents menu: {characterCreation.GetCurrentMenu(0).MenuCategories.Count} categories, shown for rhodok: {shown.Count}, options: {string.Join(", ", shown[0].CharacterCreationOptions.Select(option => option.Text))}");
            // Takes the second option of the first shown category. This throws an out-of-range
            // exception if no category is shown or it has fewer than two options.
            CharacterCreationOption chosen = shown[0].CharacterCreationOptions[1];
            // Select, then apply. The three values printed next have private setters, so they
            // change only through the content's own methods reached from these callbacks.
            chosen.OnSelect(characterCreation);
            chosen.OnApply(characterCreation);
            Console.WriteLine($"   Chose \"{chosen.Text}\": parent type {content.ParentType}, occupation {content.OccupationType}, finalized {content.ParentsFinalized}");

            // As a local function, the owner list is rebuilt at each call, so the two readouts can
            // differ. Hideouts are left out.
            string Owners() => string.Join(", ", Settlement.All.Where(settlement => !settlement.IsHideout()).Select(settlement => $"{settlement.StringId}: {settlement.OwnerClan.StringId}"));
            Console.WriteLine($"7. Owners before character creation: {Owners()}");
            // The stub's OnInitialize is empty, so any change in owners, nobles or parties comes
            // from code run when it is called.
            new CharacterCreationState().OnInitialize();
            Console.WriteLine($"   Owners after: {Owners()}");
            Console.WriteLine($"   Nobles: {string.Join(", ", Get<Clan>("clan_ariorum").Lords.Concat(Get<Clan>("clan_vlandia").Lords).Select(hero => $"{hero.StringId} in {hero.CurrentSettlement?.StringId ?? "a party"}"))}");
            Console.WriteLine($"   Parties: {string.Join(", ", TaleWorlds.ObjectSystem.MBObjectManager.Instance.GetObjectTypeList<MobileParty>().Select(party => $"{party.StringId} in {party.CurrentSettlement?.StringId ?? "the field"} at {party.Position2D}"))}");
            Console.WriteLine($"   vlandia at war with manhunters_neutral: {FactionManager.IsAtWarAgainstFaction(vlandia, Get<Clan>("manhunters_neutral"))}");

            new BanditsCampaignBehavior().SpawnBanditOrLooterPartiesAroundAHideoutOrSettlement(9);
            Console.WriteLine($"8. Bandit parties after asking for 9: {string.Join(", ", Clan.BanditFactions.Select(clan => $"{clan.StringId} {clan.WarPartyComponents.Count}"))}");

            // Unchanged, the stub getter's (Tier + 1) * 100 gives 200, 200, 300, 800 and 500 for
            // these five troops.
            Console.WriteLine($"9. Upgrade costs: {string.Join(", ", new[] { "empire_recruit", "lyrion_recruit", "empire_vigla_recruit", "empire_cataphract", "empire_legionary" }.Select(id => $"{id} {Get<CharacterObject>(id).UpgradeXpCost}"))}");

            // Both notables have power 100, and the stub model gives min(1, 100 / 100) = 1, so
            // every daily slot roll succeeds.
            new RecruitmentCampaignBehavior().UpdateVolunteersOfNotables();
            Console.WriteLine($"10. Volunteers after a day: {string.Join("; ", new[] { "town_TT1", "town_L1" }.SelectMany(id => Get<Settlement>(id).Notables).Select(hero => $"{hero.StringId}: {string.Join(", ", hero.VolunteerTypes.Select(troop => troop?.StringId))}"))}");

            Campaign.Current.CurrentConversationContext = ConversationContext.PartyEncounter;
            foreach (string lord in new[] { "lord_clan_ariorum", "lord_clan_vlandia" })
            {
                Hero.OneToOneConversationHero = Get<Hero>(lord);
                // The ariorum lord meets his own clan's caravan, while the vlandia lord meets the
                // empire's.
                MobileParty.ConversationParty = Get<MobileParty>(lord == "lord_clan_ariorum" ? "caravan_ariorum" : "caravan_empire");
                // Interpolation runs left to right, so the conditions run before the TextObject is
                // built, and any FACTION_SERVICE_TERM value they set shows in it.
                Console.WriteLine($"11. Talking to {lord}: {string.Join(", ", sentences.Values.Select(sentence => $"{sentence.Id} {sentence.OnCondition()}"))}; FACTION_SERVICE_TERM \"{new TextObject("{FACTION_SERVICE_TERM}")}\"");
            }

            foreach (string village in new[] { "village_A1", "village_E1" })
            {
                Settlement.CurrentSettlement = Get<Settlement>(village);
                // The condition gets null arguments, so the static CurrentSettlement set above is
                // the only input that differs between the two villages.
                Console.WriteLine($"12. Hostile action offered in {village}: {PlayerTownVisitCampaignBehavior.game_menu_village_hostile_action_on_condition(null)}");
            }
        }
    }
}
