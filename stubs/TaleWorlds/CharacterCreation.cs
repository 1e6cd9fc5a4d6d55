// A plain stand-in for the game's character creation (TaleWorlds.CampaignSystem.CharacterCreationContent,
// StoryMode.CharacterCreationContent, StoryMode.ViewModelCollection): the game is a whole engine and is
// not rebuilt here. Each patched method does plain work of its own, so that what a patch changes shows.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterCreationContent;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem.CharacterCreationContent
{
    public class CharacterCreationState
    {
        /// <summary>
        /// Empty in this stub, while the game's state does its setup here when it starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnInitialize()
        {
        }
    }

    public class CharacterCreation
    {
        private readonly List<CharacterCreationMenu> CharacterCreationMenu = new List<CharacterCreationMenu>();

        public void AddNewMenu(CharacterCreationMenu menu) => CharacterCreationMenu.Add(menu);

        public CharacterCreationMenu GetCurrentMenu(int index) => CharacterCreationMenu[index];
    }

    public class CharacterCreationMenu
    {
        public List<CharacterCreationCategory> MenuCategories { get; } = new List<CharacterCreationCategory>();

        public CharacterCreationCategory AddMenuCategory(Func<bool> categoryCondition = null)
        {
            var category = new CharacterCreationCategory(categoryCondition);
            MenuCategories.Add(category);
            return category;
        }
    }

    public class CharacterCreationCategory
    {
        public CharacterCreationCategory(Func<bool> categoryCondition) { CategoryCondition = categoryCondition; }
        public Func<bool> CategoryCondition { get; }
        public List<CharacterCreationOption> CharacterCreationOptions { get; } = new List<CharacterCreationOption>();

        /// <summary>
        /// Only the text and the two callbacks are kept. The skills, attribute, focus and level
        /// amounts, the option condition and the description are dropped, where the game keeps them
        /// on the option.
        /// </summary>
        public void AddCategoryOption(TextObject text, List<SkillObject> effectedSkills, CharacterAttributesEnum effectedAttribute, int focusToAdd, int skillLevelToAdd, int attributeLevelToAdd,
            Func<bool> optionCondition, Action<CharacterCreation> onSelect, Action<CharacterCreation> onApply, TextObject descriptionText) =>
            CharacterCreationOptions.Add(new CharacterCreationOption(text, onSelect, onApply));
    }

    public class CharacterCreationOption
    {
        public CharacterCreationOption(TextObject text, Action<CharacterCreation> onSelect, Action<CharacterCreation> onApply)
        {
            Text = text;
            OnSelect = onSelect;
            OnApply = onApply;
        }

        public TextObject Text { get; }
        public Action<CharacterCreation> OnSelect { get; }
        public Action<CharacterCreation> OnApply { get; }
    }

    public abstract class CharacterCreationContentBase
    {
        private CultureObject _culture;

        protected CharacterCreationContentBase() { Instance = this; }
        public static CharacterCreationContentBase Instance { get; private set; }
        public CultureObject GetSelectedCulture() => _culture;
        public void SetSelectedCulture(CultureObject culture) => _culture = culture;
    }
}

namespace StoryMode.CharacterCreationContent
{
    public class StoryModeCharacterCreationContent : CharacterCreationContentBase
    {
        public int ParentType { get; private set; }
        public int OccupationType { get; private set; }
        public bool ParentsFinalized { get; private set; }

        /// <summary>Adds the parents menu, with no categories of its own here.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddParentsMenu(CharacterCreation characterCreation) => characterCreation.AddNewMenu(new CharacterCreationMenu());

        private void ParentsOnInit(CharacterCreation characterCreation) => ParentsFinalized = false;

        private void SetParentAndOccupationType(CharacterCreation characterCreation, int parentType, int occupationType, string fatherStringId, string motherStringId, bool fatherAlive, bool motherAlive)
        {
            ParentType = parentType;
            OccupationType = occupationType;
        }

        private void FinalizeParents() => ParentsFinalized = true;
    }
}

namespace StoryMode.ViewModelCollection.CharacterCreationContent
{
    public class CharacterCreationCultureVM
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CharacterCreationCultureVM(CultureObject culture, Action<CharacterCreationCultureVM> onSelection)
        {
            Culture = culture;
            DescriptionText = GameTexts.FindText("str_culture_description", culture.StringId).ToString();
            PositiveEffectText = culture.CulturalFeats.Count > 0 ? culture.CulturalFeats[0].Description.ToString() : "";
        }

        public CultureObject Culture { get; }
        public string DescriptionText { get; set; }
        public string PositiveEffectText { get; set; }
    }
}
