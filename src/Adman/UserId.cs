namespace Adman {
	/// <summary>
	/// Device ids sent with an ad request; null ids are left out (advertisingId is sent empty).
	/// </summary>
	public class UserId {

		public readonly string deviceId;

		public readonly string deviceOsId;

		public readonly string advertisingId;

		public UserId(string deviceId, string deviceOsId, string advertisingId) {
			this.deviceId = deviceId;
			this.deviceOsId = deviceOsId;
			this.advertisingId = advertisingId;
		}
	}
}
