///////////////////////////////////////////////Game Scene Enums/////////////////////////////
//Game State
public enum GameState
{
   /// <summary>
   /// None is 0, so a GameState field that is never assigned reads as None.
   /// </summary>
   None,              
   Prepare,           
   Idle,
   StartTouching,     //被触摸在射击区域 
   Touching,          //射击准备状态
   Flying,            //射击过程，箭被射出到靶心计分
   Dead,              //静止状态
   CameraMoveBack     //视角转向
}

//游戏模式
public enum GameMode
{
	/// <summary>
	/// Single is 0 and is therefore the default of an unassigned GameMode.
	/// </summary>
	Single,           
	Vs,
	Reward		
}

public enum Panels
{
	/// <summary>
	/// Values are set explicitly from 0 to 10, so casting an int in that range gives a named panel,
	/// and PANEL_NONE is the default.
	/// </summary>
	PANEL_NONE = 0,
    PANEL_GAME_BEGIN = 1,
    PANEL_GAME_OVER = 2,
    PANEL_GAME_PAUSED = 3,
	PANEL_BUY = 4,
	PANEL_VS = 5,
	PANEL_GAME_OVER_VS = 6,
	PANEL_PURCHASE = 7,
	PANEL_UNLOCK_VS = 8,
	PANEL_WARNING = 9,
	PANEL_RATE = 10
};

////////////////////////////////////////////////UV Attributes////////////////////////////////
//Button states
public enum ButtonState{
	Normal = 0,
	Disable = 1,
	Actived = 2
};

//Buttons
public enum ButtonActivedType{
	None = 0,
	ChangeScale = 1,
	ChangeColor = 2,
	ChangeTexture = 3,
	Animated = 4,
	Extend = 5	
};

public enum ButtonIds{
	/// <summary>
	/// Ids start at 1, so the default value 0 names no button.
	/// </summary>
	BUTTON_GAMESTART_OK = 1,
	BUTTON_BUYCOINS_OK = 2, 
	BUTTON_BUYCOINS_CANCEL = 3,
	BUTTON_GAMEOVER_MENU = 4,
	BUTTON_GAMEOVER_NEXT = 5,
	BUTTON_GAMEOVER_RETRY = 6,
	BUTTON_GAMEPAUSED_RESUME = 7,
	BUTTON_GAMEPAUSED_RETRY = 8,
	BUTTON_GAMEPAUSED_MENU = 9,
	BUTTON_GAMEOVERVS_MENU = 10,
	BUTTON_GAMEOVERVS_NEXT = 11,
	BUTTON_GAMEOVERVS_RETRY = 12,
	BUTTON_GAMEPAUSE = 13,
	BUTTON_NAVIGATOR = 14,
	BUTTON_STABILISER = 15,
	BUTTON_GAMEOVER_COIN = 16,
	BUTTON_GAMEOVER_SHOP = 17,
	BUTTON_DIALOG_VSUNLOCK_OK = 18,
	BUTTON_DIALOG_VSUNLOCK_CLOSE = 19,
	BUTTON_DIALOG_WANR_OK = 20,
	BUTTON_DIALOG_WARN_CANCEL = 21,
	BUTTON_DIALOG_RATE_OK = 22,
	BUTTON_DIALOG_RATE_LATER = 23,
	BUTTON_MUSIC = 24,
	BUTTON_SOUND = 25
};

//Touch Input Delegate Type
public enum InputDelegateType{
	/// <summary>
	/// UI is 0 here but 1 in TouchDelegateType, so converting one type to the other by number does
	/// not keep UI as UI.
	/// </summary>
	UI = 0,
	GAMESCENE = 1,
};

//Touch Delegate Type
public enum TouchDelegateType{
	NONE = 0,
	UI = 1,
};

//Sound IDs
public enum SoundIds
{
	/// <summary>
	/// Ids run without gaps from 0 to 12, thirteen sounds in all.
	/// </summary>
	SOUND_BUTTON = 0,
	SOUND_EQUIP = 1,
	SOUND_WIND = 2,
	SOUND_SHOOT = 3,
	SOUND_LAGONG = 4,
	SOUND_COINS = 5,
	SOUND_CHANGE = 6,
	SOUND_TARGET = 7,
	SOUND_WIN = 8,
	SOUND_LOSE = 9,
	SOUND_PREFECT = 10,
	SOUND_BALLOON  = 11,
	SOUND_SHOOT_LONG = 12
};
