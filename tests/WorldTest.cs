/*
 * Loads the module once for the whole run and gives each test instance a fresh campaign. It also
 * resets CustomSpawns, so no test inherits another's setting. Because the module and the world are
 * shared statics, test parallelism is turned off.
 */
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
        /// <summary>
        /// Static, so the module loads once before the first test and every campaign starts from
        /// it.
        /// </summary>
        protected static readonly MBSubModuleBase Module = GameHost.LoadModule();
        protected readonly Dictionary<string, ConversationSentence> Sentences;

        protected WorldTest()
        {
            Main.CustomSpawns = false;
            Sentences = GameHost.StartCampaign(Module);
        }

        protected static T Get<T>(string id) where T : TaleWorlds.ObjectSystem.MBObjectBase => World.Get<T>(id);

        protected static int Parties(string clan) => Get<Clan>(clan).WarPartyComponents.Count;

        /// <summary>
        /// Adds count bare parties, named after the clan with a number, to fill a clan toward its
        /// cap.
        /// </summary>
        protected static void AddParties(string clan, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Get<Clan>(clan).WarPartyComponents.Add(new WarPartyComponent(new MobileParty(clan + i)));
            }
        }
    }
}
