/*
 * Holds a banner's source string and its fixed width and height; the int ShowBanner and DrawBanner
 * overloads use that size for the drawn rectangle.
 */
namespace Adman {
	public class AdmanBannerData {

		public string src;
		
		public readonly int width;
		
		public readonly int height;

		public AdmanBannerData(string src, int width, int height) {
			this.src = src;
			this.width = width;
			this.height = height;
		}

		public override string ToString() {
			return string.Format("{0}, {1}x{2}", this.src, this.width, this.height);
		}
	}
}
