using UnityEngine;

namespace Host
{
	// The build settings: scene list and layer names.
	public static class Scenes
	{
		public static void Register()
		{
			EngineHost.DeclareLayer(8, "Ground");
			EngineHost.RegisterScene(0, "Menu", MenuScene.Build);
			EngineHost.RegisterScene(1, "Game", GameScene.Build);
			EngineHost.RegisterScene(2, "Demo", DemoScene.Build);
		}
	}
}
