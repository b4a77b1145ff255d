// The example does the engine's part for the game's scripts: it builds the scenes as the scene files would,
// runs frames, turns typed commands into drags and button presses, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps references to the objects that Build makes so that Run and Screen can reach them:
/// readPrefsText is set only by the readprefs scene, and the other fields only by the game scene.
/// </summary>
public class Session
{
	/// <summary>
	/// Frames run after each command: enough for the tiles to arrive and a new one to come.
	/// </summary>
	public const int SettleFrames = 30;

	public GameController controller;
	public Game game;
	Text readPrefsText, scoreText, bestText, undoText;
	GameObject table44, tileHolder;
	/// <summary>
	/// Run presses the first entry whose command matches and whose object is active in the
	/// hierarchy. Names such as yes, no, share and rate appear on several panels, so the showing
	/// panel decides which action runs.
	/// </summary>
	readonly List<(string command, GameObject button, Action press)> buttons = new List<(string, GameObject, Action)>();
	/// <summary>
	/// Panels in creation order; Screen names the active ones in this order.
	/// </summary>
	readonly List<GameObject> panels = new List<GameObject>();

	/// <summary>
	/// Offsets of 300 screen units from the middle of the screen; Camera maps screen points to
	/// world points unchanged.
	/// </summary>
	static readonly Dictionary<string, Vector3> swipes = new Dictionary<string, Vector3>
	{
		{ "left", new Vector3(-300, 0) }, { "right", new Vector3(300, 0) }, { "up", new Vector3(0, 300) }, { "down", new Vector3(0, -300) },
	};

	public Session(string scene)
	{
		// Must be set before Start, because Start loads the scene at once and calls BuildScene.
		Engine.BuildScene = Build;
		Engine.Start(scene);
	}

	/// <summary>
	/// Carries out one typed command, runs frames until the board settles and returns the screen.
	/// </summary>
	public string Run(string line)
	{
		// Empty entries are dropped, so a blank line gives command "" and only runs the settle
		// frames.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var command = words.FirstOrDefault() ?? "";
		// When no showing button matches, the default tuple's press is null.
		var press = buttons.FirstOrDefault(b => b.command == command && b.button.activeInHierarchy).press;
		// Seconds become frames at 60 per second: "wait 4" gives 240 frames and "wait 0.5" gives
		// 30. The invariant culture keeps the decimal point the same on every machine.
		if (command == "wait") Frames((int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 60));
		else if (swipes.TryGetValue(command, out var drag)) Swipe(drag);
		else if (command == "pause") Engine.Send("OnApplicationPause", true);
		else if (command == "unfocus") Engine.Send("OnApplicationFocus", false);
		else if (command == "shot") ScreenShots.CaptureScreenShot();
		else if (press != null) press();
		else if (command != "") Console.WriteLine("(no " + command + " button shows)");
		// Runs after every command, including wait and unknown ones.
		Frames(SettleFrames);
		return Screen();
	}

	static void Frames(int count)
	{
		for (var i = 0; i < count; i++) Engine.Frame();
	}

	/// <summary>
	/// A drag on the board: press at the middle of the screen, move, release, a frame each.
	/// </summary>
	static void Swipe(Vector3 drag)
	{
		// The middle of the 1080x1920 screen. Engine.Frame clears buttonDown and buttonUp, so the
		// press and the release each last one frame, while buttonHeld stays set until it is
		// cleared here.
		Input.mousePosition = new Vector3(540, 960);
		Input.buttonDown = Input.buttonHeld = true;
		Engine.Frame();
		Input.mousePosition = new Vector3(540 + drag.x, 960 + drag.y);
		Engine.Frame();
		Input.buttonHeld = false;
		Input.buttonUp = true;
		Engine.Frame();
	}

