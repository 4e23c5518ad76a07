// Stand-in for the native side's UnitySendMessage: the plugin stand-ins' answers are delivered on the
// next frame, as answers from Java/native code are.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StandInMessenger : MonoBehaviour
{
	private static Queue<Action> _pending = new Queue<Action>();
	private static StandInMessenger _runner;

	public static void Post(Action answer)
	{
		if (_runner == null)
		{
			_pending.Clear();
			GameObject go = new GameObject("PluginMessenger");
			DontDestroyOnLoad(go);
			_runner = go.AddComponent<StandInMessenger>();
		}
		_pending.Enqueue(answer);
	}

	// Sends method(arg) to the GameObject named target on the next frame.
	public static void Send(string target, string method, string arg)
	{
		Post(() =>
		{
			GameObject go = GameObject.Find(target);
			if (go == null)
				Debug.Log("UnitySendMessage: no GameObject " + target + " for " + method);
			else
				go.SendMessage(method, arg);
		});
	}

	private void Update()
	{
		for (int n = _pending.Count; n > 0 && _pending.Count > 0; n--)
			_pending.Dequeue()();
	}
}
