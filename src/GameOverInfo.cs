/*
 * Shows the result panel for a given GameManager.GameOverType. Every variant is hidden first, so
 * only the matching one is visible, and then the panel slides to the origin over half a second.
 */
using UnityEngine;

public class GameOverInfo:MonoBehaviour {
    public GameObject gameover;
    public GameObject adventurecomplete;
    public GameObject adventurefailure;
    public GameObject youwin;
    public GameObject youlost;

    public void ShowGameOver(GameManager.GameOverType type) {

        ResetAll();

        switch (type) {
            case GameManager.GameOverType.GameOver:
            gameover.SetActive(true);
            break;
            case GameManager.GameOverType.AdventrueComplete:
            adventurecomplete.SetActive(true);
            break;
            case GameManager.GameOverType.AdventureFailure:
            adventurefailure.SetActive(true);
            break;
            case GameManager.GameOverType.YouWin:
            youwin.SetActive(true);
            break;
            case GameManager.GameOverType.YouLost:
            youlost.SetActive(true);
            break;
        }
        
        // Ignores time scale because GameManager sets timeScale to 0 right after calling this; a
        // scaled tween would stall.
        TweenPosition.Begin(gameObject,.5f,Vector3.zero).ignoreTimeScale = true;
    }

    void ResetAll() {
        gameover.SetActive(false);
        adventurecomplete.SetActive(false);
        adventurefailure.SetActive(false);
        youwin.SetActive(false);
        youlost.SetActive(false);
    }
}
