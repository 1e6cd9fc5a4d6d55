/*
 * After character creation initializes, the campaign start is rebuilt. Every clan and kingdom goes
 * to war with the clan "manhunters_neutral", and kingdom parties leave their settlements. Nobles
 * without a party are gathered in "town_TT1", and settlement owners are reassigned from the
 * module's settlements.xml. Nobles and parties are then moved to a town or castle of their clan.
 * The owner pass must come before the last two passes, because SettlementGetter reads each clan's
 * current settlements.
 */
using HarmonyLib;
using System.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using CalradiaExpandedKingdoms.Helpers;


namespace CalradiaExpandedKingdoms.ChangeSettlementOwner
{
	[HarmonyPatch(typeof(CharacterCreationState), "OnInitialize")]
	public class ChangeSettlentOwner
	{
		private static void Postfix()
		{
			foreach (Clan clan in MBObjectManager.Instance.GetObjectTypeList<Clan>())
			{
				DeclareWarAction.Apply(clan, MBObjectManager.Instance.GetObject<Clan>("manhunters_neutral"));
			}
			foreach (Kingdom kingdom in MBObjectManager.Instance.GetObjectTypeList<Kingdom>())
			{
				DeclareWarAction.Apply(kingdom, MBObjectManager.Instance.GetObject<Clan>("manhunters_neutral"));
			}

			for (int i = 0; i < 20; i++)
			{
				InformationManager.DisplayMessage(new InformationMessage(" "));
			}

			// Only kingdom parties that are not caravans and have a clan count, and only those
			// inside a settlement are made to leave.
			foreach (MobileParty mobileParty in MBObjectManager.Instance.GetObjectTypeList<MobileParty>())
			{
				if (mobileParty.MapFaction.IsKingdomFaction && !mobileParty.IsCaravan && mobileParty.ActualClan != null)
				{
					if (mobileParty.CurrentSettlement != null)
					{
						LeaveSettlementAction.ApplyForParty(mobileParty);
					}
				}
			}

			foreach (Hero hero in MBObjectManager.Instance.GetObjectTypeList<Hero>().ToList())
			{
				if (hero.IsAlive && hero.IsNoble && hero.MapFaction.IsKingdomFaction && !hero.IsPartyLeader)
				{
					TeleportHeroAction.ApplyForCharacter(hero, Settlement.Find("town_TT1"));
				}
			}

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(BasePath.Name + "Modules/CalradiaExpandedKingdoms/ModuleData/settlements.xml");

			// Comment nodes are skipped. Every other child needs an id attribute that names an
			// existing settlement, or the lookup that follows fails.
			foreach (XmlNode xmlNode in xmlDocument.SelectSingleNode("Settlements").ChildNodes)
			{
				if (xmlNode.LocalName != "#comment")
				{
					Settlement settlement = Settlement.Find(xmlNode.Attributes["id"].InnerText);

					if (xmlNode.Attributes["owner"] != null)
					{
						// The first eight characters of the owner attribute are dropped, and the
						// rest is compared with the current owner clan's StringId. Ownership moves
						// to that clan's leader only when they differ.
						string stringForOwner = xmlNode.Attributes["owner"].InnerText.Substring(8);
						if (settlement.OwnerClan.StringId != stringForOwner)
						{
							ChangeOwnerOfSettlementAction.ApplyByDefault(CEKHelpers.GetClanLeaderByID(stringForOwner), settlement);
						}
					}
				}
			}

			foreach (Hero hero in MBObjectManager.Instance.GetObjectTypeList<Hero>().ToList())
			{
				if (hero.IsAlive && hero.IsNoble && hero.MapFaction.IsKingdomFaction && !hero.IsPartyLeader)
				{
					if (SettlementGetter(hero) != null)
					{
						TeleportHeroAction.ApplyForCharacter(hero, SettlementGetter(hero));
					}
					else
					{
						// If the noble's own clan has no town or castle, the faction leader's clan
						// is used instead, and this lookup can also return null.
						TeleportHeroAction.ApplyForCharacter(hero, SettlementGetter(hero.MapFaction.Leader));
					}
				}
			}

			foreach (MobileParty mobileParty in MBObjectManager.Instance.GetObjectTypeList<MobileParty>())
			{
				if (mobileParty.MapFaction.IsKingdomFaction && !mobileParty.IsCaravan && mobileParty.ActualClan != null && mobileParty.LeaderHero != null)
				{
					if (SettlementGetter(mobileParty.LeaderHero) != null)
					{
						mobileParty.Position2D = SettlementGetter(mobileParty.LeaderHero).GatePosition;
					}
					else
					{
						mobileParty.Position2D = SettlementGetter(mobileParty.MapFaction.Leader).GatePosition;
					}
				}
			}
		}

		/// <summary>
		/// A random town of the hero's clan is returned if there is one, otherwise a random castle,
		/// otherwise null. For example, a clan with two towns and one castle gets RandomInt(2) over
		/// the two towns, and the castle is never picked.
		/// </summary>
		internal static Settlement SettlementGetter(Hero hero)
		{
			List<Settlement> list = ((IEnumerable<Settlement>)hero.Clan.Settlements).Where((Settlement x) => x.IsTown && !x.IsCastle).ToList<Settlement>();
			if (list.Count > 0)
			{
				return list[MBRandom.RandomInt(list.Count)];
			}
			list = ((IEnumerable<Settlement>)hero.Clan.Settlements).Where((Settlement x) => !x.IsTown && x.IsCastle).ToList<Settlement>();
			if (list.Count > 0)
			{
				return list[MBRandom.RandomInt(list.Count)];
			}
			return null;
		}
	}
}
