using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks from other threads (ad and store SDKs) on the main thread, in the next Update.
/// </summary>
public class GameEngineMainThreadInvoke : GameEngineSingleton<GameEngineMainThreadInvoke>
{
	readonly Queue<Action> pendingActions = new Queue<Action>();

	public void InvokeOnMainThread(Action action)
	{
		if (action == null)
		{
			return;
		}
		lock (pendingActions)
		{
			pendingActions.Enqueue(action);
		}
	}

	void Update()
	{
		// Actions queued while these run wait for the next frame.
		List<Action> actions;
		lock (pendingActions)
		{
			if (pendingActions.Count == 0)
			{
				return;
			}
			actions = new List<Action>(pendingActions);
			pendingActions.Clear();
		}

		foreach (Action action in actions)
		{
			action();
		}
	}
}
