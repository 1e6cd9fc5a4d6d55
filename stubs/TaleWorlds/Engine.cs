// A plain stand-in for the game's engine assemblies (TaleWorlds.Core, Library, Localization,
// ObjectSystem, Engine, MountAndBlade): the game is a whole engine and is not rebuilt here. It holds
// only what the module and its host call, doing plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TaleWorlds.Localization;

namespace TaleWorlds.Library
{
    public static class BasePath
    {
        /// <summary>The game's root folder: the running program's folder unless the host sets it.</summary>
        public static string Name { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + "/";
    }

    public class InformationMessage
    {
        public InformationMessage(string information) { Information = information; }
        public string Information { get; }
    }

    public static class InformationManager
    {
        /// <summary>
        /// Writes the text to the console, where the game shows it in its on-screen message list
        /// instead.
        /// </summary>
        public static void DisplayMessage(InformationMessage message) => Console.WriteLine(message.Information);
    }

    public struct Vec2
    {
        public Vec2(float x, float y) { X = x; Y = y; }
        public float X { get; }
        public float Y { get; }
        public override string ToString() => $"({X}, {Y})";
    }
}

namespace TaleWorlds.Localization
{
    /// <summary>A text with an optional "{=id}" key and {VARIABLE}s, filled when it is shown.</summary>
    public class TextObject
    {
        private readonly string _value;
        private readonly Dictionary<string, object> _attributes;

        public TextObject(string value = "", Dictionary<string, object> attributes = null)
        {
            _value = value;
            _attributes = attributes ?? new Dictionary<string, object>();
        }

        public TextObject SetTextVariable(string tag, TextObject variable)
        {
            _attributes[tag] = variable;
            return this;
        }

        public override string ToString()
        {
            // The "{=id}" key is stripped and the text after it is used as is, unlike the game,
            // which first looks up a translation by that id.
            string text = Regex.Replace(_value, @"^\{=[^}]*\}", "");
            return Regex.Replace(text, @"\{([A-Z_]+)\}", m =>
                _attributes.TryGetValue(m.Groups[1].Value, out object value) || MBTextManager.Variables.TryGetValue(m.Groups[1].Value, out value)
                    ? value.ToString() : m.Value);
        }
    }

    public static class MBTextManager
    {
        internal static readonly Dictionary<string, object> Variables = new Dictionary<string, object>();

        public static void SetTextVariable(string tag, string variable, bool sendClients = false) => Variables[tag] = new TextObject(variable);

        public static void SetTextVariable(string tag, TextObject variable, bool sendClients = false) => Variables[tag] = variable;
    }
}

namespace TaleWorlds.ObjectSystem
{
    public abstract class MBObjectBase
    {
        protected MBObjectBase(string stringId) { StringId = stringId; }
        public string StringId { get; set; }
    }

    /// <summary>The game's objects by id, in the order the host registered them.</summary>
    public class MBObjectManager
    {
        private readonly List<MBObjectBase> _objects = new List<MBObjectBase>();

        public static MBObjectManager Instance { get; private set; }

        public static MBObjectManager Init() => Instance = new MBObjectManager();

        public T RegisterObject<T>(T obj) where T : MBObjectBase
        {
            _objects.Add(obj);
            return obj;
        }

        public T GetObject<T>(string objectName) where T : MBObjectBase => _objects.OfType<T>().FirstOrDefault(o => o.StringId == objectName);

        public List<T> GetObjectTypeList<T>() where T : MBObjectBase => _objects.OfType<T>().ToList();
    }
}

namespace TaleWorlds.Core
{
    public static class MBRandom
    {
        private static readonly Random Random = new Random();
        public static float RandomFloat => (float)Random.NextDouble();
        public static int RandomInt(int maxValue) => Random.Next(maxValue);
        public static int RandomInt(int minValue, int maxValue) => Random.Next(minValue, maxValue);
    }

    public abstract class GameType
    {
    }

    public interface IGameStarter
    {
    }

    public class Game
    {
        public Game(GameType gameType) { GameType = gameType; }
        public GameType GameType { get; }
    }

    /// <summary>The game's texts by id and variation, as the host adds them.</summary>
    public static class GameTexts
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static void AddText(string id, string variation, string text) => Texts[id + "." + variation] = text;

        public static TextObject FindText(string id, string variation = null) =>
            new TextObject(Texts.TryGetValue(id + "." + variation, out string text) ? text : "");
    }

    public class SkillObject
    {
        public SkillObject(string stringId) { StringId = stringId; }
        public string StringId { get; }
    }

    public static class DefaultSkills
    {
        public static SkillObject OneHanded { get; } = new SkillObject("OneHanded");
        public static SkillObject TwoHanded { get; } = new SkillObject("TwoHanded");
        public static SkillObject Polearm { get; } = new SkillObject("Polearm");
        public static SkillObject Bow { get; } = new SkillObject("Bow");
        public static SkillObject Crossbow { get; } = new SkillObject("Crossbow");
        public static SkillObject Throwing { get; } = new SkillObject("Throwing");
        public static SkillObject Riding { get; } = new SkillObject("Riding");
        public static SkillObject Athletics { get; } = new SkillObject("Athletics");
        public static SkillObject Crafting { get; } = new SkillObject("Crafting");
        public static SkillObject Scouting { get; } = new SkillObject("Scouting");
        public static SkillObject Tactics { get; } = new SkillObject("Tactics");
        public static SkillObject Roguery { get; } = new SkillObject("Roguery");
        public static SkillObject Charm { get; } = new SkillObject("Charm");
        public static SkillObject Trade { get; } = new SkillObject("Trade");
        public static SkillObject Medicine { get; } = new SkillObject("Medicine");
    }

    public enum CharacterAttributesEnum
    {
        Vigor,
        Control,
        Endurance,
        Cunning,
        Social,
        Intelligence
    }
}

namespace TaleWorlds.Engine
{
    public static class Utilities
    {
        private static string[] _modulesNames = new string[0];

        /// <summary>The modules the host loaded.</summary>
        public static string[] GetModulesNames() => _modulesNames;

        public static void SetModulesNames(params string[] modulesNames) => _modulesNames = modulesNames;
    }
}

namespace TaleWorlds.MountAndBlade
{
    /// <summary>A module's start: the host creates it from SubModule.xml and calls it.</summary>
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad()
        {
        }

        protected internal virtual void OnGameStart(TaleWorlds.Core.Game game, TaleWorlds.Core.IGameStarter gameStarterObject)
        {
        }
    }
}
