/*
 * Changes troop upgrade costs and the volunteer pools of notables. One Harmony prefix replaces the
 * UpgradeXpCost getter with a table keyed on the troop's tier and scaled by the class of its first
 * upgrade target. The other replaces the volunteer update for notables in towns, and in villages
 * whose town is not rebelling. Each slot may be filled or upgraded, and GetRecruit decides whether
 * an empty slot gets a culture- or kingdom-specific recruit instead of the basic troop. Changed
 * pools are then reordered by level, and both prefixes return false so the game's own code does
 * not run.
 */
using CalradiaExpandedKingdoms.Helpers;
using HarmonyLib;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using Helpers;

namespace CalradiaExpandedKingdoms.RecruitmentPatcher
{
    [HarmonyPatch(typeof(CharacterObject), "UpgradeXpCost", MethodType.Getter)]
    public class UpgradeXpCostPatch
    {
        /// <summary>
        /// The multiplier comes from the first upgrade target only: 1.5 for infantry, 1.8 for
        /// archers and 2.2 for anything else.
        /// </summary>
        static bool Prefix(ref CharacterObject __instance, ref int __result)
        {
            if (__instance.UpgradeTargets != null && __instance.UpgradeTargets.Length > 0)
            {
                CharacterObject target = __instance.UpgradeTargets[0];
                // If the first target is null, no branch sets __result, so the getter returns
                // whatever __result held on entry.
                if (target != null)
                {
                    float multiplier;
                    if (target.IsInfantry)
                    {
                        multiplier = 1.5f;
                    }
                    else
                    {
                        if (target.IsArcher)
                        {
                            multiplier = 1.8f;
                        }
                        else
                        {
                            multiplier = 2.2f;
                        }
                    }

                    int target_level_plus_4 = target.Level + 4;

                    // Above tier 6 the cost grows with the square of the target's level plus 4.
                    // For example, a level 31 cavalry target gives 1.333 * 35 * 35 * 2.2, about
                    // 3592.
                    if (__instance.Tier > 6)
                    {
                        __result = (int)(1.333f * target_level_plus_4 * target_level_plus_4 * multiplier);
                        return false;
                    }

                    // Tiers 0 to 6 use a fixed base times the multiplier; for example, tier 2 with
                    // an archer target gives 600 * 1.8 = 1080.
                    if (__instance.Tier == 0) { __result = (int)(100f * multiplier); }
                    if (__instance.Tier == 1) { __result = (int)(300f * multiplier); }
                    if (__instance.Tier == 2) { __result = (int)(600f * multiplier); }
                    if (__instance.Tier == 3) { __result = (int)(1000f * multiplier); }
                    if (__instance.Tier == 4) { __result = (int)(1500f * multiplier); }
                    if (__instance.Tier == 5) { __result = (int)(2000f * multiplier); }
                    if (__instance.Tier == 6) { __result = (int)(2500f * multiplier); }
                }

            }
            else
            {
                __result = 100000000;
            }

            return false;
        }
    }

    [HarmonyPatch(typeof(RecruitmentCampaignBehavior), "UpdateVolunteersOfNotables")]
    public class UpdateVolunteersOfNotablesPatch
    {
        /// <summary>
        /// One shared generator, created when the class is first used, serves every GetRecruit draw
        /// and is separate from the MBRandom used in Prefix.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// True when the slot already holds a volunteer. slot is an index from 0 to 5.
        /// </summary>
        private static bool IsSlotFilled(Hero hero, int slot)
        {
            return hero.VolunteerTypes[slot] != null;
        }

