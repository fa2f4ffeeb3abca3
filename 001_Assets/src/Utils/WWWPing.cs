/*
 * A coroutine that times an HTTP request to ping.txt on the given host and stores the round trip
 * in milliseconds in Ping. On timeout or error Ping stays 9999, and IsDone becomes true when the
 * coroutine finishes either way.
 */
using UnityEngine;
using System.Collections;

namespace Utils
{
	public class WWWPing
	{
		public bool IsDone { get; set; }
		public int Ping { get; set; }
		public object UserData { get; set; }

		public IEnumerator StartPing(string adress, float maxTime = 2.0f)
		{
			IsDone = false;
			Ping = 9999;
			var startTime = Time.time;
			// The random query value gives each request a distinct URL.
			var www = new WWW("http://" + adress + "/ping.txt?" + UnityEngine.Random.Range(0, 1000000).ToString());
			while (!www.isDone)
			{
				yield return null;
				if (Time.time - startTime > maxTime) break;   
			}
			if (www.isDone && www.error == null)
			{
				// Measured with Time.time, so the result has frame resolution: 0.25 s gives 250.
				Ping = (int)((Time.time - startTime) * 1000.0f);
			}
			IsDone = true;
		}
	}
}
