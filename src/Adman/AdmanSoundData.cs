/*
 * Holds an ad's audio source string, which stays writable, and a duration fixed at construction.
 */
namespace Adman {
	public class AdmanSoundData {

		public string src;
		
		public readonly float duration;

		public AdmanSoundData(string src, float duration) {
			this.src = src;
			this.duration = duration;
		}

		public override string ToString() {
			return string.Format("Link: {0}, Duration:  {1}", this.src, this.duration);
		}
	}
}
