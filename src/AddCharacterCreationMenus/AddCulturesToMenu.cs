/*
 * Adds parent-background choices for eight more cultures to story-mode character creation, using a
 * Harmony postfix that runs after StoryModeCharacterCreationContent.AddParentsMenu. The postfix
 * keeps the content object in a static field and reads CharacterCreation's private menu list by
 * reflection. It then adds to the first menu one category per culture, each shown only when the
 * selected culture's StringId matches. Every option wires a culture-specific consequence and a
 * shared finalizer, and both call private methods of the stored content object through MethodInfo
 * handles looked up when the class is initialized. The postfix must therefore run before any
 * option's handlers are called.
 */
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using StoryMode.CharacterCreationContent;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace CalradiaExpandedKingdoms.AddCharacterCreationMenus;

/// <summary>
/// Harmony finds the target by the string name AddParentsMenu on the story-mode content type, and
/// finds the patch method in this class by its name, Postfix. Both names must stay exactly as
/// written or no patch is applied. A postfix runs after the original method body has returned.
/// </summary>
[HarmonyPatch(typeof(StoryModeCharacterCreationContent), "AddParentsMenu")]
public class AddCulturesToMenu
{
    /// <summary>
    /// This field is shared by every handler in this class: each consequence and FinalizeParents
    /// invokes a private method on this object. It stays null until Postfix first runs. Each later
    /// Postfix call overwrites it, so all registered handlers then act on the most recently patched
    /// content object.
    /// </summary>
    private static StoryModeCharacterCreationContent instance;

    /// <summary>
    /// This lookup is done once, when the class is initialized, by method name on the story-mode
    /// content type. AccessTools.Method returns null when no method of that name exists.
    /// </summary>
    public static MethodInfo ParentsOnInitMethodInfo = AccessTools.Method(typeof(StoryModeCharacterCreationContent),
        "ParentsOnInit");

    /// <summary>
    /// Every consequence handler below calls this method. Each call passes seven arguments in one
    /// fixed order: the CharacterCreation, two boxed ints, two empty strings and two true flags.
    /// MethodInfo.Invoke throws if the private method cannot take exactly these argument types. If
    /// the lookup found nothing, the field is null and the first selection throws a
    /// NullReferenceException instead.
    /// </summary>
    public static MethodInfo SetParentAndOccupationTypeMethodInfo =
        AccessTools.Method(typeof(StoryModeCharacterCreationContent), "SetParentAndOccupationType");

    /// <summary>
    /// FinalizeParents invokes this method with a null argument array. Reflection accepts a null
    /// array only for a method with no parameters, so the call succeeds only while the private
    /// FinalizeParents takes none.
    /// </summary>
    public static MethodInfo FinalizeParentsMethodInfo =
        AccessTools.Method(typeof(StoryModeCharacterCreationContent), "FinalizeParents");

    /// <summary>
    /// This is the category condition for the nordling culture. It asks the global
    /// CharacterCreationContentBase.Instance for the selected culture each time it is called,
    /// rather than caching it. It compares StringId with ==, which is an exact, case-sensitive
    /// ordinal match. The eight conditions in this class test eight different ids, so at most one
    /// of these categories matches at a time. The nordling consequences send the int pairs (1, 2),
    /// (2, 3), (3, 4), (4, 0), (5, 5) and (6, 6), in option order.
    /// </summary>
    private static bool NordlingParentsOnCondition()
    {
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "nordling";
    }

    /// <summary>
    /// This is the final handler shared by all 48 options added in Postfix. Its CharacterCreation
    /// parameter is there only so the method fits the delegate slot of AddCategoryOption, and it is
    /// never read. The real work happens on the stored content object, so Postfix must have set
    /// instance before this runs.
    /// </summary>
    private static void FinalizeParents(CharacterCreation characterCreation)
    {
        // A null argument array means no arguments. An exception thrown inside the private method
        // reaches the caller wrapped in a TargetInvocationException.
        FinalizeParentsMethodInfo.Invoke(instance, null);
    }

