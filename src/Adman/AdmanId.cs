namespace Adman {
	/// <summary>
	/// The site (app) and zone an ad is asked for; a null zone is left out of the request.
	/// </summary>
	public class AdmanId {

		public readonly string appId;

		public readonly string zoneId;

		public AdmanId(string appId, string zoneId) {
			this.appId = appId;
			this.zoneId = zoneId;
		}
	}
}
