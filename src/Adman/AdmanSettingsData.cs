namespace Adman {
	/// <summary>
	/// Skip settings of an ad; skipTime is kept as given (-1 when the reply has none).
	/// </summary>
	public class AdmanSettingsData {

		public readonly bool allowSkip;

		public readonly double? skipTime;

		public AdmanSettingsData(bool allowSkip, double skipTime) {
			this.allowSkip = allowSkip;
			this.skipTime = skipTime;
		}
	}
}
