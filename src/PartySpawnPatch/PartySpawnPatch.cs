/*
 * Replaces the game's spawning of bandit and looter parties unless Main.CustomSpawns is set, in
 * which case the original method runs. The prefix counts infested hideouts per bandit clan and
 * caps the requested number by the room left under the bandit density model. It then scales that
 * number randomly and spawns parties one at a time. Each party goes to whichever clan is least
 * full relative to its own limit. Spawning goes through the behaviour's private
 * SpawnAPartyInFaction, called by reflection.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;

namespace CalradiaExpandedKingdoms.PartySpawnPatch
{
    [HarmonyPatch(typeof(BanditsCampaignBehavior), "SpawnBanditOrLooterPartiesAroundAHideoutOrSettlement")]
    internal class PartySpawnPatch
    {
        private static void SpawnAPartyInFaction(Clan clan, BanditsCampaignBehavior instance)
        {
            SpawnAPartyInFactionMethodInfo.Invoke(instance, new object[]
            {
                clan
            });
        }

        /// <summary>
        /// The method is looked up once, when the class is initialised; the wrapper above invokes
        /// it on the patched instance with the clan as its single argument.
        /// </summary>
        public static MethodInfo SpawnAPartyInFactionMethodInfo = AccessTools.Method(typeof(BanditsCampaignBehavior), "SpawnAPartyInFaction");

        private static bool Prefix(int numberOfBanditsWillBeSpawned, BanditsCampaignBehavior __instance)
        {
            if (Main.CustomSpawns)
            {
                return true;
            }
            // Every bandit clan starts at zero, so clans without hideouts still have an entry for
            // the lookups below.
            var banditClans = Clan.BanditFactions.ToList();
            var infestedHideoutCounts = new Dictionary<Clan, int>(banditClans.Count);
            foreach (Clan key in banditClans)
            {
                infestedHideoutCounts.Add(key, 0);
            }

            foreach (Settlement settlement in Settlement.All)
            {
                if (settlement.IsHideout() && settlement.Hideout.IsInfested && settlement.Hideout.MapFaction is Clan)
                {
                    Clan mapFaction = settlement.Hideout.MapFaction as Clan;
                    infestedHideoutCounts[mapFaction]++;
                }
            }

            // Room per hideout is the model's maximum around plus maximum inside a hideout, plus
            // one; room per faction is that times the maximum hideouts per faction.
            var numberOfPartiesSpawningAroundHideout = Campaign.Current.Models.BanditDensityModel.NumberOfMaximumBanditPartiesAroundEachHideout + Campaign.Current.Models.BanditDensityModel.NumberOfMaximumBanditPartiesInEachHideout + 1;
            var numberOfPartiesSpawningAroundFaction = Campaign.Current.Models.BanditDensityModel.NumberOfMaximumHideoutsAtEachBanditFaction * numberOfPartiesSpawningAroundHideout;
            int banditPartyCount = 0;
            foreach (Clan clan in banditClans)
            {
                banditPartyCount += clan.WarPartyComponents.Count();
            }

            // The request is capped at total capacity minus existing parties, never below zero.
            // Total capacity is non-looter clans times per-faction room, plus the looter maximum.
            // The next line keeps about two thirds and adds a random share of up to a third: 9
            // becomes ceil(6.003) = 7 plus RandomInt(3), so 7 to 9.
            numberOfBanditsWillBeSpawned = Math.Max(0, Math.Min(numberOfBanditsWillBeSpawned, banditClans.Count(f => !IsLooterFaction(f)) * numberOfPartiesSpawningAroundFaction + Campaign.Current.Models.BanditDensityModel.NumberOfMaximumLooterParties - banditPartyCount));
            numberOfBanditsWillBeSpawned = (int)Math.Ceiling(numberOfBanditsWillBeSpawned * 0.667f) + MBRandom.RandomInt(numberOfBanditsWillBeSpawned / 3);
            for (int i = 0; i < numberOfBanditsWillBeSpawned; i++)
            {
                Clan chosenClan = null;
                float lowestFillRatio = 1f;
                // Picks the clan with the lowest ratio below 1. Looter-type clans are measured
                // against the looter maximum. Other clans are measured against their infested
                // hideouts times per-hideout room; one with no infested hideouts keeps ratio 1 and
                // is never picked. Party counts are read again on every pass.
                for (int j = 0; j < banditClans.Count; j++)
                {
                    float fillRatio = 1f;
                    if (IsLooterFaction(banditClans[j]))
                    {
                        fillRatio = (float)banditClans[j].WarPartyComponents.Count() / Campaign.Current.Models.BanditDensityModel.NumberOfMaximumLooterParties;
                    }
                    else
                    {
                        int infestedHideouts = infestedHideoutCounts[banditClans[j]];
                        if (infestedHideouts > 0)
                        {
                            fillRatio = (float)banditClans[j].WarPartyComponents.Count() / (infestedHideouts * numberOfPartiesSpawningAroundHideout);
                        }
                    }
                    if (fillRatio < 1f && (chosenClan == null || fillRatio < lowestFillRatio))
                    {
                        chosenClan = banditClans[j];
                        lowestFillRatio = fillRatio;
                    }
                }
                // No clan is below its limit, so this call spawns nothing more.
                if (chosenClan == null)
                {
                    break;
                }

                if (IsLooterFaction(chosenClan))
                {
                    // Whichever looter-type clan won, the party goes to "looters" for draws above
                    // 16 and to "manhunters_neutral" otherwise.
                    int chance = MBRandom.RandomInt(1, 100);
                    if (chance > 16)
                    {
                        chosenClan = MBObjectManager.Instance.GetObject<Clan>("looters");
                    }
                    else
                    {
                        chosenClan = MBObjectManager.Instance.GetObject<Clan>("manhunters_neutral");
                    }

                }

                SpawnAPartyInFaction(chosenClan, __instance);
            }
            return false;
        }

        private static bool IsLooterFaction(IFaction faction)
        {
            return !faction.Culture.CanHaveSettlement;
        }
    }
}