    /// <summary>
    /// The two ints are passed through unchanged to the base routine. In this file, each culture's
    /// six options pair the same culture-specific consequence with the base routine.
    /// </summary>
    private static void NordlingBoyarsCompanionOnConsequence(CharacterCreation characterCreation)
    {
        // The collection expression builds the object array for Invoke, boxing both ints. The
        // first int, 1, is this option's position in the nordling category in the order Postfix
        // adds the options. That rule holds for every consequence in this class: the first int
        // always runs 1 to 6 in adding order.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    /// <summary>
    /// This is the second nordling option, so the first int is 2; it sends the pair (2, 3).
    /// </summary>
    private static void NordlingTraderOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    /// <summary>
    /// This is the third nordling option; it sends the pair (3, 4), so the second int is still one
    /// above the first.
    /// </summary>
    private static void NordlingFreemanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 4, "", "", true, true]);
    }

    /// <summary>
    /// This is the fourth nordling option. It sends (4, 0): the first int keeps counting, but the
    /// second drops to 0 instead of following the one-above pattern of the earlier pairs.
    /// </summary>
    private static void NordlingArtisanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 0, "", "", true, true]);
    }

    /// <summary>
    /// This is the fifth nordling option, sending (5, 5): from here on both ints are equal in the
    /// nordling set.
    /// </summary>
    private static void NordlingHunterOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 5, "", "", true, true]);
    }

    /// <summary>
    /// This is the sixth and last nordling option, sending (6, 6).
    /// </summary>
    private static void NordlingVagabondOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 6, "", "", true, true]);
    }

    //vagir
    private static bool VagirParentsOnCondition()
    {
        // This is the same exact-match test as the nordling condition, with the id vagir. The
        // vagir consequences below send the same six int pairs as the nordling ones, from (1, 2)
        // through (6, 6), so a selection in either culture's category reaches the private method
        // with identical numbers.
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "vagir";
    }

    private static void VagirBoyarsCompanionOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void VagirTraderOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    private static void VagirFreemanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 4, "", "", true, true]);
    }

    private static void VagirArtisanOnConsequence(CharacterCreation characterCreation)
    {
        // As for the nordling artisans, the fourth vagir option sends (4, 0) rather than a pair
        // with the second int one above the first.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 0, "", "", true, true]);
    }

    private static void VagirHunterOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 5, "", "", true, true]);
    }

    private static void VagirVagabondOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 6, "", "", true, true]);
    }

    //rhodok
    private static bool RhodokParentsOnCondition()
    {
        // This condition checks for the rhodok id. The rhodok consequences match the nordling
        // pairs for the first five options and differ only in the last, which sends (6, 7) rather
        // than (6, 6).
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "rhodok";
    }

    private static void RhodokBaronsRetainerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void RhodokMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    private static void RhodokYeomanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 4, "", "", true, true]);
    }

    private static void RhodokBlacksmithOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 0, "", "", true, true]);
    }

    private static void RhodokHunterOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 5, "", "", true, true]);
    }

    private static void RhodokMercenaryOnConsequence(CharacterCreation characterCreation)
    {
        // This is the sixth rhodok option. The 7 here is the one second int in this culture's set
        // that differs from the nordling pairs.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 7, "", "", true, true]);
    }

    //apolssalian
    private static bool ApolssalianParentsOnCondition()
    {
        // This condition checks for the apolssalian id. The apolssalian consequences send (1, 2),
        // (2, 7), (3, 3), (4, 4), (5, 8) and (6, 0). Only the first pair matches the nordling set,
        // and the zero moves from the fourth option to the sixth.
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "apolssalian";
    }

    private static void ApolssalianTribesmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void ApolssalianWariorSlaveOnConsequence(CharacterCreation characterCreation)
    {
        // This is the second apolssalian option, sending (2, 7); the same pair is sent by the
        // sixth rhodok option.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 7, "", "", true, true]);
    }

    private static void ApolssalianMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 3, "", "", true, true]);
    }

    private static void ApolssalianOasisFarmerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 4, "", "", true, true]);
    }

    private static void ApolssalianBedouinOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 8, "", "", true, true]);
    }

    private static void ApolssalianBackAlleyThugOnConsequence(CharacterCreation characterCreation)
    {
        // This is the sixth apolssalian option, and its second int is 0. In the nordling, vagir,
        // rhodok, paleician and republic sets, 0 belongs to the fourth option.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 0, "", "", true, true]);
    }

    //lyrion
    private static bool LyrionParentsOnCondition()
    {
        // This condition checks for the lyrion id. The lyrion consequences send exactly the
        // apolssalian pairs, (1, 2), (2, 7), (3, 3), (4, 4), (5, 8) and (6, 0), so the two
        // cultures differ only in texts passed to AddCategoryOption.
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "lyrion";
    }

    private static void LyrionTribesmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void LyrionWariorSlaveOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 7, "", "", true, true]);
    }

    private static void LyrionMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 3, "", "", true, true]);
    }

    private static void LyrionOasisFarmerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 4, "", "", true, true]);
    }

    private static void LyrionBedouinOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 8, "", "", true, true]);
    }

    private static void LyrionBackAlleyThugOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 0, "", "", true, true]);
    }

    //rebkhu
    private static bool RebKhuParentsOnCondition()
    {
        // This condition checks for the rebkhu id. The rebkhu consequences send (1, 2), (2, 3),
        // (3, 8), (4, 4), (5, 9) and (6, 8). The second int 8 is used twice, by the third and
        // sixth options. The 9 appears in no other culture's set.
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "rebkhu";
    }

    private static void RebKhuNoyansKinsmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void RebKhuMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    private static void RebKhuTribesmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 8, "", "", true, true]);
    }

    private static void RebKhuFarmerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 4, "", "", true, true]);
    }

    private static void RebKhuShamanOnConsequence(CharacterCreation characterCreation)
    {
        // This is the fifth rebkhu option; its second int, 9, is the highest value sent by any
        // consequence in this class.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 9, "", "", true, true]);
    }

    private static void RebKhuNomadOnConsequence(CharacterCreation characterCreation)
    {
        // This is the sixth rebkhu option. It repeats the second int 8 of
        // RebKhuTribesmanOnConsequence, so both selections pass the same second value.
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 8, "", "", true, true]);
    }

    //paleician
    private static bool PaleicianParentsOnCondition()
    {
        // This condition checks for the paleician id. The paleician consequences send the same
        // pairs as the nordling set: (1, 2), (2, 3), (3, 4), (4, 0), (5, 5) and (6, 6).
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "paleician";
    }

    private static void PaleicianLandlordsRetainerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void PaleicianMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    private static void PaleicianFreeholderOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 4, "", "", true, true]);
    }

    private static void PaleicianArtisanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 0, "", "", true, true]);
    }

    private static void PaleicianWoodsmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 5, "", "", true, true]);
    }

    private static void PaleicianVagabondOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 6, "", "", true, true]);
    }

    //republic
    private static bool RepublicParentsOnCondition()
    {
        // This condition checks for the republic id. The republic consequences send the same six
        // pairs as the nordling and paleician sets, so four of the eight cultures share that
        // sequence.
        return CharacterCreationContentBase.Instance.GetSelectedCulture().StringId == "republic";
    }

    private static void RepublicLandlordsRetainerOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 1, 2, "", "", true, true]);
    }

    private static void RepublicMerchantOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 2, 3, "", "", true, true]);
    }

    private static void RepublicFreeholderOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 3, 4, "", "", true, true]);
    }

    private static void RepublicArtisanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 4, 0, "", "", true, true]);
    }

    private static void RepublicWoodsmanOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 5, 5, "", "", true, true]);
    }

    private static void RepublicVagabondOnConsequence(CharacterCreation characterCreation)
    {
        SetParentAndOccupationTypeMethodInfo.Invoke(instance, [characterCreation, 6, 6, "", "", true, true]);
    }

    /// <summary>
    /// Harmony fills characterCreation from the patched method's parameter of the same name, and
    /// __instance from the object AddParentsMenu ran on. These parameter names must stay as written
    /// for the injection to work. The method stores that object, then appends eight categories of
    /// six options each to the first menu of the creation.
    /// </summary>
    private static void Postfix(CharacterCreation characterCreation, StoryModeCharacterCreationContent __instance)
    {
        // This is stored before any option is registered, because every handler passed below reads
        // this field when it runs later, not now.
        instance = __instance;
        // The private instance field CharacterCreationMenu is read by reflection, with both
        // Instance and NonPublic flags needed to find it. The ! only silences the compiler: a
        // missing field ends in a NullReferenceException on GetValue. A field holding another type
        // ends in an InvalidCastException at the cast.
        var menus = (List<CharacterCreationMenu>)typeof(CharacterCreation)
            .GetField("CharacterCreationMenu",
                BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(characterCreation);
        // Only menus[0], the first menu in the list, receives categories; an empty list throws
        // ArgumentOutOfRangeException here. The condition is passed as a delegate, so the culture
        // test runs whenever the category is evaluated and follows the culture selected at that
        // moment.
        var nordlingCategory = menus[0].AddMenuCategory(NordlingParentsOnCondition);
        // Every option gets a title, a two-skill list, one attribute, the numbers 1, 10 and 1, a
        // null, the option's consequence, the shared FinalizeParents, and a description. The three
        // numbers and the null are the same in all 48 options in this method. Options therefore
        // differ only in skills, attribute, texts and the int pair their consequence sends.
        nordlingCategory.AddCategoryOption(
            new TextObject("{=mc78FEbA}A boyar's companions"), [DefaultSkills.Riding, DefaultSkills.TwoHanded],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            NordlingBoyarsCompanionOnConsequence, FinalizeParents,
            new TextObject(
                "{=hob3WVkU}Your father was a member of a boyar's druzhina, the 'companions' that make up his retinue. He sat at his lord's table in the great hall, oversaw the boyar's estates, and stood by his side in the center of the shield wall in battle."));
        // The title keeps the localization id HqzVBfpl, while the description uses {=!}. Its
        // wording names Nordling, and the vagir copy below differs from it only in that culture
        // name.
        nordlingCategory.AddCategoryOption(new TextObject("{=HqzVBfpl}Urban traders"),
            [DefaultSkills.Trade, DefaultSkills.Tactics],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            NordlingTraderOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family were merchants who lived in one of Nordling's great river ports, organizing the shipment of the north's bounty of furs, honey and other goods to faraway lands."));
        // This is the third nordling option, paired with NordlingFreemanOnConsequence, whose first
        // int is 3. The same title id and description id are reused unchanged in the vagir
        // category.
        nordlingCategory.AddCategoryOption(new TextObject("{=zrpqSWSh}Free farmers"),
            [DefaultSkills.Athletics, DefaultSkills.Polearm],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            NordlingFreemanOnConsequence, FinalizeParents,
            new TextObject(
                "{=Mcd3ZyKq}Your family had just enough land to feed themselves and make a small profit. People like them were the pillars of the kingdom's economy, as well as the backbone of the levy."));
        // This option raises Intelligence with Crafting and OneHanded. It is the fourth option,
        // matching the (4, 0) sent by NordlingArtisanOnConsequence.
        nordlingCategory.AddCategoryOption(new TextObject("{=v48N6h1t}Urban artisans"),
            [DefaultSkills.Crafting, DefaultSkills.OneHanded],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            NordlingArtisanOnConsequence, FinalizeParents,
            new TextObject(
                "{=ueCm5y1C}Your family owned their own workshop in a city, making goods from raw materials brought in from the countryside. Your father played an active if minor role in the town council, and also served in the militia."));
        // The Hunters title id YcnK0Thk is also used by the vagir and rhodok hunters. In the shown
        // code the same id always comes with the same title text.
        nordlingCategory.AddCategoryOption(new TextObject("{=YcnK0Thk}Hunters"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            NordlingHunterOnConsequence, FinalizeParents,
            new TextObject(
                "{=WyZ2UtFF}Your family had no taste for the authority of the boyars. They made their living deep in the woods, slashing and burning fields which they tended for a year or two before moving on. They hunted and trapped fox, hare, ermine, and other fur-bearing animals."));
        // This is the sixth and last nordling option. Across the six nordling options, each of
        // Social, Cunning, Endurance, Intelligence, Vigor and Control appears exactly once.
        nordlingCategory.AddCategoryOption(new TextObject("{=TPoK3GSj}Vagabonds"), [DefaultSkills.Roguery, DefaultSkills.Throwing],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            NordlingVagabondOnConsequence, FinalizeParents,
            new TextObject(
                "{=2SDWhGmQ}Your family numbered among the poor migrants living in the slums that grow up outside the walls of the river cities, making whatever money they could from a variety of odd jobs. Sometimes they did services for one of the region's many criminal gangs."));
        //vagir
        var vagirCategory = menus[0].AddMenuCategory(VagirParentsOnCondition);
        // The vagir category repeats the nordling options entry for entry: same title ids, skills,
        // attributes and numbers. Only the consequence handlers and the culture name in the trader
        // description change.
        vagirCategory.AddCategoryOption(
            new TextObject("{=mc78FEbA}A boyar's companions"), [DefaultSkills.Riding, DefaultSkills.TwoHanded],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            VagirBoyarsCompanionOnConsequence, FinalizeParents,
            new TextObject(
                "{=hob3WVkU}Your father was a member of a boyar's druzhina, the 'companions' that make up his retinue. He sat at his lord's table in the great hall, oversaw the boyar's estates, and stood by his side in the center of the shield wall in battle."));
        // This is the one vagir text that differs from its nordling counterpart: the description
        // names Vagir where the nordling one names Nordling, and both carry {=!}.
        vagirCategory.AddCategoryOption(new TextObject("{=HqzVBfpl}Urban traders"),
            [DefaultSkills.Trade, DefaultSkills.Tactics],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            VagirTraderOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family were merchants who lived in one of Vagir's great river ports, organizing the shipment of the north's bounty of furs, honey and other goods to faraway lands."));
        // The third vagir option, with Athletics, Polearm and Endurance, repeats the nordling free
        // farmers entry and its description id Mcd3ZyKq.
        vagirCategory.AddCategoryOption(new TextObject("{=zrpqSWSh}Free farmers"),
            [DefaultSkills.Athletics, DefaultSkills.Polearm],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            VagirFreemanOnConsequence, FinalizeParents,
            new TextObject(
                "{=Mcd3ZyKq}Your family had just enough land to feed themselves and make a small profit. People like them were the pillars of the kingdom's economy, as well as the backbone of the levy."));
        // This is the fourth vagir option. It sends (4, 0) through VagirArtisanOnConsequence, like
        // its nordling twin.
        vagirCategory.AddCategoryOption(new TextObject("{=v48N6h1t}Urban artisans"),
            [DefaultSkills.Crafting, DefaultSkills.OneHanded],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            VagirArtisanOnConsequence, FinalizeParents,
            new TextObject(
                "{=ueCm5y1C}Your family owned their own workshop in a city, making goods from raw materials brought in from the countryside. Your father played an active if minor role in the town council, and also served in the militia."));
        // The fifth vagir option sends (5, 5) through VagirHunterOnConsequence.
        vagirCategory.AddCategoryOption(new TextObject("{=YcnK0Thk}Hunters"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            VagirHunterOnConsequence, FinalizeParents,
            new TextObject(
                "{=WyZ2UtFF}Your family had no taste for the authority of the boyars. They made their living deep in the woods, slashing and burning fields which they tended for a year or two before moving on. They hunted and trapped fox, hare, ermine, and other fur-bearing animals."));
        // The sixth vagir option raises Control, completing the same one-of-each attribute spread
        // as the nordling category.
        vagirCategory.AddCategoryOption(new TextObject("{=TPoK3GSj}Vagabonds"), [DefaultSkills.Roguery, DefaultSkills.Throwing],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            VagirVagabondOnConsequence, FinalizeParents,
            new TextObject(
                "{=2SDWhGmQ}Your family numbered among the poor migrants living in the slums that grow up outside the walls of the river cities, making whatever money they could from a variety of odd jobs. Sometimes they did services for one of the region's many criminal gangs.")); // This describes the rogue classes found in slums
        //rhodok
        var rhodokCategory = menus[0].AddMenuCategory(RhodokParentsOnCondition);
        // The rhodok category uses its own titles and skills. Polearm appears in the first and
        // third options, and Crossbow appears in three options: yeomen, hunters and mercenaries.
        rhodokCategory.AddCategoryOption(
            new TextObject("{=2TptWc4m}A baron's retainers"), [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            RhodokBaronsRetainerOnConsequence, FinalizeParents,
            new TextObject(
                "{=0Suu1Q9q}Your father was a bailiff for a local feudal magnate. He looked after his liege's estates, resolved disputes in the village, and helped train the village levy. He rode with the lord's cavalry, fighting as an armored knight."));
        // Rhodok merchants raise Intelligence with Trade and Charm. In the nordling and vagir
        // categories, the trader option raises Cunning instead.
        rhodokCategory.AddCategoryOption(new TextObject("{=651FhzdR}Urban merchants"), [DefaultSkills.Trade, DefaultSkills.Charm],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            RhodokMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=qNZFkxJb}Your family were merchants in one of the main cities of the kingdom. They organized caravans to nearby towns, were active in the local merchant?s guild."));
        // This is the third rhodok option, with Polearm and Crossbow. Its consequence sends (3,
        // 4), the same pair as the nordling free farmers.
        rhodokCategory.AddCategoryOption(new TextObject("{=RDfXuVxT}Yeomen"), [DefaultSkills.Polearm, DefaultSkills.Crossbow],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            RhodokYeomanOnConsequence, FinalizeParents,
            new TextObject(
                "{=BLZ4mdhb}Your family were small farmers with just enough land to feed themselves and make a small profit. People like them were the pillars of the kingdom's economy, as well as the backbone of the levy."));
        // The blacksmith option raises Vigor with Crafting and TwoHanded. It is the fourth option,
        // and its consequence sends (4, 0).
        rhodokCategory.AddCategoryOption(new TextObject("{=p2KIhGbE}Urban blacksmith"), [DefaultSkills.Crafting, DefaultSkills.TwoHanded],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            RhodokBlacksmithOnConsequence, FinalizeParents,
            new TextObject(
                "{=btsMpRcA}Your family owned a smithy in a city. Your father played an active if minor role in the town council, and also served in the militia."));
        // This option reuses the Hunters title id YcnK0Thk with Crossbow in place of Bow. Its
        // description id yRFSzSDZ is shared with the paleician and republic forester options.
        rhodokCategory.AddCategoryOption(new TextObject("{=YcnK0Thk}Hunters"),
            [DefaultSkills.Scouting, DefaultSkills.Crossbow],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            RhodokHunterOnConsequence, FinalizeParents,
            new TextObject(
                "{=yRFSzSDZ}Your family lived in a village, but did not own their own land. Instead, your father supplemented paid jobs with long trips in the woods, hunting and trapping, always keeping a wary eye for the lord's game wardens."));
        // This is the sixth rhodok option, and its consequence sends (6, 7). With this option,
        // each of the six attributes appears exactly once in the rhodok category.
        rhodokCategory.AddCategoryOption(new TextObject("{=ipQP6aVi}Mercenaries"),
            [DefaultSkills.Roguery, DefaultSkills.Crossbow],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            RhodokMercenaryOnConsequence, FinalizeParents,
            new TextObject(
                "{=yYhX6JQC}Your father joined one of Vlanda's many mercenary companies, composed of men who got such a taste for war in their lord's service that they never took well to peace. Their crossbowmen were much valued across Calradia. Your mother was a camp follower, taking you along in the wake of bloody campaigns."));
        //apolssalian
        var apolssalianCategory = menus[0].AddMenuCategory(ApolssalianParentsOnCondition);
        // This apolssalian option raises Endurance, and so does the oasis farmers option below. In
        // this category Endurance therefore appears twice and Intelligence not at all, unlike the
        // nordling, vagir, rhodok, rebkhu, paleician and republic sets.
        apolssalianCategory.AddCategoryOption(
            new TextObject("{=Sw8OxnNr}Kinsfolk of an emir"), [DefaultSkills.Riding, DefaultSkills.Throwing],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            ApolssalianTribesmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family was from a smaller offshoot of an ankas's tribe. Your father's land gave him enough income to afford a horse but he was not quite wealthy enough to buy the armor needed to join the heavier cavalry. He fought as one of the light horsemen for which the desert is famous."));
        // This is the second apolssalian option, with Riding and Polearm. Its consequence sends
        // (2, 7), and its description uses {=!} and names the Apolssalian people.
        apolssalianCategory.AddCategoryOption(
            new TextObject("{=ngFVgwDD}Warrior-slaves"), [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            ApolssalianWariorSlaveOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your father was part of one of the slave-bodyguards maintained by the Apolssalian ankas. He fought by his master's side with tribe's armored cavalry, and was freed - perhaps for an act of valor, or perhaps he paid for his freedom with his share of the spoils of battle. He then married your mother."));
        // The title id 651FhzdR, Urban merchants, is shared by the rhodok, apolssalian, lyrion,
        // paleician and republic merchant options. Every one of them pairs Trade with Charm.
        apolssalianCategory.AddCategoryOption(new TextObject("{=651FhzdR}Urban merchants"),
            [DefaultSkills.Trade, DefaultSkills.Charm], CharacterAttributesEnum.Social, 1, 10, 1, null,
            ApolssalianMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=1zXrlaav}Your family were respected traders in an oasis town. They ran caravans across the desert, and were experts in the finer points of negotiating passage through the desert tribes' territories."));
        // This is the fourth apolssalian option, with Athletics and OneHanded. It is the second
        // option in this category to raise Endurance.
        apolssalianCategory.AddCategoryOption(new TextObject("{=g31pXuqi}Oasis farmers"),
            [DefaultSkills.Athletics, DefaultSkills.OneHanded],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            ApolssalianOasisFarmerOnConsequence, FinalizeParents,
            new TextObject(
                "{=5P0KqBAw}Your family tilled the soil in one of the oases of the Nahasa and tended the palm orchards that produced the desert's famous dates. Your father was a member of the main foot levy of his tribe, fighting with his kinsmen under the emir's banner."));
        // This is the fifth apolssalian option, raising Cunning with Scouting and Bow. Its
        // consequence sends (5, 8).
        apolssalianCategory.AddCategoryOption(new TextObject("{=EEedqolz}Bedouin"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            ApolssalianBedouinOnConsequence, FinalizeParents,
            new TextObject(
                "{=PKhcPbBX}Your family were part of a nomadic clan, crisscrossing the wastes between wadi beds and wells to feed their herds of goats and camels on the scraggly scrubs of the Nahasa."));
        // This is the sixth apolssalian option. Its consequence sends (6, 0), so the zero second
        // int falls on the last option here.
        apolssalianCategory.AddCategoryOption(new TextObject("{=tRIrbTvv}Urban back-alley thugs"),
            [DefaultSkills.Roguery, DefaultSkills.Polearm],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            ApolssalianBackAlleyThugOnConsequence, FinalizeParents,
            new TextObject(
                "{=6bUSbsKC}Your father worked for a fitiwi, one of the strongmen who keep order in the poorer quarters of the oasis towns. He resolved disputes over land, dice and insults, imposing his authority with the fitiwi's traditional staff."));
        //lyrion
        var lyrionCategory = menus[0].AddMenuCategory(LyrionParentsOnCondition);
        // The lyrion category mirrors the apolssalian one option by option: same title ids,
        // skills, attributes and numbers. Only the two {=!} descriptions change wording, and the
        // consequences are the lyrion ones.
        lyrionCategory.AddCategoryOption(
            new TextObject("{=Sw8OxnNr}Kinsfolk of an emir"), [DefaultSkills.Riding, DefaultSkills.Throwing],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            LyrionTribesmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family was from a smaller offshoot of an ebris tribe. Your father's land gave him enough income to afford a horse but he was not quite wealthy enough to buy the armor needed to join the heavier cavalry. He fought as one of the light horsemen for which the desert is famous."));
        // This is the second lyrion option. Its {=!} description names Lyrion where the
        // apolssalian one names Apolssalian, and its consequence sends (2, 7).
        lyrionCategory.AddCategoryOption(new TextObject("{=ngFVgwDD}Warrior-slaves"),
            [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            LyrionWariorSlaveOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your father was part of one of the slave-bodyguards maintained by the Lyrion ebris. He fought by his master's side with tribe's armored cavalry, and was freed - perhaps for an act of valor, or perhaps he paid for his freedom with his share of the spoils of battle. He then married your mother."));
        // The third lyrion option sends (3, 3); the Urban merchants title and description ids are
        // those of the apolssalian option.
        lyrionCategory.AddCategoryOption(new TextObject("{=651FhzdR}Urban merchants"),
            [DefaultSkills.Trade, DefaultSkills.Charm], CharacterAttributesEnum.Social, 1, 10, 1, null,
            LyrionMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=1zXrlaav}Your family were respected traders in an oasis town. They ran caravans across the desert, and were experts in the finer points of negotiating passage through the desert tribes' territories."));
        // The fourth lyrion option, like its apolssalian twin, is the second one in its category
        // to raise Endurance.
        lyrionCategory.AddCategoryOption(new TextObject("{=g31pXuqi}Oasis farmers"),
            [DefaultSkills.Athletics, DefaultSkills.OneHanded],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            LyrionOasisFarmerOnConsequence, FinalizeParents,
            new TextObject(
                "{=5P0KqBAw}Your family tilled the soil in one of the oases of the Nahasa and tended the palm orchards that produced the desert's famous dates. Your father was a member of the main foot levy of his tribe, fighting with his kinsmen under the emir's banner."));
        // The fifth lyrion option sends (5, 8) through LyrionBedouinOnConsequence.
        lyrionCategory.AddCategoryOption(new TextObject("{=EEedqolz}Bedouin"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            LyrionBedouinOnConsequence, FinalizeParents,
            new TextObject(
                "{=PKhcPbBX}Your family were part of a nomadic clan, crisscrossing the wastes between wadi beds and wells to feed their herds of goats and camels on the scraggly scrubs of the Nahasa."));
        // The sixth lyrion option sends (6, 0), matching the apolssalian back-alley thugs.
        lyrionCategory.AddCategoryOption(new TextObject("{=tRIrbTvv}Urban back-alley thugs"),
            [DefaultSkills.Roguery, DefaultSkills.Polearm],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            LyrionBackAlleyThugOnConsequence, FinalizeParents,
            new TextObject(
                "{=6bUSbsKC}Your father worked for a fitiwi, one of the strongmen who keep order in the poorer quarters of the oasis towns. He resolved disputes over land, dice and insults, imposing his authority with the fitiwi's traditional staff."));
        //rebkhu
        var rebKhuCategory = menus[0].AddMenuCategory(RebKhuParentsOnCondition);
        // The rebkhu category has Riding in three options: noyan's kinsfolk, tribespeople and
        // nomads. Each of the six attributes appears exactly once.
        rebKhuCategory.AddCategoryOption(
            new TextObject("{=FVaRDe2a}A noyan's kinsfolk"), [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            RebKhuNoyansKinsmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=jAs3kDXh}Your family were the trusted kinsfolk of a Khuzait noyan, and shared his meals in the chieftain's yurt. Your father assisted his chief in running the affairs of the clan and fought in the core of armored lancers in the center of the Khuzait battle line."));
        // This is the second rebkhu option, raising Social with Trade and Charm under the title id
        // TkgLEDRM. Its consequence sends (2, 3).
        rebKhuCategory.AddCategoryOption(new TextObject("{=TkgLEDRM}Merchants"),
            [DefaultSkills.Trade, DefaultSkills.Charm],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            RebKhuMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=qPg3IDiq}Your family came from one of the merchant clans that dominated the cities in eastern Calradia before the Khuzait conquest. They adjusted quickly to their new masters, keeping the caravan routes running and ensuring that the tariff revenues that once went into imperial coffers now flowed to the khanate."));
        // The skills list here puts Bow before Riding. This is the third rebkhu option, and its
        // consequence sends (3, 8).
        rebKhuCategory.AddCategoryOption(new TextObject("{=tGEStbxb}Tribespeople"),
            [DefaultSkills.Bow, DefaultSkills.Riding], CharacterAttributesEnum.Control, 1, 10, 1, null,
            RebKhuTribesmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=URgZ4ai4}Your family were middle-ranking members of one of the Khuzait clans. He had some  herds of his own, but was not rich. When the Khuzait horde was summoned to battle, he fought with the horse archers, shooting and wheeling and wearing down the enemy before the lancers delivered the final punch."));
        // This is the fourth rebkhu option, raising Vigor with Polearm and Throwing. Its
        // consequence sends (4, 4).
        rebKhuCategory.AddCategoryOption(new TextObject("{=gQ2tAvCz}Farmers"),
            [DefaultSkills.Polearm, DefaultSkills.Throwing],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            RebKhuFarmerOnConsequence, FinalizeParents,
            new TextObject(
                "{=5QSGoRFj}Your family tilled one of the small patches of arable land in the steppes for generations. When the Khuzaits came, they ceased paying taxes to the emperor and providing conscripts for his army, and served the khan instead."));
        // Shamans is the only option in this method that lists Medicine. It is the fifth rebkhu
        // option, and its consequence sends (5, 9).
        rebKhuCategory.AddCategoryOption(new TextObject("{=vfhVveLW}Shamans"),
            [DefaultSkills.Medicine, DefaultSkills.Charm],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            RebKhuShamanOnConsequence, FinalizeParents,
            new TextObject(
                "{=WOKNhaG2}Your family were guardians of the sacred traditions of the Khuzaits, channelling the spirits of the wilderness and of the ancestors. They tended the sick and dispensed wisdom, resolving disputes and providing practical advice."));
        // This is the sixth rebkhu option. Its consequence sends (6, 8), so it shares the second
        // int 8 with the tribespeople option.
        rebKhuCategory.AddCategoryOption(new TextObject("{=Xqba1Obq}Nomads"),
            [DefaultSkills.Scouting, DefaultSkills.Riding], CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            RebKhuNomadOnConsequence, FinalizeParents,
            new TextObject(
                "{=9aoQYpZs}Your family's clan never pledged its loyalty to the khan and never settled down, preferring to live out in the deep steppe away from his authority. They remain some of the finest trackers and scouts in the grasslands, as the ability to spot an enemy coming and move quickly is often all that protects their herds from their neighbors' predations."));
        //paleician
        var paleicianCategory = menus[0].AddMenuCategory(PaleicianParentsOnCondition);
        // The first paleician option raises Vigor, where the nordling and rhodok first options
        // raise Social. Its consequence sends (1, 2), like every first option in this method.
        paleicianCategory.AddCategoryOption(
            new TextObject("{=InN5ZZt3}A landlord's retainers"), [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            PaleicianLandlordsRetainerOnConsequence, FinalizeParents,
            new TextObject(
                "{=ivKl4mV2}Your father was a trusted lieutenant of the local landowning aristocrat. He rode with the lord's cavalry, fighting as an armored lancer."));
        // The paleician merchants reuse title id 651FhzdR, but their description uses {=!} and
        // names the Paleicians.
        paleicianCategory.AddCategoryOption(new TextObject("{=651FhzdR}Urban merchants"),
            [DefaultSkills.Trade, DefaultSkills.Charm],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            PaleicianMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family were merchants in one of the main cities of the Paleicians. They sometimes organized caravans to nearby towns, and discussed issues in the town council."));
        // This is the third paleician option, with Athletics, Polearm and Endurance. Its
        // consequence sends (3, 4).
        paleicianCategory.AddCategoryOption(new TextObject("{=sb4gg8Ak}Freeholders"),
            [DefaultSkills.Athletics, DefaultSkills.Polearm], CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            PaleicianFreeholderOnConsequence, FinalizeParents,
            new TextObject(
                "{=09z8Q08f}Your family were small farmers with just enough land to feed themselves and make a small profit. People like them were the pillars of the imperial rural economy, as well as the backbone of the levy."));
        // The artisan option pairs Crafting with Crossbow, where the nordling and vagir artisans
        // pair Crafting with OneHanded. Its consequence sends (4, 0).
        paleicianCategory.AddCategoryOption(new TextObject("{=v48N6h1t}Urban artisans"),
            [DefaultSkills.Crafting, DefaultSkills.Crossbow],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            PaleicianArtisanOnConsequence, FinalizeParents,
            new TextObject(
                "{=ZKynvffv}Your family owned their own workshop in a city, making goods from raw materials brought in from the countryside. Your father played an active if minor role in the town council, and also served in the militia."));
        // The Foresters option uses description id yRFSzSDZ, the same id and text as the rhodok
        // hunters. It is the fifth option, and its consequence sends (5, 5).
        paleicianCategory.AddCategoryOption(new TextObject("{=7eWmU2mF}Foresters"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            PaleicianWoodsmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=yRFSzSDZ}Your family lived in a village, but did not own their own land. Instead, your father supplemented paid jobs with long trips in the woods, hunting and trapping, always keeping a wary eye for the lord's game wardens."));
        // This is the sixth paleician option, raising Cunning, and its consequence sends (6, 6).
        // Across the six paleician options, each attribute appears once.
        paleicianCategory.AddCategoryOption(new TextObject("{=aEke8dSb}Urban vagabonds"),
            [DefaultSkills.Roguery, DefaultSkills.Throwing],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            PaleicianVagabondOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family numbered among the many poor migrants living in the slums that grow up outside the walls of republic cities, making whatever money they could from a variety of odd jobs. Sometimes they did service for one of the Paleician's many criminal gangs, and you had an early look at the dark side of life.")); // This describes the rogue classes found in slums
        //republic
        var republicCategory = menus[0].AddMenuCategory(RepublicParentsOnCondition);
        // The republic category copies the paleician one entry for entry: titles, skills,
        // attributes and numbers. Only the two {=!} descriptions differ, and the consequences are
        // the republic ones.
        republicCategory.AddCategoryOption(
            new TextObject("{=InN5ZZt3}A landlord's retainers"), [DefaultSkills.Riding, DefaultSkills.Polearm],
            CharacterAttributesEnum.Vigor, 1, 10, 1, null,
            RepublicLandlordsRetainerOnConsequence, FinalizeParents,
            new TextObject(
                "{=ivKl4mV2}Your father was a trusted lieutenant of the local landowning aristocrat. He rode with the lord's cavalry, fighting as an armored lancer."));
        // This is the second republic option. Its {=!} description names the Republic where the
        // paleician one names the Paleicians.
        republicCategory.AddCategoryOption(new TextObject("{=651FhzdR}Urban merchants"),
            [DefaultSkills.Trade, DefaultSkills.Charm],
            CharacterAttributesEnum.Social, 1, 10, 1, null,
            RepublicMerchantOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family were merchants in one of the main cities of the Republic. They sometimes organized caravans to nearby towns, and discussed issues in the town council."));
        // The third republic option reuses the Freeholders title id sb4gg8Ak and description id
        // 09z8Q08f of the paleician option.
        republicCategory.AddCategoryOption(new TextObject("{=sb4gg8Ak}Freeholders"),
            [DefaultSkills.Athletics, DefaultSkills.Polearm], CharacterAttributesEnum.Endurance, 1, 10, 1, null,
            RepublicFreeholderOnConsequence, FinalizeParents,
            new TextObject(
                "{=09z8Q08f}Your family were small farmers with just enough land to feed themselves and make a small profit. People like them were the pillars of the imperial rural economy, as well as the backbone of the levy."));
        // The fourth republic option sends (4, 0) through RepublicArtisanOnConsequence.
        republicCategory.AddCategoryOption(new TextObject("{=v48N6h1t}Urban artisans"),
            [DefaultSkills.Crafting, DefaultSkills.Crossbow],
            CharacterAttributesEnum.Intelligence, 1, 10, 1, null,
            RepublicArtisanOnConsequence, FinalizeParents,
            new TextObject(
                "{=ZKynvffv}Your family owned their own workshop in a city, making goods from raw materials brought in from the countryside. Your father played an active if minor role in the town council, and also served in the militia."));
        // The fifth republic option sends (5, 5) through RepublicWoodsmanOnConsequence.
        republicCategory.AddCategoryOption(new TextObject("{=7eWmU2mF}Foresters"), [DefaultSkills.Scouting, DefaultSkills.Bow],
            CharacterAttributesEnum.Control, 1, 10, 1, null,
            RepublicWoodsmanOnConsequence, FinalizeParents,
            new TextObject(
                "{=yRFSzSDZ}Your family lived in a village, but did not own their own land. Instead, your father supplemented paid jobs with long trips in the woods, hunting and trapping, always keeping a wary eye for the lord's game wardens."));
        // This is the last option added by Postfix, the 48th overall. Its {=!} description differs
        // from the paleician vagabonds only in naming imperial cities and the Republic.
        republicCategory.AddCategoryOption(new TextObject("{=aEke8dSb}Urban vagabonds"),
            [DefaultSkills.Roguery, DefaultSkills.Throwing],
            CharacterAttributesEnum.Cunning, 1, 10, 1, null,
            RepublicVagabondOnConsequence, FinalizeParents,
            new TextObject(
                "{=!}Your family numbered among the many poor migrants living in the slums that grow up outside the walls of imperial cities, making whatever money they could from a variety of odd jobs. Sometimes they did service for one of the Republic's many criminal gangs, and you had an early look at the dark side of life.")); // This describes the rogue classes found in slums
    }
}
