using I2.Loc;

public class CardData
{
	// isShort gives the card's name; else its name and, on a second line, its effect.
	public static string getInfo (int id, bool isShort)
	{
		string name = LocalizationManager.GetTermTranslation ("card" + id);
		if (isShort) {
			return name;
		}
		return name + "\n" + LocalizationManager.GetTermTranslation ("card" + id + "_des");
	}
}
