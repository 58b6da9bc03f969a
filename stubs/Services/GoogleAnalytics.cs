// Stand-in for the Google Analytics plugin's GoogleAnalytics: keeps what it is given, sends nothing.
using System.Collections.Generic;

public class GoogleAnalytics
{
	public static GoogleAnalytics Instance = new GoogleAnalytics();

	// "category|action|label|value", "name" and "description|fatal", in call order.
	public List<string> Events = new List<string>();
	public List<string> Screens = new List<string>();
	public List<string> Errors = new List<string>();

	public void LogEvent(string category, string action, string label, long value)
	{
		Events.Add(category + "|" + action + "|" + label + "|" + value);
	}

	public void LogScreen(string name)
	{
		Screens.Add(name);
	}

	public void LogError(string description, bool fatal)
	{
		Errors.Add(description + "|" + fatal);
	}
}
