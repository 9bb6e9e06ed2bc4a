/*
 * Shows countdowns to times saved as strings in PlayerPrefs and refreshes them on an unscaled-time
 * interval. Awake registers a formatter, under the key dicKeyType, that reads the time stored at
 * prefString. Update calls UpdateLabel every updateDelay seconds. UpdateLabel runs the formatter
 * for each matching entry in keys and writes string.Format(text, results) to every assigned text
 * target. When the countdown reaches zero, the formatter sends GainSomethingByTime to this object
 * and, if shouldContinuToNextTime is set, saves a new due time hoursToGo:minuteToGo:secondsToGo
 * ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class SubTimer : MonoBehaviour{
	
	public TextMesh[] timeText;

	public Text timeTextUI;

	public GUIText timeTextGui;
	
	public string prefString;
	
	public string dicKeyType;
		
	private bool initialized = false;
	
	public float updateDelay = 0.0f;
	public bool isbyValue = false;

	public string emptyText = string.Empty;

	public string text;

	public string[] keys;

	public bool isDone = true;

	private float lastTime;

	public Dictionary<string, lootWord> lootWords = new Dictionary<string, lootWord>();

	public delegate string lootWord();

	public bool shouldContinuToNextTime;

	public int minuteToGo = 30;
	public int secondsToGo;
	public int hoursToGo;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void Awake()
	{
		if (!initialized)
		{
			Initialize();
		}
	}
	
	private void Initialize()
	{
		lootWords.Add(dicKeyType, () =>
		{
			
			// Convert.ToDateTime throws if the pref is missing or is not a date string.
			var diff = Convert.ToDateTime(PlayerPrefs.GetString(prefString)) - DateTime.Now;
			if (diff.TotalSeconds <= 0)
			{
				//when timer completes, and it is set to give more loots, only then do this
				if(shouldContinuToNextTime)
				{
					Debug.Log("Sala yah ku update hora");

					TimeSpan timeadd = new TimeSpan( hoursToGo, minuteToGo, secondsToGo);
					DateTime newtime = DateTime.Now + timeadd;
					
					PlayerPrefs.SetString(prefString, newtime.ToString());

					UpdateStuff();
				}
				else
				{
					// Without the repeat flag, the message is sent again on every refresh while
					// the saved time stays in the past.
					UpdateStuff();
				}


				return emptyText;
			}
			
			// More than a day shows whole days only, so 1 day 3 hours gives "1 Days". Under a day
			// shows HH:MM:SS, and under an hour shows MM:SS.
			if(diff.Days > 0)
			{
				return (diff.Days) + " Days";
			}
			
			if(diff.Hours > 0)
			{
				return string.Format("{0:00}:{1:00}:{2:00}", diff.Hours, diff.Minutes, diff.Seconds);
			}
			
			return string.Format("{0:00}:{1:00}", diff.Minutes, diff.Seconds);
		});
		initialized = true;
	}
	
	private void StartNextTime()
	{
		TimeSpan timeadd = new TimeSpan( hoursToGo, minuteToGo, secondsToGo);
		DateTime newtime = DateTime.Now + timeadd;
		
		PlayerPrefs.SetString(prefString, newtime.ToString());
	}
	
	private void UpdateLabel()
	{
		
		var param = new object[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			if (lootWords.ContainsKey(keys[i]))
			{
				param[i] = lootWords[keys[i]]();
			}
			else
			{
				param[i] = emptyText;
			}
		}
		
		if (timeText.Length > 0)
		{
			for(int i = 0; i < timeText.Length; i++)
			{
				timeText[i].text = string.Format(text, param);
			}

		}

		if(timeTextGui)
		{
			timeTextGui.text = string.Format(text, param);
		}

		if(timeTextUI)
		{
			timeTextUI.text = string.Format(text, param);
		}
	}	
	
	// Update is called once per frame
	void Update () 
	{
		// An updateDelay of zero or less turns off refreshing altogether.
		if (updateDelay <= 0)
		{
			return;
		}
		if (lastTime + updateDelay > Time.unscaledTime)
		{
			return;
		}
		lastTime = Time.unscaledTime;
		UpdateLabel();
	}

	private void UpdateStuff()
	{
		SendMessage("GainSomethingByTime", SendMessageOptions.DontRequireReceiver);
	}
}