	public string Screen()
	{
		// The readprefs scene shows only its text.
		if (readPrefsText != null) return readPrefsText.text + "\n";
		// The game scene is not built yet.
		if (controller == null) return "[splash]\n";
		var screen = new StringBuilder("[" + string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name)) + "]");
		// Each image sits on its own panel's object, so it shows only while that panel does. The
		// sprite name is the tile's value.
		foreach (var image in new[] { controller.BestTileGameWon, controller.BestTileGameOver })
			if (image.gameObject.activeSelf) screen.Append(" best tile " + image.sprite.name);
		// A hidden undo button still prints its text, followed by "(hidden)".
		screen.Append(" score " + scoreText.text + " best " + bestText.text + " " + undoText.text + (game.undoButton.activeInHierarchy ? "" : " (hidden)") + "\n");
		if (table44.activeInHierarchy)
		{
			// Cells are indexed [x, y] from rounded world positions. A tile at (2, 3) fills
			// cells[2, 3], which prints in the top row because y runs from 3 down to 0. Empty
			// cells print ".", and each cell is padded to 6 characters.
			var cells = new string[4, 4];
			for (var i = 0; i < tileHolder.transform.childCount; i++)
			{
				var tile = tileHolder.transform.GetChild(i).GetComponent<NumberTile>();
				// Tile id -2 is the block and prints "#".
				cells[(int)Math.Round(tile.transform.position.x), (int)Math.Round(tile.transform.position.y)] = tile.id == -2 ? "#" : tile.value.ToString();
			}
			for (var y = 3; y >= 0; y--)
				screen.Append(string.Concat(Enumerable.Range(0, 4).Select(x => (cells[x, y] ?? ".").PadLeft(6))) + "\n");
		}
		return screen.ToString();
	}

	void Build(string scene)
	{
		// Engine calls this after destroying the root objects that were not kept. An unknown scene
		// name builds nothing.
		if (scene == "splash")
		{
			new GameObject("Splash").AddComponent<LoadGameScene>();
			new GameObject("AdmobAds").AddComponent<AdmobAds>();
		}
		else if (scene == "readprefs")
		{
			var holder = new GameObject("ReadPrefs");
			readPrefsText = holder.AddComponent<Text>();
			holder.AddComponent<ReadPrefs>().text = readPrefsText;
		}
		else if (scene == "game") BuildGame();
	}

	void BuildGame()
	{
		var main = new GameObject("GameController");
		controller = main.AddComponent<GameController>();
		var storage = main.AddComponent<GameStorage>();
		main.AddComponent<GameInput>();
		var undo = main.AddComponent<UndoManager>();
		var ads = main.AddComponent<ChartboostAds>();
		var share = main.AddComponent<ShareScript>();
		new GameObject("Chartboost").AddComponent<Chartboost>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		ads.debugText = new GameObject("ChartboostDebug").AddComponent<Text>();

		game = new GameObject("Game").AddComponent<Game>();
		table44 = Child(game.gameObject, "table44");
		// The board starts hidden, and Screen prints the grid only once it is active.
		table44.SetActive(false);
		tileHolder = Child(game.gameObject, "tileHolder");
		var prefabs = new GameObject("Prefabs");
		// An inactive parent keeps the prefab tiles out of Start and Update. Copies made by
		// Instantiate have no parent, so they run.
		prefabs.SetActive(false);
		// Values double with each id: id 0 is 2, id 1 is 4 and id 15 is 65536.
		game.tiles = Enumerable.Range(0, 16).Select(id => Tile(prefabs, id, 2 << id)).ToArray();
		game.blockTile = Tile(prefabs, -2, 0);
		game.table44 = table44;
		game.tileHolder = tileHolder;
		game.storage = storage;
		game.controller = controller;

		controller.game = game;
		controller.storage = storage;
		controller.share = share;
		var canvas = new GameObject("Canvas");
		controller.mainMenuUI = Panel(canvas, "menu");
		controller.gameUI = Panel(canvas, "game");
		controller.gameOverUI = Panel(canvas, "game over");
		controller.wonUI = Panel(canvas, "won");
		controller.customUI = Panel(canvas, "settings");
		controller.resetConfirmUI = Panel(canvas, "reset confirmation");
		controller.rewardAdUI = Panel(canvas, "reward offer");
		// The images are added to the panels themselves, which Screen relies on.
		controller.BestTileGameOver = controller.gameOverUI.AddComponent<Image>();
		controller.BestTileGameWon = controller.wonUI.AddComponent<Image>();
		scoreText = game.scoreText = Child(controller.gameUI, "score").AddComponent<Text>();
		bestText = controller.bestScoreTxt = Child(controller.gameUI, "best").AddComponent<Text>();

		Button(controller.mainMenuUI, "classic", controller.StartGame);
		Button(controller.mainMenuUI, "custom", controller.StartGameCustom);
		controller.fibonacciButton = Button(controller.mainMenuUI, "fibonacci", share.OpenStoreFibonacci);
		Button(controller.customUI, "start", controller.StartGameCustomFromSettingsScreen);
		game.undoButton = Button(controller.gameUI, "undo", controller.UndoButton);
		undoText = undo.undoButtonText = game.undoButton.AddComponent<Text>();
		Button(controller.gameUI, "reset", controller.ResetButtonPressed);
		Button(controller.gameUI, "back", controller.BackButton);
		Button(controller.resetConfirmUI, "yes", controller.ResetButtonYes);
		Button(controller.resetConfirmUI, "no", controller.ResetButtonNo);
		Button(controller.rewardAdUI, "yes", controller.RewardVideoYesButton);
		Button(controller.rewardAdUI, "no", controller.RewardVideoNoButton);
		Button(controller.wonUI, "continue", controller.ContinueButton);
		Button(controller.gameOverUI, "tryagain", controller.TryAgainButton);
		// Both end panels get share and rate buttons under the same commands.
		foreach (var panel in new[] { controller.wonUI, controller.gameOverUI })
		{
			Button(panel, "share", controller.ShareButton);
			Button(panel, "rate", controller.RateButton);
		}
	}

	/// <summary>
	/// Parenting makes activeInHierarchy follow the parent. It also lets Engine's Destroy reach
	/// this object through its root.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	GameObject Panel(GameObject canvas, string name)
	{
		var panel = Child(canvas, name);
		panels.Add(panel);
		return panel;
	}

	/// <summary>
	/// The object's name is the command typed to press it.
	/// </summary>
	GameObject Button(GameObject panel, string command, Action press)
	{
		var button = Child(panel, command);
		buttons.Add((command, button, press));
		return button;
	}

	/// <summary>
	/// A tile prefab, with a blank placeholder sprite named by its value.
	/// </summary>
	static GameObject Tile(GameObject prefabs, int id, int value)
	{
		var tile = Child(prefabs, "tile " + id);
		var number = tile.AddComponent<NumberTile>();
		number.id = id;
		number.value = value;
		// The sprite is named by its value, or "block" for id -2; Screen prints this name as the
		// best tile.
		tile.AddComponent<SpriteRenderer>().sprite = new Sprite { name = id == -2 ? "block" : value.ToString() };
		return tile;
	}
}
