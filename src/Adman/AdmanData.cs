/*
 * Bundles one ad's id, click URL, text, optional sound and banner, tracking data and settings. A
 * null banner marks an audio-only ad, which AdmanBanner draws as a zero-size layout when the sound
 * source is set.
 */
using System.Linq;

namespace Adman {
	public class AdmanData {

		public readonly string bannerId;

		public readonly string urlToNavigateOnClick;

		public readonly string adText;

		/// <summary>
		/// Unlike the other fields, this one is not readonly, so the sound can be replaced after
		/// construction.
		/// </summary>
		public AdmanSoundData sound;

		public readonly AdmanBannerData banner;

		public readonly AdmanStatData stat;

		public readonly AdmanSettingsData settings;

		public AdmanData(string bannerId, string urlToNavigateOnClick, string adText, AdmanSoundData sound, AdmanBannerData banner, AdmanStatData stat, AdmanSettingsData settings) {
			this.bannerId = bannerId;
			this.urlToNavigateOnClick = urlToNavigateOnClick;
			this.adText = adText;
			this.sound = sound;
			this.banner = banner;
			this.stat = stat;
			this.settings = settings;
		}

		/// <summary>
		/// Describes the banner in preference to the sound; with neither, it gives just "url:
		/// text".
		/// </summary>
		public override string ToString() {
			string str = string.Concat(this.urlToNavigateOnClick, ": ", this.adText);
			if (this.banner == null) {
				if (this.sound == null) {
					return str;
				}
				return string.Format("{0}, [{1}]", str, this.sound.ToString());
			}
			return string.Format("{0}, [{1}]", str, this.banner.ToString());
		}
	}
}
