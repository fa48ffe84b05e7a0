// Stand-in for the analytics service (Flurry wrapper): prints each event, as there is no service here.
using UnityEngine;

public class LANRIDORFlurry
{
	static LANRIDORFlurry instance;
	public static LANRIDORFlurry Instance
	{
		get
		{
			if (instance == null)
				instance = new LANRIDORFlurry();
			return instance;
		}
	}

	public void pSetEventStr(string name)
	{
		Debug.Log("Analytics: " + name);
	}

	public void pSetEventKeyVal(string key, string value)
	{
		Debug.Log("Analytics: " + key + " = " + value);
	}
}
