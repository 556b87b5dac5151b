using UnityEngine;

/// <summary>
/// Controller type.
/// </summary>
[System.Serializable]
public enum MacControllerType
{
	MCT_NONE,
	MCT_GENERIC,
	MCT_XBOX360,
	MCT_PS3,
    DTV
};

/// <summary>
/// Control type of the player.
/// </summary>
[System.Serializable]
public enum eControllsType
{
	CTRL_GYRO = 0,
	CTRL_TILT,
    CTRL_JOYPAD,
                /// <summary> Control input is directly mapped keyboard(WebPlayer) or joystick</summary>
    CTRL_KEYBOARD_OR_JOYSTICK,
    CTRL_MOUSE,	// Control input is directly mapped to Mouse
    CTRL_RELATIVE,
    CTRL_TOUCH,
};
