/*
 * Harmony prefixes keep the kingdom found by the id "ariorum" out of four campaign decisions: war
 * proposals, war barters, mercenary contracts and clans joining. Each prefix compares its
 * arguments with that lookup. Returning false skips the original method, and returning true lets
 * it run unchanged.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.MountAndBlade;
using CalradiaExpandedKingdoms.Helpers;

namespace CalradiaExpandedKingdoms.AriorumPatches
{
		[HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.KingdomDecisionProposalBehavior), "ConsiderWar")]

	public class NoWarProposalsWithAriorumPatch
	{
		private static bool Prefix(Clan clan, Kingdom kingdom, IFaction otherFaction, ref bool __result)
		{

			if (otherFaction == CEKHelpers.GetKingdomByID("ariorum") || kingdom == CEKHelpers.GetKingdomByID("ariorum"))
			{
				// The original is skipped, so __result is the value the caller gets back, and no
				// war is proposed.
				__result = false;
				return false;
			}

			return true;
		}
	}

	[HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderWar")]
	public class NoBarterWarsWithAriorumPatch
	{
		private static bool Prefix(Clan clan, IFaction otherMapFaction)
		{
			// Either side can match: the other faction, or the kingdom of the clan that is
			// deciding.
			if (otherMapFaction == CEKHelpers.GetKingdomByID("ariorum") || clan.Kingdom == CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}
			return true;
		}
	}

	[HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderClanJoinAsMercenary")]
	public class NoMercenariesForAriorumPatch
	{
		private static bool Prefix(Clan clan, Kingdom kingdom)
		{

			// Only the kingdom being joined is checked, and the clan argument plays no part.
			if (kingdom == CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}

			return true;
		}
	}

	[HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderClanJoin")]
	public class NoClansJoinAriorumPatch
	{
		private static bool Prefix(Clan clan, Kingdom kingdom)
		{

			if (kingdom == CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}

			return true;
		}
	}
}
