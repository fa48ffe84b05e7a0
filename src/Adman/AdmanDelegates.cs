/*
 * Callback signatures: an error message, loaded AdmanData, a string value, a time and a length, no
 * arguments, or an AdmanState.
 */
namespace Adman {
	public delegate void OnErrorDelegate(string msg);

	public delegate void OnSuccessDelegate(AdmanData data);

	public delegate void BannerStringDelegate(string value);

	public delegate void ChangeProgressDelegate(float time, float length);

	public delegate void BannerEmptyDelegate();

	public delegate void StateChangedDelegate(AdmanState state);
}
