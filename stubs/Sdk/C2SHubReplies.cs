// Stand-in part of the hub SDK (RenvoDex): the native plugin's answers, queued on the GameObject that asked and sent to it by name on its next Update, through GameObject.SendMessage.
using System.Collections.Generic;
using UnityEngine;

namespace RenvoDex
{
	public class C2SHubReplies : MonoBehaviour
	{
		readonly List<KeyValuePair<string, string>> queue = new List<KeyValuePair<string, string>>();

		internal void Enqueue(string callback, string json)
		{
			queue.Add(new KeyValuePair<string, string>(callback, json));
		}

		void Update()
		{
			// Answers queued while these are handled wait for the next frame.
			List<KeyValuePair<string, string>> due = new List<KeyValuePair<string, string>>(queue);
			queue.Clear();
			foreach (KeyValuePair<string, string> answer in due)
			{
				gameObject.SendMessage(answer.Key, answer.Value);
			}
		}
	}
}
