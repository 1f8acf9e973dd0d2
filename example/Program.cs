using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the scenes, runs the frames and passes on the player's actions, one a line
/// on standard input, then prints what the screen shows.
/// </summary>
public static class Program
{
	static Program()
	{
		Scenes.Register();
	}

	static void Main()
	{
		Application.LoadLevel("menu");
		Play();
		Show();
		for (string line; (line = System.Console.ReadLine()) != null; )
		{
			if (Do(line))
			{
				Play();
				Show();
			}
			else
			{
				System.Console.WriteLine("Can't use \"" + line + "\" now.");
			}
		}
	}

	/// <summary>
	/// One action of the player's: load NAME, click (the link button), pause, resume, or DX DY: on the
	/// player's turn, a drag of the aim control DX, DY pixels away from the unit.
	/// </summary>
	public static bool Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		OpenURL link = Object.FindObjectOfType<OpenURL>();
		float dx, dy;
		if (words.Length == 2 && words[0] == "load" && Engine.scenes.ContainsKey(words[1]))
		{
			Application.LoadLevel(words[1]);
		}
		else if (line == "click" && link)
		{
			link.OnClick();
		}
		else if (line == "pause" || line == "resume")
		{
			Engine.Broadcast("OnApplicationPause", line == "pause");
		}
		else if (words.Length == 2 && float.TryParse(words[0], out dx) && float.TryParse(words[1], out dy) && PlayersTurn())
		{
			// The finger goes down on the aim control, drags, and lifts.
			Input.mousePosition = AngryBatton.inst.transform.position + new Vector3(dx, dy, 0);
			AngryBatton.inst.OnBtnDown();
			Engine.Run(0.2f);
			AngryBatton.inst.OnBtnUp();
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs the game on to the player's next turn, the end of the battle, or a few seconds.
	/// </summary>
	public static void Play()
	{
		float limit = Object.FindObjectOfType<GAMELogic>() ? 30 : 3;
		for (float t = 0; t < limit; t += 0.1f)
		{
			Engine.Run(0.1f);
			if (PlayersTurn() || Time.timeScale == 0)
			{
				return;
			}
		}
	}

	static bool PlayersTurn()
	{
		return AngryBatton.inst && AngryBatton.inst.gameObject.activeSelf && Time.timeScale > 0;
	}

	// The units with their life bars (made in the same order), shells, the camera, and an end panel.
	static void Show()
	{
		TransControl[] units = Object.FindObjectsOfType<TransControl>();
		Image[] bars = Object.FindObjectsOfType<Image>();
		for (int i = 0; i < units.Length && i < bars.Length; i++)
		{
			bool turn = PlayersTurn() && units[i].GetComponent<PlayerControl>().isActive;
			System.Console.WriteLine(units[i].gameObject.name + " at " + units[i].transform.position + ", life bar "
				+ bars[i].rectTransform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture) + (turn ? ", your turn" : ""));
		}
		foreach (Snariad shell in Object.FindObjectsOfType<Snariad>())
		{
			System.Console.WriteLine("shell at " + shell.transform.position);
		}
		if (Camera.main)
		{
			System.Console.WriteLine("camera at " + Camera.main.transform.position);
		}
		if (GameMenu.Instance && GameMenu.Instance.winPanel.activeSelf)
		{
			System.Console.WriteLine("Battle won, score " + GameMenu.Instance.scoreText.text);
		}
		if (GameMenu.Instance && GameMenu.Instance.losePanel.activeSelf)
		{
			System.Console.WriteLine("Battle lost");
		}
	}
}
