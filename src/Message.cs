/// <summary>
/// A named notification with its sender and an optional payload; the two-argument constructor
/// leaves data null.
/// </summary>
public class Message
{
	public object sender;
	public object data;
	public string name;

	public Message (string msgName, object sender, object data)
	{
		this.data = data;
		this.name = msgName;
		this.sender = sender;
	}

	public Message (string msgName, object sender)
	{
		this.name = msgName;
		this.sender = sender;
	}
}
