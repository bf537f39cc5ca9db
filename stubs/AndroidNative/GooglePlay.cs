// Stand-in for the Android native plug-in's Google Play games services: connection, leaderboards, achievements; logged, no server reached.
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : Singletone<GooglePlayConnection>
{
	GPConnectionState connection = GPConnectionState.STATE_UNCONFIGURED;

	public static GPConnectionState state { get { return _instance != null ? _instance.connection : GPConnectionState.STATE_UNCONFIGURED; } }

	// The device's Google Play services are too old to connect (a setting of the host).
	public static bool servicesOutdated;

	public static void CheckState() { }

	/// <summary>
	/// No server is reached: a frame later the state becomes connected, or a failure is dispatched
	/// when servicesOutdated is set.
	/// </summary>
	public void start(int clientsToUse)
	{
		Engine.Print("google play: connect");
		connection = GPConnectionState.STATE_CONNECTING;
		later(() => {
			if (servicesOutdated) {
				dispatch("google_play_services_connection_failed");
				return;
			}
			connection = GPConnectionState.STATE_CONNECTED;
			dispatch("player_connected");
		});
	}
}

public class GooglePlayManager : Singletone<GooglePlayManager>
{
	public void submitScore(string leaderboardId, int score)
	{
		Engine.Print("google play: submit score " + leaderboardId + " " + score);
		later(() => dispatch("score_submited"));
	}

	public void reportAchievement(string achievementId)
	{
		Engine.Print("google play: report achievement " + achievementId);
		later(() => dispatch("achievement_updated"));
	}

	public void incrementAchievement(string achievementId, int numsteps)
	{
		Engine.Print("google play: increment achievement " + achievementId + " by " + numsteps);
		later(() => dispatch("achievement_updated"));
	}

	/// <summary>
	/// Both only print here, where the plug-in opens the native screens.
	/// </summary>
	public void showLeaderBoardsUI() { Engine.Print("google play: show leaderboards"); }
	public void showAchivmentsUI() { Engine.Print("google play: show achievements"); }
}
