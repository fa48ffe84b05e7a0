using System;

namespace Adman {
	/// <summary>
	/// Where ads are asked: MailStatDomain is host:port (no scheme) of the ad server, read from the
	/// ADMAN_SERVER environment variable and by default the local stand-in (stubs/AdServer); the
	/// slots are the paths on it.
	/// </summary>
	public static class AdmanConst {

		public static readonly string MailStatDomain = Environment.GetEnvironmentVariable("ADMAN_SERVER") ?? "127.0.0.1:5080";

		public const string MailruMobileSlot = "/mobile";

		public const string MailruWebSlot = "/web";
	}
}
