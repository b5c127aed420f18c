/*
 * Runs the base touch setup on Awake, then feeds it the touch count each frame.
 */
using UnityEngine;

namespace TouchControlsKit.Ugui
{
	public class TouchManagerUgui : TouchManagerBase
	{
		private void Awake()
		{
			TouchManagerSetup();
		}

		private void Update()
		{
			FinalUpdate(Input.touchCount);
		}
	}
}
