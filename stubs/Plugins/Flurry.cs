// Stand-in for the Flurry analytics plugin (Analytics.Flurry): each event is a line on the console.
using System;

namespace Analytics
{
	public class Flurry
	{
		public static Flurry Instance { get; } = new Flurry();

		public void LogEvent(string eventName)
		{
			Console.WriteLine("Analytics event: " + eventName);
		}

		/// <summary>
		/// No start time is kept here, though Flurry times an event from begin to end.
		/// </summary>
		public void BeginLogEvent(string eventName)
		{
			Console.WriteLine("Analytics event begins: " + eventName);
		}

		public void EndLogEvent(string eventName)
		{
			Console.WriteLine("Analytics event ends: " + eventName);
		}
	}
}
