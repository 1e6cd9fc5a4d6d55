/*
 * Hides certain conversation options and a village menu action wherever the "ariorum" culture or
 * kingdom is involved. When a session launches, the behaviour uses reflection to reach the game's
 * conversation manager. It then replaces the condition delegate of four sentences, found by id,
 * with its own methods. Each replacement returns false for the ariorum case first and otherwise
 * checks its own set of conditions. A separate Harmony prefix handles the village hostile-action
 * menu condition the same way. The behaviour keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using HarmonyLib;
using Helpers;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.Towns;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Library;
using CalradiaExpandedKingdoms.Helpers;
using TaleWorlds.CampaignSystem.GameMenus;

namespace CalradiaExpandedKingdoms.ChangeDialogOptionsPatch
{
    public class ChangeDialogOptions : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            // The listener is non-serialized, so it is not written into the save and must be added
            // again in each session.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, new Action<CampaignGameStarter>(ChangeDelegates));
        }

        private void ChangeDelegates(CampaignGameStarter campaignGameStarter)
        {

            // The conversation manager and its sentence list are both private fields, read by name
            // through AccessTools. The list object is edited in place, so the new delegates apply
            // to the live conversation data.
            ConversationManager conversationManager = (ConversationManager)
                            AccessTools.Field(typeof(CampaignGameStarter), "_conversationManager")
                                .GetValue(campaignGameStarter);

            List<ConversationSentence> sentences = (List<ConversationSentence>)
                AccessTools.Field(typeof(ConversationManager), "_sentences")
                    .GetValue(conversationManager);

            // Each id must be present: List.Find returns null when nothing matches, and setting
            // OnCondition on null throws, which stops the remaining swaps.
            sentences.Find(x => x.Id == "main_option_hostile_1").OnCondition = new ConversationSentence.OnConditionDelegate(this.conversation_lord_is_threated_neutral_on_condition_new);
            sentences.Find(x => x.Id == "caravan_loot").OnCondition = new ConversationSentence.OnConditionDelegate(this.caravan_loot_on_condition_new);
            sentences.Find(x => x.Id == "player_want_to_join_faction_as_mercenary_or_vassal").OnCondition = new ConversationSentence.OnConditionDelegate(this.conversation_player_want_to_join_faction_as_mercenary_or_vassal_on_condition_new);
            sentences.Find(x => x.Id == "lord_propose_marriage_conv_general_proposal").OnCondition = new ConversationSentence.OnConditionDelegate(this.conversation_discuss_marriage_alliance_on_condition_new);

        }

        // Prevent peace talking neutrals
        public bool conversation_lord_is_threated_neutral_on_condition_new()
        {
            // The ariorum check comes first, so that culture never gets this option, whatever the
            // faction relations are.
            if (CharacterObject.OneToOneConversationCharacter.Culture == CEKHelpers.GetCultureObjectByID("ariorum"))
            {
                return false;
            }
            else
            {
                // Otherwise the option is offered only for a non-companion hero met in a party
                // encounter outside any settlement, whose faction is neutral with the player's.
                return CharacterObject.OneToOneConversationCharacter.IsHero && Campaign.Current.CurrentConversationContext == ConversationContext.PartyEncounter && Settlement.CurrentSettlement == null && CharacterObject.OneToOneConversationCharacter.IsHero && !CharacterObject.OneToOneConversationCharacter.HeroObject.IsPlayerCompanion && FactionManager.IsNeutralWithFaction(Hero.OneToOneConversationHero.MapFaction, Hero.MainHero.MapFaction);

            }

        }

        private bool caravan_loot_on_condition_new()
        {
            // The null-conditional keeps a missing conversation party from throwing here; the
            // expression below checks for null again before it reads the party.
            if (MobileParty.ConversationParty?.MapFaction == CEKHelpers.GetKingdomByID("ariorum"))
            {
                return false;
            }
            else
            {
                return MobileParty.ConversationParty != null && MobileParty.ConversationParty.IsCaravan && MobileParty.ConversationParty.Party.MapFaction != Hero.MainHero.MapFaction && MobileParty.ConversationParty.Party.Owner != Hero.MainHero;

            }
        }

        public bool conversation_player_want_to_join_faction_as_mercenary_or_vassal_on_condition_new()
        {
            if (CharacterObject.OneToOneConversationCharacter.Culture == CEKHelpers.GetCultureObjectByID("ariorum"))
            {
                return false;
            }
            else if (Hero.MainHero.MapFaction != Hero.OneToOneConversationHero.MapFaction && Hero.OneToOneConversationHero.MapFaction.IsKingdomFaction && !Hero.MainHero.MapFaction.IsKingdomFaction && !FactionManager.IsAtWarAgainstFaction(Hero.MainHero.MapFaction, Hero.OneToOneConversationHero.MapFaction))
            {
                // Reaching here means the player's faction is not a kingdom, the hero's faction
                // is, the two differ and they are not at war. FACTION_SERVICE_TERM is set as a
                // side effect for the dialog text: a ruler says "your service", and anyone else
                // names the ruler with the culture's ruler term.
                if (Hero.OneToOneConversationHero.MapFaction.Leader == Hero.OneToOneConversationHero)
                {
                    MBTextManager.SetTextVariable("FACTION_SERVICE_TERM", "{=ZOkUKXV2}your service", false);
                }
                else
                {
                    StringHelpers.SetCharacterProperties("RULER", Hero.OneToOneConversationHero.MapFaction.Leader.CharacterObject, null, null, false);
                    string stringId = Hero.OneToOneConversationHero.MapFaction.Culture.StringId;
                    TextObject textObject = new TextObject("{=tDnfaXKs}the service of {RULER_NAME_AND_TITLE}", null);
                    textObject.SetTextVariable("RULER_NAME_AND_TITLE", GameTexts.FindText("str_faction_ruler_term_in_speech", stringId));
                    MBTextManager.SetTextVariable("FACTION_SERVICE_TERM", textObject, false);
                }
                return true;
            }
            return false;
        }

        private bool conversation_discuss_marriage_alliance_on_condition_new()
        {
            // The checks run in order and each failure returns false: ariorum culture, no hero or
            // a minor faction, war with the player, and finally not being the clan's leader.
            if (CharacterObject.OneToOneConversationCharacter.Culture == CEKHelpers.GetCultureObjectByID("ariorum"))
            {
                return false;
            }
            else if (Hero.OneToOneConversationHero == null || Hero.OneToOneConversationHero.MapFaction.IsMinorFaction)
            {
                return false;
            }
            else if (FactionManager.IsAtWarAgainstFaction(Hero.MainHero.MapFaction, Hero.OneToOneConversationHero.MapFaction))
            {
                return false;
            }
            else if (Hero.OneToOneConversationHero.Clan == null || Hero.OneToOneConversationHero.Clan.Leader != Hero.OneToOneConversationHero)
            {
                return false;
            }
            else
            {
                bool result = false;
                // The result is true when any pair of a player-clan hero and a lord of the other
                // clan passes Romance.MarriageCourtshipPossibility, so one possible match is
                // enough to offer the proposal.
                foreach (Hero hero in Hero.MainHero.Clan.Heroes)
                {
                    foreach (Hero lord in Hero.OneToOneConversationHero.Clan.Lords)
                    {
                        if (Romance.MarriageCourtshipPossibility(hero, lord))
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Nothing is saved or loaded, since the behaviour holds no fields.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {

        }
    }

    [HarmonyPatch(typeof(PlayerTownVisitCampaignBehavior), "game_menu_village_hostile_action_on_condition")]
    internal class PatchHostileAction
    {
        /// <summary>
        /// Returning false skips the game's own condition and leaves __result false, which hides
        /// the hostile action at ariorum-culture settlements. Returning true lets the original
        /// method run and set the result.
        /// </summary>
        private static bool Prefix(MenuCallbackArgs args, ref bool __result)
        {
            if (Settlement.CurrentSettlement.Culture == CEKHelpers.GetCultureObjectByID("ariorum"))
            {
                __result = false;
                return false;
            }
            else
            {
                return true;
            }
        }
    }





}
