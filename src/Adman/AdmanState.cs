namespace Adman {
	/// <summary>
	/// Player states a banner reports: its action (play/pause) and rewind buttons, and pause.
	/// </summary>
	public enum AdmanState {
		PlaybackAction,
		Paused,
		Rewind
	}
}
