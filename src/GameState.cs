public class GameState {

	/// <summary>
	/// Not set here; callers keep it alongside state.
	/// </summary>
	public static GameState.State preState;
	/// <summary>
	/// Null is the initial phase before the game sets any other state.
	/// </summary>
	public static State state = State.Null;

	public enum State{
		/// <summary>
		/// 初始化阶段.
		/// </summary>
		Null,
		/// <summary>
		/// 准备阶段.
		/// </summary>
		Prepare,
		/// <summary>
		/// 游戏中.
		/// </summary>
		Play,
		/// <summary>
		/// 崩溃中.
		/// </summary>
		Crash,
		/// <summary>
		/// 已恢复状态.
		/// </summary>
		Recover,
		/// <summary>
		/// 游戏结束阶段
		/// </summary>
		Over,
		/// <summary>
		/// 暂停状态.
		/// </summary>
		Pause,
		/// <summary>
		/// UI
		/// </summary>
		UI,
		/// <summary>
		/// Save me.
		/// </summary>
		SaveMe,
		Tutorial,
	}
}