        private static CharacterObject GetRecruit(CultureObject cultureObject, Settlement settlement)
        {

            // Null means no special recruit, and the caller then falls back to the culture's basic
            // troop. The branches are tested in order, and only the first match draws a number.
            CharacterObject custom_recruit = null;

            // Lyrion settlements use one 1-to-100 roll, so the two auxiliary recruits exclude each
            // other and any roll above 35 gives null.
            if (cultureObject == CEKHelpers.GetCultureObjectByID("lyrion"))
            {
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 20)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("lyrion_aux_sicis_recruit"); // 20% chance

                }
                else if (rng >= 21 && rng <= 35)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("lyrion_aux_ibis_footman"); // 15% chance
                }

            }

            // Imperial Equites
            else if (cultureObject == CEKHelpers.GetCultureObjectByID("empire") && settlement.OwnerClan.MapFaction == CEKHelpers.GetKingdomByID("empire_w"))
            {
                // Imperial culture is split by the owning clan's kingdom. Each of the three empire
                // kingdoms has its own cavalry recruit on rolls of 12 or less. An imperial
                // settlement owned by any other kingdom gets no special recruit.
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 12)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("imperial_excubitores_equites");

                }
            }

            else if (cultureObject == CEKHelpers.GetCultureObjectByID("empire") && settlement.OwnerClan.MapFaction == CEKHelpers.GetKingdomByID("empire_s"))
            {
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 12)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("imperial_schoralis_equites");

                }
            }

            else if (cultureObject == CEKHelpers.GetCultureObjectByID("empire") && settlement.OwnerClan.MapFaction == CEKHelpers.GetKingdomByID("empire"))
            {
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 12)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("imperial_hikanatos_equites");

                }
            }

            // Battanian Scout
            else if (cultureObject == CEKHelpers.GetCultureObjectByID("battania") && settlement.OwnerClan.MapFaction == CEKHelpers.GetKingdomByID("battania"))
            {
                // This branch needs both Battanian culture and ownership by the battania kingdom,
                // while the Aserai branch below checks culture only.
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 12)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("battanian_scout_new"); // 12% chance Battanian Scout in Battania

                }
            }

            // Aserai Camel
            else if (cultureObject == CEKHelpers.GetCultureObjectByID("aserai"))
            {
                var rng = (int)random.Next(1, 101); // upper bound is exclusive, so we use 101 to get a number between 1 and 100

                if (rng <= 12)
                {
                    custom_recruit = CEKHelpers.GetNPCByID("aserai_camel_recruit"); // 12% chance of an Camel Rider in all Aserai Settlements

                }
            }

            return custom_recruit;
        }

        static bool Prefix()
        {
            foreach (Settlement settlement in Campaign.Current.Settlements)
            {
                if ((settlement.IsTown && !settlement.Town.InRebelliousState) || (settlement.IsVillage && !settlement.Village.Bound.Town.InRebelliousState))
                {
                    foreach (Hero hero in settlement.Notables)
                    {
                        if (hero.CanHaveRecruits)
                        {
                            bool changed = false;
                            // Culture comes from the notable's current settlement, or from their
                            // clan when they are in none; it drives the basic troop, the elite
                            // troop and GetRecruit.
                            CultureObject cultureObject = ((hero.CurrentSettlement != null) ? hero.CurrentSettlement.Culture : hero.Clan.Culture);
                            CharacterObject basicTroop = cultureObject.BasicTroop;
                            // Rural notables with power 200 or more get factor 1.5 and everyone
                            // else 0.5. A larger factor widens the odds below, so upgrades become
                            // rarer.
                            double upgradeRarity = (hero.IsRuralNotable && hero.Power >= 200f) ? 1.5f : 0.5f;
                            float referencePower = 200f;
                            for (int i = 0; i < 6; i++)
                            {
                                // Each of the six slots rolls against the volunteer production
                                // model's probability for that slot; a failed roll leaves the slot
                                // untouched.
                                if (MBRandom.RandomFloat < Campaign.Current.Models.VolunteerProductionModel.GetDailyVolunteerProductionProbability(hero, i, settlement))
                                {
                                    if (!IsSlotFilled(hero, i))
                                    {
                                        CharacterObject recruit = GetRecruit(cultureObject, settlement); // Check if the notable should spawn a custom recruit based on settlement
                                                                                                         // set a custom recruit if not null, else set the default recruit
                                        if (recruit != null)
                                        {
                                            hero.VolunteerTypes[i] = recruit;
                                        }
                                        else
                                        {
                                            hero.VolunteerTypes[i] = basicTroop;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        // powerRatio is 40000 over the squared power, with power
                                        // floored at 50: power 200 gives 1, power 400 gives 0.25
                                        // and any power up to 50 gives 16. So a level 11 volunteer
                                        // at power 400 with factor 1.5 gets 11 * 0.25 * 1.5 * 2.25
                                        // ≈ 9.3, truncated to 1 in 9.
                                        float powerRatio = referencePower * referencePower / (Math.Max(50f, hero.Power) * Math.Max(50f, hero.Power));
                                        int level = hero.VolunteerTypes[i].Level;
                                        // The chance is 1 in max(2, level * powerRatio * upgradeRarity * 2.25), so
                                        // never above 50%. A level 6 volunteer with power 100 and
                                        // factor 0.5 gives 1 in 27. Troops at level 20 or above
                                        // never upgrade here.
                                        if (MBRandom.RandomInt((int)Math.Max(2.0, (double)level * powerRatio * upgradeRarity * 2.25)) == 0 && hero.VolunteerTypes[i].UpgradeTargets != null && hero.VolunteerTypes[i].Level < 20)
                                        {
                                            // A slot holding the basic troop becomes the culture's
                                            // elite basic troop when HeroHelper says this notable
                                            // should give one. Otherwise the slot moves to a
                                            // randomly chosen upgrade target.
                                            if (hero.VolunteerTypes[i] == basicTroop && HeroHelper.HeroShouldGiveEliteTroop(hero))
                                            {
                                                hero.VolunteerTypes[i] = cultureObject.EliteBasicTroop;
                                                changed = true;
                                            }
                                            else
                                            {
                                                hero.VolunteerTypes[i] = hero.VolunteerTypes[i].UpgradeTargets[MBRandom.RandomInt(hero.VolunteerTypes[i].UpgradeTargets.Length)];
                                                changed = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (changed)
                            {
                                // Each pass compares every filled slot with the next filled slot
                                // after it, skipping empty ones, and swaps them if the first ranks
                                // higher; a mounted troop counts half a level more. With at most
                                // six troops, six passes leave the filled slots in ascending rank
                                // while empty slots keep their places. A level 11 foot soldier
                                // thus ends up before a level 11 rider.
                                for (int j = 0; j < 6; j++)
                                {
                                    for (int k = 0; k < 6; k++)
                                    {
                                        if (hero.VolunteerTypes[k] != null)
                                        {
                                            for (int l = k + 1; l < 6; l++)
                                            {
                                                if (hero.VolunteerTypes[l] != null)
                                                {
                                                    if (hero.VolunteerTypes[k].Level + (hero.VolunteerTypes[k].IsMounted ? 0.5f : 0f) > hero.VolunteerTypes[l].Level + (hero.VolunteerTypes[l].IsMounted ? 0.5f : 0f))
                                                    {
                                                        CharacterObject characterObject = hero.VolunteerTypes[k];
                                                        hero.VolunteerTypes[k] = hero.VolunteerTypes[l];
                                                        hero.VolunteerTypes[l] = characterObject;
                                                        break;
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returning false skips the game's own volunteer update entirely.
            return false;
        }
    }
}
