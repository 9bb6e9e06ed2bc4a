// Stand-in for Unity's UI package (UnityEngine.UI): texts, images, buttons and canvases as state.
// A button's onClick runs its listeners when invoked, as a tap on it would.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;
	}

	public class Canvas : Behaviour { }

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action> ();
			public void AddListener (Action call) => listeners.Add (call);
			public void RemoveAllListeners () => listeners.Clear ();
			public void Invoke ()
			{
				foreach (Action call in listeners.ToArray ()) call ();
			}
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		internal override void Cloned () => onClick = new ButtonClickedEvent ();
	}
}
