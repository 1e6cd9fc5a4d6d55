using System.Collections.Generic;
using CalradiaExpandedKingdoms.Example;
using TaleWorlds.CampaignSystem;
using TaleWorlds.MountAndBlade;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalradiaExpandedKingdoms.Tests
{
    /// <summary>
    /// Loads the module once, as the game does, and gives each test a new campaign world.
    /// </summary>
    public abstract class WorldTest
    {
        protected static readonly MBSubModuleBase Module = GameHost.LoadModule();
        protected readonly Dictionary<string, ConversationSentence> Sentences;

        protected WorldTest()
        {
            Main.CustomSpawns = false;
            Sentences = GameHost.StartCampaign(Module);
        }

        protected static T Get<T>(string id) where T : TaleWorlds.ObjectSystem.MBObjectBase => World.Get<T>(id);
    }
}
