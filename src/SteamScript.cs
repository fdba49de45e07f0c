/*
 * When Steam has initialized, copies the player's persona name into the game controller and pauses
 * the game whenever the Steam overlay opens during play.
 */
using UnityEngine;

using Steamworks;

public class SteamScript : MonoBehaviour {

    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    void OnEnable () {
        if(SteamManager.Initialized){
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        }
    }

    void Start() {
        if(SteamManager.Initialized){
            string name = SteamFriends.GetPersonaName();
            if(name != null){
                GameController.instance.steamName = name;
            }
            
        }
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback) {
 		// A non-zero m_bActive means the overlay opened. Closing it does nothing here, and a game
 		// that is already paused is left alone.
 		if (pCallback.m_bActive != 0 && !GameController.instance.isGamePaused) {
            GameController.instance.PauseGame();
 		}
 	}
}
