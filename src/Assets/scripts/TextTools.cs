/*
 * Returns the English ordinal suffix for an integer.
 */
using UnityEngine;

public class TextTools : MonoBehaviour 
{
	public string GetIntSuffix(int i)
	{
		// Teens take "th", so 112 gives "th" while 22 gives "nd".
		if (i % 100 >= 11 && i % 100 <= 13)
		{
			return "th";
		}

		i = i % 10;
		string suffix = string.Empty;

		switch (i)
		{
		case 1:
			suffix = "st";
			break;
		case 2:
			suffix = "nd";
			break;
		case 3:
			suffix = "rd";
			break;
		default:
			suffix = "th";
			break;
		}

		return suffix;
	}
}
