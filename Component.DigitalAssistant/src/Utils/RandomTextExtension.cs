/*
 * Picks a random entry from a string list and returns an empty string for a null or empty list.
 */
using System;
using System.Collections.Generic;

namespace Component.DigitalAssistant.Utils
{
	public static class RandomTextExtension
	{
		private static readonly Random Random = new Random();

		public static string RandomOrDefault(this List<string> source)
		{
		    if (source == null || source.Count == 0)
		    {
		        return string.Empty;
            }

		    // Next(count) yields 0 to count minus 1, so the index is always valid.
		    var index = Random.Next(source.Count);
			return source[index];
		}
	}
}
