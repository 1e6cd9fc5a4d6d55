// A plain stand-in for the game's campaign (TaleWorlds.CampaignSystem): the game is a whole engine and
// is not rebuilt here. It holds the world's objects that the module reads and changes, doing plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem
{
    public class Campaign : GameType
    {
        internal readonly HashSet<(IFaction, IFaction)> Wars = new HashSet<(IFaction, IFaction)>();

        public Campaign()
        {
            Current = this;
            CampaignEvents.OnSessionLaunchedEvent = new MbEvent<CampaignGameStarter>();
        }

        public static Campaign Current { get; private set; }
        public GameModels Models { get; } = new GameModels();
        public List<Settlement> Settlements => Settlement.All;
        public ConversationContext CurrentConversationContext { get; set; }
    }

    public class GameModels
    {
        public BanditDensityModel BanditDensityModel { get; } = new BanditDensityModel();
        public VolunteerProductionModel VolunteerProductionModel { get; } = new VolunteerProductionModel();
    }

    public class BanditDensityModel
    {
        public int NumberOfMaximumBanditPartiesAroundEachHideout { get; set; } = 8;
        public int NumberOfMaximumBanditPartiesInEachHideout { get; set; } = 2;
        public int NumberOfMaximumHideoutsAtEachBanditFaction { get; set; } = 3;
        public int NumberOfMaximumLooterParties { get; set; } = 10;
    }

    public class VolunteerProductionModel
    {
        /// <summary>A notable of power 100 or more fills a slot every day.</summary>
        public float GetDailyVolunteerProductionProbability(Hero hero, int index, Settlement settlement) => Math.Min(1f, hero.Power / 100f);
    }

    public enum ConversationContext
    {
        Default,
        PartyEncounter
    }

    public interface IDataStore
    {
    }

    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();
        public abstract void SyncData(IDataStore dataStore);
    }

    public class MbEvent<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        /// <summary>
        /// The owner argument is ignored in this stub, and listeners can never be removed. The game
        /// keeps the owner so that all of an owner's listeners can be cleared together.
        /// </summary>
        public void AddNonSerializedListener(object owner, Action<T> action) => _listeners.Add(action);

        public void Invoke(T t) => _listeners.ForEach(listener => listener(t));
    }

    public static class CampaignEvents
    {
        public static MbEvent<CampaignGameStarter> OnSessionLaunchedEvent { get; internal set; } = new MbEvent<CampaignGameStarter>();
    }

    public class CampaignGameStarter : IGameStarter
    {
        private readonly ConversationManager _conversationManager = new ConversationManager();

        public List<CampaignBehaviorBase> CampaignBehaviors { get; } = new List<CampaignBehaviorBase>();

        public void AddBehavior(CampaignBehaviorBase campaignBehavior) => CampaignBehaviors.Add(campaignBehavior);

        public ConversationSentence AddPlayerLine(string id, ConversationSentence.OnConditionDelegate conditionDelegate) =>
            _conversationManager.AddSentence(new ConversationSentence(id, conditionDelegate));
    }

    public class ConversationManager
    {
        private readonly List<ConversationSentence> _sentences = new List<ConversationSentence>();

        internal ConversationSentence AddSentence(ConversationSentence sentence)
        {
            _sentences.Add(sentence);
            return sentence;
        }
    }

    public class ConversationSentence
    {
        public delegate bool OnConditionDelegate();

        public ConversationSentence(string id, OnConditionDelegate onCondition)
        {
            Id = id;
            OnCondition = onCondition;
        }

        public string Id { get; }
        public OnConditionDelegate OnCondition { get; set; }
    }

    public interface IFaction
    {
        CultureObject Culture { get; }
        Hero Leader { get; }
        bool IsKingdomFaction { get; }
        bool IsMinorFaction { get; }
    }

    public static class FactionManager
    {
        public static bool IsAtWarAgainstFaction(IFaction faction1, IFaction faction2) =>
            Campaign.Current.Wars.Contains((faction1, faction2)) || Campaign.Current.Wars.Contains((faction2, faction1));

        public static bool IsNeutralWithFaction(IFaction faction1, IFaction faction2) => faction1 != faction2 && !IsAtWarAgainstFaction(faction1, faction2);
    }

    public class Kingdom : MBObjectBase, IFaction
    {
        public Kingdom(string stringId) : base(stringId) { }
        public CultureObject Culture { get; set; }
        public Clan RulingClan { get; set; }
        public Hero Leader => RulingClan?.Leader;
        public bool IsKingdomFaction => true;
        public bool IsMinorFaction => false;
    }

    public class Clan : MBObjectBase, IFaction
    {
        public Clan(string stringId) : base(stringId) { }
        public static IEnumerable<Clan> BanditFactions => MBObjectManager.Instance.GetObjectTypeList<Clan>().Where(clan => clan.IsBanditFaction);
        public Kingdom Kingdom { get; set; }
        public IFaction MapFaction => (IFaction)Kingdom ?? this;
        public CultureObject Culture { get; set; }
        public Hero Leader { get; set; }
        public bool IsKingdomFaction => false;
        public bool IsMinorFaction { get; set; }
        public bool IsBanditFaction { get; set; }
        public List<Settlement> Settlements => Settlement.All.Where(settlement => settlement.OwnerClan == this).ToList();
        public List<WarPartyComponent> WarPartyComponents { get; } = new List<WarPartyComponent>();
        public List<Hero> Heroes => MBObjectManager.Instance.GetObjectTypeList<Hero>().Where(hero => hero.Clan == this).ToList();
        public List<Hero> Lords => Heroes.Where(hero => hero.IsNoble).ToList();
    }

    public class CultureObject : MBObjectBase
    {
        public CultureObject(string stringId) : base(stringId) { }
        public bool CanHaveSettlement { get; set; } = true;
        public CharacterObject BasicTroop { get; set; }
        public CharacterObject EliteBasicTroop { get; set; }
        public List<FeatObject> CulturalFeats { get; } = new List<FeatObject>();
    }

    public class Hero : MBObjectBase
    {
        public Hero(string stringId) : base(stringId) { CharacterObject = new CharacterObject(stringId) { HeroObject = this }; }
        public static Hero MainHero { get; set; }
        public static Hero OneToOneConversationHero { get; set; }
        public CharacterObject CharacterObject { get; }
        public Clan Clan { get; set; }
        public IFaction MapFaction => Clan?.MapFaction;
        public bool IsAlive { get; set; } = true;
        public bool IsNoble { get; set; }
        public bool IsFemale { get; set; }
        public bool IsPlayerCompanion { get; set; }
        public bool IsPartyLeader => MBObjectManager.Instance.GetObjectTypeList<MobileParty>().Any(party => party.LeaderHero == this);
        public Settlement CurrentSettlement { get; set; }
        public bool CanHaveRecruits { get; set; }
        public bool IsRuralNotable { get; set; }
        public float Power { get; set; }
        public CharacterObject[] VolunteerTypes { get; } = new CharacterObject[6];
    }

    public class CharacterObject : MBObjectBase
    {
        private CultureObject _culture;
        private CharacterFeats _characterFeats = new CharacterFeats();

        public CharacterObject(string stringId) : base(stringId) { }
        public static CharacterObject OneToOneConversationCharacter => Hero.OneToOneConversationHero?.CharacterObject;
        public Hero HeroObject { get; internal set; }
        public bool IsHero => HeroObject != null;
        public int Level { get; set; }
        public int Tier { get; set; }
        public bool IsInfantry { get; set; }
        public bool IsArcher { get; set; }
        public bool IsMounted { get; set; }
        public CharacterObject[] UpgradeTargets { get; set; }

        public CultureObject Culture
        {
            get => _culture;
            set
            {
                _culture = value;
                SetCulturalFeats();
            }
        }

        public int UpgradeXpCost { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Tier + 1) * 100; } }

        public bool GetFeatValue(FeatObject feat) => _characterFeats.GetPropertyValue(feat) > 0;

        /// <summary>Gives the character the feats of its culture.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCulturalFeats()
        {
            _characterFeats = new CharacterFeats();
            foreach (FeatObject feat in _culture?.CulturalFeats ?? new List<FeatObject>())
            {
                _characterFeats.SetPropertyValue(feat, 1);
            }
        }
    }

    public class FeatObject : MBObjectBase
    {
        public FeatObject(string stringId, TextObject description) : base(stringId) { Description = description; }
        public TextObject Description { get; }
    }

    public class CharacterFeats
    {
        private readonly Dictionary<FeatObject, int> _values = new Dictionary<FeatObject, int>();

        public void SetPropertyValue(FeatObject feat, int value) => _values[feat] = value;

        public int GetPropertyValue(FeatObject feat) => _values.TryGetValue(feat, out int value) ? value : 0;
    }

    public class Settlement : MBObjectBase
    {
        public Settlement(string stringId) : base(stringId) { }
        public static Settlement CurrentSettlement { get; set; }
        public static List<Settlement> All => MBObjectManager.Instance.GetObjectTypeList<Settlement>();
        public static Settlement Find(string idString) => MBObjectManager.Instance.GetObject<Settlement>(idString);
        public CultureObject Culture { get; set; }
        public Clan OwnerClan { get; set; }
        public Town Town { get; set; }
        public Village Village { get; set; }
        public Hideout Hideout { get; set; }
        public bool IsTown => Town != null && !Town.IsCastle;
        public bool IsCastle => Town != null && Town.IsCastle;
        public bool IsVillage => Village != null;
        public bool IsHideout() => Hideout != null;
        public List<Hero> Notables { get; } = new List<Hero>();
        public Vec2 GatePosition { get; set; }
    }

    public class Town
    {
        public bool IsCastle { get; set; }
        public bool InRebelliousState { get; set; }
    }

    public class Village
    {
        public Settlement Bound { get; set; }
    }

    public class Hideout
    {
        public bool IsInfested { get; set; }
        public IFaction MapFaction { get; set; }
    }

    public class MobileParty : MBObjectBase
    {
        public MobileParty(string stringId) : base(stringId) { Party = new PartyBase(this); }
        public static MobileParty ConversationParty { get; set; }
        public PartyBase Party { get; }
        public Clan ActualClan { get; set; }
        public IFaction MapFaction => ActualClan?.MapFaction;
        public Hero LeaderHero { get; set; }
        public bool IsCaravan { get; set; }
        public Settlement CurrentSettlement { get; set; }
        public Vec2 Position2D { get; set; }
    }

    public class PartyBase
    {
        private readonly MobileParty _mobileParty;

        public PartyBase(MobileParty mobileParty) { _mobileParty = mobileParty; }
        public IFaction MapFaction => _mobileParty.MapFaction;
        public Hero Owner { get; set; }
    }

    public class WarPartyComponent
    {
        public WarPartyComponent(MobileParty mobileParty) { MobileParty = mobileParty; }
        public MobileParty MobileParty { get; }
    }

    public static class Romance
    {
        public static bool MarriageCourtshipPossibility(Hero person1, Hero person2) => person1.IsAlive && person2.IsAlive && person1.IsFemale != person2.IsFemale;
    }
}

