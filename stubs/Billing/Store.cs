// Stand-in for the app-store billing service: it answers every purchase unpaid on a later frame.
// Only a test's own call to Store.AnswerPaid makes it answer paid.
using System;
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		static bool paid;

		/// <summary>Host side, for tests only: the answer to later purchases.</summary>
		public static void AnswerPaid (bool value) => paid = value;

		public static void Buy (string item, Action<bool> answer)
		{
			bool result = paid;
			Debug.Log ("Billing: buy " + item + (result ? " - paid" : " - not paid"));
			Host.Later (Host.FrameTime, () => answer (result));
		}
	}
}
