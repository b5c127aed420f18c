namespace TouchControlsKit
{
	/// <summary>
	/// Reads the touch controls by name, as the touch manager set them this frame.
	/// </summary>
	public static class InputManager
	{
		static ControllerData[] controllers = new ControllerData[ 0 ];
		static bool[] pressed = new bool[ 0 ];
		static bool[] pressedDown = new bool[ 0 ];

		internal static void Setup( ControllerData[] controls )
		{
			controllers = controls;
			pressed = new bool[ controls.Length ];
			pressedDown = new bool[ controls.Length ];
		}

		internal static void ReleaseAll()
		{
			for( int i = 0; i < controllers.Length; i++ )
			{
				controllers[ i ].axisX = controllers[ i ].axisY = 0f;
				pressed[ i ] = pressedDown[ i ] = false;
			}
		}

		internal static void Press( int index, float axisX, float axisY, bool down )
		{
			controllers[ index ].axisX = axisX;
			controllers[ index ].axisY = axisY;
			pressed[ index ] = true;
			pressedDown[ index ] |= down;
		}

		/// <summary>
		/// The control's X axis for "Horizontal", its Y axis for "Vertical".
		/// </summary>
		public static float GetAxis( string controllerName, string axisName )
		{
			int index = Find( controllerName );
			if( index < 0 )
				return 0f;
			if( axisName == "Horizontal" )
				return controllers[ index ].axisX;
			return axisName == "Vertical" ? controllers[ index ].axisY : 0f;
		}

		public static bool GetButton( string buttonName )
		{
			int index = Find( buttonName );
			return index >= 0 && pressed[ index ];
		}

		/// <summary>
		/// True on the frame the control is first touched.
		/// </summary>
		public static bool GetButtonDown( string buttonName )
		{
			int index = Find( buttonName );
			return index >= 0 && pressedDown[ index ];
		}

		static int Find( string name )
		{
			return System.Array.FindIndex( controllers, c => c.myName == name );
		}
	}
}