namespace TaleWorlds.CampaignSystem.CampaignBehaviors
{
    public static class DefaultFeats
    {
        public static class Cultural
        {
            public static FeatObject SturgianSnowAgility { get; } = new FeatObject("SturgianSnowAgility", new TextObject("{=!}Moves faster over snow."));
            public static FeatObject VlandianBattlePerception { get; } = new FeatObject("VlandianBattlePerception", new TextObject("{=!}Sees the field of battle better."));
            public static FeatObject AseraiCheapCaravans { get; } = new FeatObject("AseraiCheapCaravans", new TextObject("{=!}Caravans cost less."));
            public static FeatObject KhuzaitCavalryAgility { get; } = new FeatObject("KhuzaitCavalryAgility", new TextObject("{=!}Horsemen are quicker."));
            public static FeatObject EmpireConstructionExpert { get; } = new FeatObject("EmpireConstructionExpert", new TextObject("{=!}Builds faster."));
        }
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static class DeclareWarAction
    {
        /// <summary>
        /// Only records the ordered pair. Unlike the game, no stance changes and no war-declared
        /// event fires.
        /// </summary>
        public static void Apply(IFaction faction1, IFaction faction2) => Campaign.Current.Wars.Add((faction1, faction2));
    }

    public static class LeaveSettlementAction
    {
        /// <summary>
        /// Only clears the party's settlement. The game also fires its settlement-left event.
        /// </summary>
        public static void ApplyForParty(MobileParty mobileParty) => mobileParty.CurrentSettlement = null;
    }

    public static class TeleportHeroAction
    {
        public static void ApplyForCharacter(Hero heroToBeMoved, Settlement targetSettlement) => heroToBeMoved.CurrentSettlement = targetSettlement;
    }

    public static class ChangeOwnerOfSettlementAction
    {
        /// <summary>
        /// Only hands the settlement to the hero's clan. The game also fires its
        /// settlement-owner-changed event.
        /// </summary>
        public static void ApplyByDefault(Hero hero, Settlement settlement) => settlement.OwnerClan = hero.Clan;
    }
}

namespace TaleWorlds.CampaignSystem.GameMenus
{
    public class MenuCallbackArgs
    {
    }
}

namespace Helpers
{
    using TaleWorlds.CampaignSystem;

    public static class HeroHelper
    {
        public static bool HeroShouldGiveEliteTroop(Hero hero) => hero.Power >= 200f;
    }

    public static class StringHelpers
    {
        /// <summary>Sets {TAG_NAME} to the character's id for the texts shown next.</summary>
        public static void SetCharacterProperties(string tag, CharacterObject character, TextObject textObject = null, TextObject parentTextObject = null, bool includeDetails = false) =>
            MBTextManager.SetTextVariable(tag + "_NAME", character.StringId);
    }
}
