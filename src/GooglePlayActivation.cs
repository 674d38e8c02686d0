/*
 * Activates the Google Play Games platform on start. On request it reports the saved "Score"
 * preference to the SyriVio.Score.leaderboard_high_scores leaderboard and then opens that
 * leaderboard's UI, signing the local user in first when needed.
 */
using UnityEngine;
using System.Collections;

public class GooglePlayActivation : MonoBehaviour {

	int score;

void Start () {

	score = PlayerPrefs.GetInt("Score");
	GooglePlayGames.PlayGamesPlatform.Activate ();
	}

public void ShowLeaderboard()
{
	if (!Social.localUser.authenticated)
	{
			// The coroutine starts from the sign-in callback whatever its result, and reports only
			// after one frame has passed.
			Social.localUser.Authenticate((bool success) =>
			{
				StartCoroutine(startLB());
			});
	}
	else
	{
			Social.ReportScore (PlayerPrefs.GetInt("Score"), SyriVio.Score.leaderboard_high_scores, (bool success) =>
			{
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(SyriVio.Score.leaderboard_high_scores);
			});
	}
}
	IEnumerator startLB()
	{
			yield return new WaitForEndOfFrame();

			Social.ReportScore (PlayerPrefs.GetInt("Score"), SyriVio.Score.leaderboard_high_scores, (bool success) =>
			{
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(SyriVio.Score.leaderboard_high_scores);
			});
	}
}
