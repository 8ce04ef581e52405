/// <summary>
/// The game-wide dispatcher; GData sends FATESAND_CHANGE on it.
/// </summary>
public class MsgCenter : MsgDispatcher
{
	public static readonly MsgCenter instance = new MsgCenter ();
}
