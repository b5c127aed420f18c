namespace TouchControlsKit
{
	using UnityEngine;

	/// <summary>
	/// Holds the controls set in the scene, each a name on one of the 3 x 3 screen cells, and presses
	/// them from the touches.
	/// </summary>
	public abstract class TouchManagerBase : MonoBehaviour
	{
		public string[] controlNames = new string[ 0 ];
		public ControllerAnchor[] controlAnchors = new ControllerAnchor[ 0 ];

		/// <summary>
		/// Hands InputManager a ControllerData for each control.
		/// </summary>
		protected void TouchManagerSetup()
		{
			ControllerData[] controls = new ControllerData[ controlNames.Length ];
			for( int i = 0; i < controls.Length; i++ )
				controls[ i ].myName = controlNames[ i ];
			InputManager.Setup( controls );
		}

		/// <summary>
		/// Releases every control, then presses the one whose cell holds each touch, with the touch's
		/// offset from the cell's centre over half the cell as its axes (x right, y up).
		/// </summary>
		protected void FinalUpdate( int touchCount )
		{
			InputManager.ReleaseAll();
			float cellWidth = Screen.width / 3f;
			float cellHeight = Screen.height / 3f;
			for( int t = 0; t < touchCount; t++ )
			{
				Touch touch = Input.GetTouch( t );
				int column = Mathf.Clamp( ( int )( touch.position.x / cellWidth ), 0, 2 );
				int row = Mathf.Clamp( ( int )( ( Screen.height - touch.position.y ) / cellHeight ), 0, 2 );
				int index = System.Array.IndexOf( controlAnchors, ( ControllerAnchor )( row * 3 + column ) );
				if( index < 0 )
					continue;
				float axisX = ( touch.position.x - ( column + 0.5f ) * cellWidth ) / ( cellWidth / 2f );
				float axisY = ( touch.position.y - ( 2.5f - row ) * cellHeight ) / ( cellHeight / 2f );
				InputManager.Press( index, Mathf.Clamp( axisX, -1f, 1f ), Mathf.Clamp( axisY, -1f, 1f ), touch.phase == TouchPhase.Began );
			}
		}
	}
}
