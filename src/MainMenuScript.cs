/*
 * Keeps the menu's player count, points to win and game mode. Bound UI buttons change these values
 * with clamping or wraparound, and each value is shown in its own text field. MoveToGame passes
 * all three to GameController.BeginGame. The selected mode also sets the pitch of the shared music
 * source. The class also handles quitting, default button focus, the click sound and two external
 * links.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI playerCountText;
    [SerializeField]
    private int pointsToWin;
    [SerializeField]
    private TextMeshProUGUI pointsToWinText;
    [SerializeField]
    private int maxPointsToWin;
    [SerializeField]
    private AudioSource uiAudioClick;
    public string[] gameModes;
    public string[] gameModeDescriptors;
    [SerializeField]
    private TextMeshProUGUI gameModeText;
    [SerializeField]
    private TextMeshProUGUI gameModeDescriptionText;
    [SerializeField]
    private Button playButton;

    private int currentGameMode;
    private int playerCount = 1;
    /// <summary>
    /// This is raised to 4 on the first player-count change when
    /// GameController.instance.limitToTwoPlayer is false. It is never lowered again.
    /// </summary>
    private int maxPlayers = 2;

    public void QuitGame()
    {
        Application.Quit();
    }

    void Start()
    {
        playerCountText.text = playerCount.ToString();
        pointsToWinText.text = pointsToWin.ToString();
    }

    /// <summary>
    /// The count is clamped to 1..maxPlayers. For example, 2 with a maximum of 2, after an
    /// increase, becomes 3 and is then clamped back to 2.
    /// </summary>
    public void ChangeNumberOfPlayers(bool _increase)
    {
        if (!GameController.instance.limitToTwoPlayer)
        {
            maxPlayers = 4;
        }
        if (_increase)
        {
            playerCount++;
        }
        else
        {
            playerCount--;
        }

        if (playerCount > maxPlayers)
        {
            playerCount = maxPlayers;
        }
        if (playerCount < 1)
        {
            playerCount = 1;
        }
        playerCountText.text = playerCount.ToString();
    }

    /// <summary>
    /// The value is kept in 1..maxPointsToWin. The inspector start value is only clamped after the
    /// first change.
    /// </summary>
    public void ChangePointsToWin(bool _increase)
    {
        if (_increase)
        {
            pointsToWin++;
        }
        else
        {
            pointsToWin--;
        }

        if (pointsToWin > maxPointsToWin)
        {
            pointsToWin = maxPointsToWin;
        }
        if (pointsToWin < 1)
        {
            pointsToWin = 1;
        }
        pointsToWinText.text = pointsToWin.ToString();
    }

    /// <summary>
    /// The index wraps in both directions. With three modes, increasing from 2 gives 3, which
    /// becomes 0, and decreasing from 0 gives -1, which becomes 2. gameModeDescriptors needs at
    /// least as many entries as gameModes.
    /// </summary>
    public void ChangeGameMode(bool _increase)
    {
        if (_increase)
        {
            currentGameMode++;
        }
        else
        {
            currentGameMode--;
        }

        if (currentGameMode == gameModes.Length)
        {
            currentGameMode = 0;
        }
        if (currentGameMode < 0)
        {
            currentGameMode = gameModes.Length - 1;
        }

        if (currentGameMode == 1) //is speedy mode
        {
            GameController.instance.musicAudioSource.pitch = GameController.instance.speedyMusicPitch;
        }
        else
        {
            // Resetting to 1 restores normal music when the player leaves speedy mode.
            GameController.instance.musicAudioSource.pitch = 1.0f;
        }

        gameModeText.text = gameModes[currentGameMode];
        gameModeDescriptionText.text = gameModeDescriptors[currentGameMode];
    }

    public void DefaultSelectPlayButton()
    {
        playButton.Select();
    }

    public void MoveToGame()
    {
        // currentGameMode is an index into gameModes, starting at 0.
        GameController.instance.BeginGame(playerCount, pointsToWin, currentGameMode);
    }

    public void PlayClick()
    {
        uiAudioClick.Play();
    }

    public void OpenZENVETOWebsiteLink()
    {
        Application.OpenURL("http://gamestudio.example/");
    }

    public void OpenZENVETODiscordLink()
    {
        Application.OpenURL("https://discord.gg/INVITE_CODE");
    }
}
