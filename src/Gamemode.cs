// Timed game modes, numbered like GamemodeManager.ModeInfo: 1 original, 2 cockpit, 3 cockpit chaos.
public class Gamemode
{
	public enum _Modes { CLASSIC = 1, ADVENTURE = 2, MULTI = 3 }
}
