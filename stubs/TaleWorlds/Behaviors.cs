// A plain stand-in for the game's campaign behaviours that the module patches: the game is a whole
// engine and is not rebuilt here. Each patched method does plain work of its own, so that what a
// patch changes shows.
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors
{
    public class KingdomDecisionProposalBehavior
    {
        /// <summary>Whether the kingdom would go to war: it is not at war with the other yet.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConsiderWar(Clan clan, Kingdom kingdom, IFaction otherFaction) => !FactionManager.IsAtWarAgainstFaction(kingdom, otherFaction);
    }

    public class BanditsCampaignBehavior
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SpawnAPartyInFaction(Clan clan)
        {
            MobileParty party = MBObjectManager.Instance.RegisterObject(new MobileParty(clan.StringId + "_party_" + clan.WarPartyComponents.Count) { ActualClan = clan });
            clan.WarPartyComponents.Add(new WarPartyComponent(party));
        }

        /// <summary>Spawns that many parties, one bandit faction after the other.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SpawnBanditOrLooterPartiesAroundAHideoutOrSettlement(int numberOfBanditsWillBeSpawned)
        {
            var factions = Clan.BanditFactions.ToList();
            for (int i = 0; i < numberOfBanditsWillBeSpawned; i++)
            {
                SpawnAPartyInFaction(factions[i % factions.Count]);
            }
        }
    }

    public class RecruitmentCampaignBehavior
    {
        /// <summary>Fills each notable's empty slots with the basic troop of the notable's culture.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateVolunteersOfNotables()
        {
            foreach (Settlement settlement in Campaign.Current.Settlements)
            {
                foreach (Hero hero in settlement.Notables.Where(notable => notable.CanHaveRecruits))
                {
                    for (int i = 0; i < hero.VolunteerTypes.Length; i++)
                    {
                        hero.VolunteerTypes[i] ??= settlement.Culture.BasicTroop;
                    }
                }
            }
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors
{
    public class DiplomaticBartersBehavior
    {
        /// <summary>Puts the clan's faction at war with the other.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConsiderWar(Clan clan, IFaction otherMapFaction) => DeclareWarAction.Apply(clan.MapFaction, otherMapFaction);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConsiderClanJoinAsMercenary(Clan clan, Kingdom kingdom) => clan.Kingdom = kingdom;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConsiderClanJoin(Clan clan, Kingdom kingdom) => clan.Kingdom = kingdom;
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.Towns
{
    public class PlayerTownVisitCampaignBehavior
    {
        /// <summary>Hostile action is offered in a village.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool game_menu_village_hostile_action_on_condition(MenuCallbackArgs args) => Settlement.CurrentSettlement.IsVillage;
    }
}
