using UnityEngine;

namespace Adman {
	/// <summary>
	/// Button textures of the ad player; blank named placeholders stand in for the SDK's art.
	/// </summary>
	public class PlayerControls {

		public Texture2D play = Blank("AdmanPlay");

		public Texture2D pause = Blank("AdmanPause");

		public Texture2D rewind = Blank("AdmanRewind");

		public Texture2D close = Blank("AdmanClose");

		private static Texture2D Blank(string name) {
			Texture2D texture = new Texture2D(64, 64);
			texture.name = name;
			return texture;
		}
	}
}
