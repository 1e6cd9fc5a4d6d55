using System.Linq;
using CalradiaExpandedKingdoms.ChangeDialogOptionsPatch;
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace CalradiaExpandedKingdoms
{
    /// <summary>
    /// The module's start, named in SubModule.xml. It applies every Harmony patch of this assembly
    /// and, in a campaign, adds the dialogue behaviour.
    /// </summary>
    public class Main : MBSubModuleBase
    {
        /// <summary>
        /// True when the game has loaded the CustomSpawns module; bandit spawning is then left to it.
        /// </summary>
        public static bool CustomSpawns;

        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();
            new Harmony("CalradiaExpandedKingdoms").PatchAll();
            CustomSpawns = TaleWorlds.Engine.Utilities.GetModulesNames().Contains("CustomSpawns");
        }

        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);
            if (game.GameType is Campaign)
            {
                ((CampaignGameStarter)gameStarterObject).AddBehavior(new ChangeDialogOptions());
            }
        }
    }
}
