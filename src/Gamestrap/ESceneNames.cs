/*
 * Names three scenes as numbered values: MainMenu, Levels and Gameplay.
 */
namespace Gamestrap {
	public enum ESceneNames {
		MainMenu = 0,
		Levels = 1,
		Gameplay = 2
	}
}
