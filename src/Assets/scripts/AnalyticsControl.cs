/*
 * Sends custom progression events to Unity Analytics for this object. On Start, a coroutine waits
 * briefly and then reports the inspector-set funnel step. For the "Level" step, it first appends
 * the difficulty read from a sibling SimSaveLoad. OnGameOver and OnStartNewGame are public hooks
 * that report difficulty and games played; each sends nothing if SimSaveLoad is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class AnalyticsControl : MonoBehaviour {

	/// <summary>
	/// Funnel step name set in the inspector; it becomes the single parameter key of the
	/// progression event.
	/// </summary>
	public string funnelEventName = string.Empty;

	// Use this for initialization
	void Start () {
		StartCoroutine (StartFunnel ());
	}

	IEnumerator StartFunnel() {
		// Waiting 0.1 seconds means every other Start on this frame has already run before
		// SimSaveLoad is asked for the difficulty.
		yield return new WaitForSeconds (0.1f);
		if (funnelEventName == "Level") {
			int currentDifLevel = 0;
			SimSaveLoad saveLoad = GetComponent ("SimSaveLoad") as SimSaveLoad;
			if (saveLoad != null) {
				currentDifLevel = saveLoad.GetCurrentDifficultyLevel ();
			}
			// The field itself is changed, so with difficulty 3 the key sent becomes "Level 3"; if
			// saveLoad is missing, it becomes "Level 0".
			funnelEventName = funnelEventName + " " + currentDifLevel.ToString();
		}
		string eventName = "Bunker Punks Progression";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		// The value is always 1, so the event counts arrivals at this step and the step is
		// identified by the key.
		eventParameters.Add(funnelEventName, 1);
		UnityAnalytics.CustomEvent(eventName, eventParameters);
	}

	public void OnGameOver() {
		SimSaveLoad saveLoad = GetComponent ("SimSaveLoad") as SimSaveLoad;
		if (saveLoad != null) {
			int currentDifLevel = saveLoad.GetCurrentDifficultyLevel ();
			string eventName = "Game Over";
			Dictionary<string, object> eventParameters = new Dictionary<string, object> ();
			eventParameters.Add ("Difficulty Level", currentDifLevel);
			UnityAnalytics.CustomEvent (eventName, eventParameters);
		}
	}

	public void OnStartNewGame() {
		SimSaveLoad saveLoad = GetComponent ("SimSaveLoad") as SimSaveLoad;
		if (saveLoad != null) {
			int totalGamesPlayed = saveLoad.GetTotalGamesPlayed ();
			string eventName = "Start New Game";
			Dictionary<string, object> eventParameters = new Dictionary<string, object> ();
			eventParameters.Add ("TotalGamesPlayed", totalGamesPlayed);
			UnityAnalytics.CustomEvent (eventName, eventParameters);
		}
	}
}
