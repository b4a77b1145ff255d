/*
 * Drives the screens and flow of the game: UI buttons call the public methods, which switch
 * between the menu, board, win, game-over, custom-settings, reset-confirm and rewarded-video
 * panels and start, continue, reset or store the Game. Update passes swipes to the board only
 * while the state is eRunning, after checking for a win or a loss. Best scores for the classic and
 * custom modes are kept as strings in PlayerPrefs under the mode name plus "BestScore".
 * GameStorage supplies saved boards, and running out of undos can lead to a rewarded video.
 */
using UnityEngine;
using Analytics = UnityEngine.Analytics;

public class GameController : MonoBehaviour {

    public Game game;
    public GameStorage storage;
    public ShareScript share;
    public GameObject mainMenuUI;
    public GameObject gameUI;
    public GameObject gameOverUI;
    public GameObject wonUI;
    public GameObject customUI;
    public GameObject resetConfirmUI;
    public GameObject rewardAdUI;
    public UnityEngine.UI.Image BestTileGameOver;
    public UnityEngine.UI.Image BestTileGameWon;
    public GameObject fibonacciButton;
    public UnityEngine.UI.Text bestScoreTxt;

    /// <summary>
    /// Only eRunning lets Update move tiles; eNotStarted also stops the focus and pause handlers
    /// from storing the game.
    /// </summary>
    private GameState gameState;
    /// <summary>
    /// Chooses which best score and PlayerPrefs key UpdateBestScore uses; the start methods set it.
    /// </summary>
    private string gameType;

    public static string ClassicGameType = "classic";
    public static string CustomGameType = "custom";

    // high scores
    static public long classicBest;
    /// <summary>
    /// classicBest above is static so GameStorage can raise it from the Android data; customBest is
    /// read again from PlayerPrefs when a custom game starts from settings.
    /// </summary>
    long customBest;

    // Use this for initialization
    void Start () {
        fibonacciButton.SetActive(true);
        // Scores are stored as strings and parsed as long, with "0" as the default for a missing
        // key; a stored value that is not a number makes long.Parse throw.
        classicBest = long.Parse(PlayerPrefs.GetString(ClassicGameType + "BestScore", "0"));
        customBest = long.Parse(PlayerPrefs.GetString(CustomGameType + "BestScore", "0"));

        mainMenuUI.SetActive(true);
        gameUI.SetActive(false);
        gameOverUI.SetActive(false);
        wonUI.SetActive(false);
        customUI.SetActive(false);
        resetConfirmUI.SetActive(false);
        rewardAdUI.SetActive(false);
        gameState = GameState.eNotStarted;
    }

    // Update is called once per frame
    void Update () {

        if (gameState == GameState.eRunning)
        {
            // A win is checked before a loss, so a board that is both won and over shows the win
            // panel. The state stays eRunning, so this check repeats every frame until a button
            // changes the state.
            if (game.GameWon())
            {
                gameUI.SetActive(false);
                wonUI.SetActive(true);
                BestTileGameWon.sprite = game.BestTileSprite;
            }
            else if (game.GameOver())
            {
                gameUI.SetActive(false);
                gameOverUI.SetActive(true);
                BestTileGameOver.sprite = game.BestTileSprite;
            }
            else
            {
                // Reading the swipe clears it, so it is read once a frame.
                var swipe = GameInput.swipeDirection;
                if (swipe == GameInput.SwipeDirection.eRight)
                {
                    game.SlideTable(SlidingDirection.eRight);
                }
                else if (swipe == GameInput.SwipeDirection.eLeft)
                {
                    game.SlideTable(SlidingDirection.eLeft);
                }
                else if (swipe == GameInput.SwipeDirection.eUp)
                {
                    game.SlideTable(SlidingDirection.eUp);
                }
                else if (swipe == GameInput.SwipeDirection.eDown)
                {
                    game.SlideTable(SlidingDirection.eDown);
                }
            }
        }
    }

    public void BackButton()
    {
        game.StoreGame();
        game.gameObject.SetActive(false);
        // The game is stored before the state becomes eNotStarted, because the focus and pause
        // handlers skip storing after that.
        gameState = GameState.eNotStarted;
        mainMenuUI.SetActive(true);
        gameUI.SetActive(false);
    }

    public void RateButton()
    {
        share.ShowRate();
        // Continued splits the game-over event into two names; the win and game-over checks are
        // independent.
        if (game.GameWon()) Analytics.Analytics.CustomEvent("RateWin");
        if (game.GameOver())
        {
            if (game.Continued()) Analytics.Analytics.CustomEvent("RateContinued");
            else Analytics.Analytics.CustomEvent("RateGameOver");
        }
    }

    public void ShareButton()
    {
        share.ShowShare("I scored " + game.GetScore() + " ");
        if (game.GameWon()) Analytics.Analytics.CustomEvent("SharedWin");
        if (game.GameOver())
        {
            if (game.Continued()) Analytics.Analytics.CustomEvent("SharedContinued");
            else Analytics.Analytics.CustomEvent("SharedGameOver");
        }
    }

    public void TryAgainButton()
    {
        game.gameObject.SetActive(true);
        gameState = GameState.eRunning;
        gameOverUI.SetActive(false);
        gameUI.SetActive(true);
        game.ResetGame();
    }

    public void UndoButton()
    {
        Analytics.Analytics.CustomEvent("Undo");
        // Fallback order: a stored undo is spent first. With none left and a video cached, the
        // video panel is offered and no undo happens now; the grant comes when the video
        // completes. With no video ready, the undo is done for free.
        if (UndoManager.UseUndo()) { 
            game.Undo();
        }
        else
        {
            if (ChartboostAds.IsVideoReady()) {
                Analytics.Analytics.CustomEvent("RewardedVideo-Ready");
                gameUI.SetActive(false);
                rewardAdUI.SetActive(true);
            }
            else
            {
                Analytics.Analytics.CustomEvent("RewardedVideo-NotAvailable");
                game.Undo();
            }
        }
    }

