/*
 * Keeps the player and enemy scores as static counters and writes them to the scene's score text
 * after each scoring defeat.
 */
using UnityEngine;

public static class ScoreManager {
    public static int playerScore = 0;
    public static int enemyScore = 0;

    /// <summary>
    /// Losing a human scores for the enemy, and losing an active computer scores for the player; an
    /// idle computer returns before the redraw.
    /// </summary>
    public static void GotRekt(CharacterContainer.CharacterType characterType) {
        if (characterType == CharacterContainer.CharacterType.ComputerIdle) {
            return;
        } else if (characterType == CharacterContainer.CharacterType.Human) {
            enemyScore++;
        } else if (characterType == CharacterContainer.CharacterType.ComputerActive) {
            playerScore++;
        }

        Redraw();
    }

    public static void Redraw() {
        GameObject.Find("SCORE").GetComponent<TextMesh>().text = playerScore + " - " + enemyScore;
    }
}
