using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace CalradiaExpandedKingdoms.Example
{
    /// <summary>
    /// The game's part: loads the module from its SubModule.xml and starts it as the game does.
    /// </summary>
    public static class GameHost
    {
        public static readonly string ModuleFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Modules", "CalradiaExpandedKingdoms");

        /// <summary>Creates the SubModuleClassType that SubModule.xml names, from the DLL it names, and loads it.</summary>
        public static MBSubModuleBase LoadModule(params string[] modulesNames)
        {
            TaleWorlds.Engine.Utilities.SetModulesNames(modulesNames);
            var descriptor = new XmlDocument();
            descriptor.Load(Path.Combine(ModuleFolder, "SubModule.xml"));
            XmlNode subModule = descriptor.SelectSingleNode("Module/SubModules/SubModule");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, subModule["DLLName"].GetAttribute("value")));
            var module = (MBSubModuleBase)Activator.CreateInstance(assembly.GetType(subModule["SubModuleClassType"].GetAttribute("value"), true));
            module.OnSubModuleLoad();
            return module;
        }

        /// <summary>
        /// Starts a campaign with a new world: the game registers its dialogue lines, starts the
        /// module's game, then registers the behaviours' events and launches the session.
        /// </summary>
        public static Dictionary<string, ConversationSentence> StartCampaign(MBSubModuleBase module)
        {
            MBObjectManager.Init();
            var campaign = new Campaign();
            World.Build();
            var starter = new CampaignGameStarter();
            var sentences = new Dictionary<string, ConversationSentence>();
            foreach (string id in new[] { "main_option_hostile_1", "caravan_loot", "player_want_to_join_faction_as_mercenary_or_vassal", "lord_propose_marriage_conv_general_proposal" })
            {
                sentences[id] = starter.AddPlayerLine(id, () => true);
            }
            module.OnGameStart(new Game(campaign), starter);
            starter.CampaignBehaviors.ForEach(behavior => behavior.RegisterEvents());
            CampaignEvents.OnSessionLaunchedEvent.Invoke(starter);
            return sentences;
        }
    }
}
