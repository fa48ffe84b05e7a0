namespace Adman {
	/// <summary>
	/// Tracking event names: the "type" of a statistics entry, or the quartile its 25/50/75 value
	/// stands for. They are the keys of AdmanStatData.Events.
	/// </summary>
	public static class AdmanStat {

		public const string Impression = "impression";

		public const string FirstQuartile = "firstQuartile";

		public const string SecondQuartile = "secondQuartile";

		public const string Midpoint = "midpoint";

		public const string ThirdQuartile = "thirdQuartile";
	}
}
