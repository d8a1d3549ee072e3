/// <summary>
/// Design screen of the game: the boards and the map are laid out for a 640 pixel wide screen.
/// </summary>
public class CameraSetting {

	public static float targetWidth = 640;	//設計画面の幅(ピクセル)
}
