/*
 * Static helpers for orthographic camera bounds, weighted random selection and hex color
 * conversion.
 */
using UnityEngine;

public class Tools {
	public Tools ()
	{
	}

	public static Vector2 BoundsMin (Camera camera)
	{

		if (camera.orthographic) {
			// Half-height is orthographicSize and half-width is that times the aspect ratio. With
			// size 5, 1920×1080 and the camera at the origin, this gives about (-8.89, -5). A
			// perspective camera gets (0,0).
			return new Vector2 (camera.transform.position.x, camera.transform.position.y) - new Vector2 (camera.orthographicSize * Screen.width / Screen.height, camera.orthographicSize);
		} else {
			return new Vector2 ();
		}
	}


	public static Vector2 BoundsMax (Camera camera)
	{

		if (camera.orthographic) {
			return new Vector2 (camera.transform.position.x, camera.transform.position.y) + new Vector2 (camera.orthographicSize * Screen.width / Screen.height, camera.orthographicSize);
		} else {
			return new Vector2 ();
		}
	}

	/// <summary>
	/// elements are "id_weight" strings. The roll is 1..total, since the upper bound is exclusive.
	/// For ["3_1","7_3"], a roll of 1 picks 3 and rolls 2–4 pick 7. An empty array returns -1.
	/// </summary>
	public static int randomWeight (string[] elements)
	{
		int total = 0;
		int[] ids = new int[elements.Length];
		int[] weight = new int[elements.Length];
		for (int i = 0; i < elements.Length; i++) {
			string[] idWeight = elements [i].Split (new char[ 1 ]{ '_' });
			ids [i] = int.Parse (idWeight [0]);
			weight [i] = int.Parse (idWeight [1]);
			total += int.Parse (idWeight [1]);
		}

		int radomNum = Random.Range (1, total + 1);
		int curNum = 0;
		int result = -1;
		for (int i = 0; i < weight.Length; i++) {
			int be = curNum;
			curNum += weight [i];
			int ed = curNum;
			if (radomNum > be && radomNum <= ed) {
				result = ids [i];
				break;
			}
		}
		return result;
	}

	/*	 
			 *  将16进制颜色转换为Unity用的color
			 */
	public static Color hexToColor (uint hexColor)
	{
		// Expects 0xRRGGBB with alpha always 1. For example, 0xFF8000 gives (1, about 0.502, 0).
		float r = hexColor >> 16;
		float g = (hexColor >> 8) & 0xff;
		float b = hexColor & 0xff;
		return new Color (r / 255f, g / 255f, b / 255f, 1);
	}

}
