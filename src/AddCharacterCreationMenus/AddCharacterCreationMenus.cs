/*
 * Grants extra cultural feats to characters of several added cultures and shows matching feat text
 * in the culture-selection menu, using two Harmony postfix patches. The first patch runs after a
 * character's cultural feats are set and adds one feat chosen by culture id. The second runs after
 * each culture view model is built and rewrites its effect text, or for one culture its
 * description. The two patches share no state, but their culture-to-feat mappings must stay the
 * same so the menu describes the feat actually granted.
 */
using System;
using HarmonyLib;
using StoryMode.ViewModelCollection.CharacterCreationContent;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace CalradiaExpandedKingdoms.AddCharacterCreationMenus
{
    /// <summary>
    /// Harmony runs Postfix after the original SetCulturalFeats, so the values set here are applied
    /// on top of whatever that method assigned.
    /// </summary>
    [HarmonyPatch(typeof(CharacterObject), "SetCulturalFeats")]
    public class AddFeatEffectToCulture
    {
        /// <summary>
        /// __instance is the patched character, and the four-underscore parameter is Harmony's
        /// injection of the private field _characterFeats, so the name must match that field
        /// exactly.
        /// </summary>
        private static void Postfix(CharacterObject __instance, CharacterFeats ____characterFeats)
        {
            // Characters without a culture skip every branch and keep the original feats.
            if (__instance.Culture != null)
            {
                // Ids are compared exactly and case-sensitively; any id not listed falls through
                // unchanged. Three feats are each given to two cultures, for example nordling and
                // vagir both get SturgianSnowAgility.
                if (__instance.Culture.StringId == "nordling")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.SturgianSnowAgility, 1);
                }
                else if (__instance.Culture.StringId == "vagir")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.SturgianSnowAgility, 1);
                }
                else if (__instance.Culture.StringId == "rhodok")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.VlandianBattlePerception, 1);
                }
                else if (__instance.Culture.StringId == "apolssalian")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.AseraiCheapCaravans, 1);
                }
                else if (__instance.Culture.StringId == "lyrion")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.AseraiCheapCaravans, 1);
                }
                else if (__instance.Culture.StringId == "rebkhu")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.KhuzaitCavalryAgility, 1);
                }
                else if (__instance.Culture.StringId == "paleician")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.EmpireConstructionExpert, 1);
                }
                else if (__instance.Culture.StringId == "republic")
                {
                    ____characterFeats.SetPropertyValue(DefaultFeats.Cultural.EmpireConstructionExpert, 1);
                }
            }
        }
    }

    /// <summary>
    /// The type array must match the constructor's parameter list exactly, or Harmony finds no
    /// constructor to patch.
    /// </summary>
    [HarmonyPatch(typeof(CharacterCreationCultureVM), MethodType.Constructor, new System.Type[2] { typeof(CultureObject), typeof(Action<CharacterCreationCultureVM>) })]
    public class AddFeatTextToMenu
    {
        private static void Postfix(CultureObject culture, Action<CharacterCreationCultureVM> onSelection, CharacterCreationCultureVM __instance)
        {
            // The id is read from the finished view model's Culture rather than the culture
            // parameter.
            string str = __instance.Culture.StringId;
            if (str == "nordling")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.SturgianSnowAgility.Description.ToString();
            }
            else if (str == "vagir")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.SturgianSnowAgility.Description.ToString();
            }
            else if (str == "rhodok")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.VlandianBattlePerception.Description.ToString();
            }
            else if (str == "apolssalian")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.AseraiCheapCaravans.Description.ToString();
            }
            else if (str == "lyrion")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.AseraiCheapCaravans.Description.ToString();
            }
            else if (str == "rebkhu")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.KhuzaitCavalryAgility.Description.ToString();
            }
            else if (str == "paleician")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.EmpireConstructionExpert.Description.ToString();
            }
            else if (str == "republic")
            {
                __instance.PositiveEffectText = DefaultFeats.Cultural.EmpireConstructionExpert.Description.ToString();
            }
            else if (__instance.Culture.StringId == "vlandia")
            {
                __instance.DescriptionText = "The Separatists are well organised and eager for their war of independence from the incompetent Royalists. Having avoided costly wars their nobles are well equipped with horsemen and longbowmen to spare. Whoever fights them on open ground is sure to regret their choice.";
            }
        }
    }
}
