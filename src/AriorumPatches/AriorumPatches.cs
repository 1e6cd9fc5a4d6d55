using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.MountAndBlade;

namespace CalradiaExpandedKingdoms.AriorumPatches
{
		/// <summary>
		/// Keeps the "ariorum" kingdom out of war proposals, whether it would declare or be the
		/// target.
		/// </summary>
		[HarmonyLib.HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.KingdomDecisionProposalBehavior), "ConsiderWar")]

	public class AriorumPatch1
	{
		/// <summary>
		/// Returning false skips the original method, so __result is what the caller sees; false
		/// means the war is not considered.
		/// </summary>
		private static bool Prefix(TaleWorlds.CampaignSystem.Clan clan, TaleWorlds.CampaignSystem.Kingdom kingdom, IFaction otherFaction, ref bool __result)
		{

			if (otherFaction == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum") || kingdom == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum"))
			{
				__result = false;
				return false;
			}

			return true;
		}
	}

	[HarmonyLib.HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderWar")]
	public class AriorumPatch2
	{
		/// <summary>
		/// This prefix has no __result, so skipping it leaves the return value at its default.
		/// </summary>
		private static bool Prefix(TaleWorlds.CampaignSystem.Clan clan, IFaction otherMapFaction)
		{
			// Checks both the target faction and the clan's own kingdom, so "ariorum" neither
			// starts nor receives a barter-driven war.
			if (otherMapFaction == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum") || clan.Kingdom == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}
			return true;
		}
	}

	[HarmonyLib.HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderClanJoinAsMercenary")]
	public class AriorumPatch3
	{
		/// <summary>
		/// Stops any clan from being considered as a mercenary for "ariorum".
		/// </summary>
		private static bool Prefix(TaleWorlds.CampaignSystem.Clan clan, TaleWorlds.CampaignSystem.Kingdom kingdom)
		{

			if (kingdom == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}

			return true;
		}
	}

	[HarmonyLib.HarmonyPatch(typeof(TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors.BarterBehaviors.DiplomaticBartersBehavior), "ConsiderClanJoin")]
	public class AriorumPatch4
	{
		/// <summary>
		/// Same block as the mercenary case, but for a clan joining the kingdom outright.
		/// </summary>
		private static bool Prefix(TaleWorlds.CampaignSystem.Clan clan, TaleWorlds.CampaignSystem.Kingdom kingdom)
		{

			if (kingdom == CalradiaExpandedKingdoms.Helpers.CEKHelpers.GetKingdomByID("ariorum"))
			{
				return false;
			}

			return true;
		}
	}
}
