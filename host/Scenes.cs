// SceneManager.LoadScene(name) lands here: the host builds the scene of that name, as Unity loads a scene file.
using System;

namespace Host
{
    public static class Scenes
    {
        /// <summary>The build settings' scene list: a scene's build index is its place here.</summary>
        public static readonly string[] BuildOrder = { "MainMenu", "Game", "PackingDesk", "Trouble", "Arcade", "PlanetMenu", "PlanetPause" };

        public static void Build(string name)
        {
            switch (name)
            {
                case "MainMenu": MainMenuScene.Build(); break;
                case "Game": GameScene.Build(); break;
                case "PackingDesk": PackingDeskScene.Build(); break;
                case "Trouble": TroubleScene.Build(); break;
                case "Arcade": ArcadeScene.Build(); break;
                case "PlanetMenu": PlanetMenuScene.Build(false); break;
                case "PlanetPause": PlanetMenuScene.Build(true); break;
                default: throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
        }
    }
}
