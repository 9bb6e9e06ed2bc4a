using UnityEngine;

namespace range_mode
{
	/// <summary>
	/// Manager of the range game scene. Set in Awake, so it is available to any Start in the scene.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public static GameManager instance;

		void Awake ()
		{
			instance = this;
		}

		/// <summary>
		/// Credits a completed rewarded video with the ads' reward quantity in coins.
		/// </summary>
		public void VideoCallBack ()
		{
			PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + JUnityAds.instance.rewardQty);
		}
	}
}