    public void RewardVideoYesButton()
    {
        gameUI.SetActive(true);
        rewardAdUI.SetActive(false);
        // The board panel is restored before the video starts; undos are added later by the
        // Chartboost completion handler, not here.
        ChartboostAds.ShowRewardedVideo();
        Analytics.Analytics.CustomEvent("RewardedVideo-Show");
    }

    public void RewardVideoNoButton()
    {
        gameUI.SetActive(true);
        rewardAdUI.SetActive(false);
        Analytics.Analytics.CustomEvent("RewardedVideo-NoView");
    }

    public void ContinueButton()
    {
        game.gameObject.SetActive(true);
        gameState = GameState.eRunning;
        wonUI.SetActive(false);
        gameUI.SetActive(true);
        // Setting eRunning again lets Update resume input after the win panel.
        game.ContinueGame();
    }

    //button
    public void StartGame()
    {
        mainMenuUI.SetActive(false);
        gameUI.SetActive(true);

        game.gameType = ClassicGameType;
        gameType = ClassicGameType;
        gameState = GameState.eRunning;
        game.gameObject.SetActive(true);

        long score;
        int customFlags; // not used
        int[,] table;
        // A saved classic board restores its table and score with flags forced to 0; with no save,
        // a fresh game starts with the arguments 4 and 0.
        if (storage.ReadGameData(out table, out score, out customFlags, ClassicGameType))
        {
            game.StartGame(table, score, 0);
            bestScoreTxt.text = classicBest.ToString();
        }
        else
        {
            game.StartGame(4, 0);
            bestScoreTxt.text = classicBest.ToString();
        }
    }

    public void StartGameCustomFromSettingsScreen()
    {
        customUI.SetActive(false);
        gameUI.SetActive(true);

        game.gameType = CustomGameType;
        gameType = CustomGameType;
        gameState = GameState.eRunning;
        game.gameObject.SetActive(true);

        //fibonacci
        int flags = (int)CustomGameFlags.eBlackTiles;

        // A start from the settings screen always begins a fresh board with only the eBlackTiles
        // flag, and customBest is read again from PlayerPrefs.
        game.StartGame(4, flags);
        customBest = long.Parse(PlayerPrefs.GetString(gameType + "BestScore", "0"));
        bestScoreTxt.text = customBest.ToString();
    }

    public void StartGameCustom()
    {
        mainMenuUI.SetActive(false);

        game.gameType = CustomGameType;
        gameType = CustomGameType;

        long score;
        int customFlags;
        int[,] table;
        // A saved custom game resumes with its stored flags. Without one, only the settings panel
        // is shown, and the board and the state are left as they were.
        if (storage.ReadGameData(out table, out score, out customFlags, CustomGameType))
        {
            gameState = GameState.eRunning;
            gameUI.SetActive(true);
            game.gameObject.SetActive(true);
            game.StartGame(table, score, customFlags);
            bestScoreTxt.text = customBest.ToString();
        }
        else
        {
            customUI.SetActive(true);
        }
    }

    public void UpdateBestScore(long score)
    {
        // Writes only on a strict improvement, so an equal score changes nothing. Example: a best
        // of 512 and a score of 600 update the label and save "600" under the current mode's key.
        if (gameType == ClassicGameType)
        {
            if (classicBest < score)
            {
                classicBest = score;
                bestScoreTxt.text = score.ToString();
                PlayerPrefs.SetString(gameType + "BestScore", score.ToString());
            }
        }
        else
        {
            if (customBest < score)
            {
                customBest = score;
                bestScoreTxt.text = score.ToString();
                PlayerPrefs.SetString(gameType + "BestScore", score.ToString());
            }
        }
    }

    public void ResetButtonPressed()
    {
        // The state is left as it was, so ResetButtonNo can show the board again and play goes on.
        gameUI.SetActive(false);
        game.gameObject.SetActive(false);
        resetConfirmUI.SetActive(true);
    }

    public void ResetButtonNo()
    {
        gameUI.SetActive(true);
        game.gameObject.SetActive(true);
        resetConfirmUI.SetActive(false);
    }

    public void ResetButtonYes()
    {
        // A custom reset returns to the settings screen so flags can be chosen again. The board
        // stays hidden, and is neither saved nor played, until a start method shows it.
        if (gameType == CustomGameType)
        {
            resetConfirmUI.SetActive(false);
            customUI.SetActive(true);
            gameState = GameState.eNotStarted;
        }
        else
        {
            // A classic reset restarts the board in place and keeps the running state.
            game.ResetGame();
            game.gameObject.SetActive(true);
            gameUI.SetActive(true);
            resetConfirmUI.SetActive(false);
        }
    }

    public void ResetCustomGame()
    {
        // Hides the board and game-over panels and returns to custom settings without storing the
        // game.
        gameUI.SetActive(false);
        gameOverUI.SetActive(false);
        customUI.SetActive(true);
        game.gameObject.SetActive(false);
        gameState = GameState.eNotStarted;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        Debug.Log("OnApplicationFocus " + hasFocus);
        // Focus loss and pause may both fire for one switch away from the app, and each handler
        // stores the game on its own.
        if (!hasFocus && gameState != GameState.eNotStarted)
        {
            game.StoreGame();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause " + pauseStatus);
        if (pauseStatus && gameState != GameState.eNotStarted)
        {
            game.StoreGame();
        }
    }
}
