// SceneManager.LoadScene(name) lands here: the host builds the scene of that name, as Unity loads a scene file.
using System;

namespace Host
{
    public static class Scenes
    {
        public static void Build(string name)
        {
            switch (name)
            {
                case "MainMenu": MainMenuScene.Build(); break;
                case "Game": GameScene.Build(); break;
                default: throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
        }
    }
}
