/*
 * A singleton that tracks the score, lives and countdown time. Brick hits remove the brick and
 * sometimes spawn a card, and the game quits once the score reaches 25. Each death costs a life
 * and resets the ball, and the last life reloads the scene. Player starts the timer after
 * launching the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Arkanoid
{
    public class GameManager : MonoBehaviour
    {
        // Singleton
        public static GameManager instance;

        int score;

        // UI
        [SerializeField] int lives = 3;
        [SerializeField] float time = 60f;

        // Componentes
        [SerializeField] Ball ball;

        [SerializeField] Card cardPrefab;

        private void Awake()
        {
            // Only the first GameManager to wake becomes the instance; later ones leave it
            // unchanged.
            if (instance == null)
                instance = this;

            Cursor.lockState = CursorLockMode.Locked;
            MenuPauseState.Eneable = true;
        }

        void RemoveBrick(Brick brick) => Destroy(brick.transform.gameObject);

        /// <summary>
        /// This is a coroutine, so its caller must start it with StartCoroutine for the quit delay
        /// to run.
        /// </summary>
        public IEnumerator OnBrickCollided(Brick brick)
        {
            // Random.Range(0, 5) returns 0 to 4, so a card drops from about one brick in five.
            if (Random.Range(0, 5) == 1)
                Instantiate(cardPrefab, brick.transform.position, Quaternion.identity);

            RemoveBrick(brick);
            score++;
            // The quit happens only when the count equals exactly 25, after a two-second pause.
            if (score == 25)
            {
                yield return new WaitForSeconds(2f);
                Application.Quit();
            }
        }

        public void OnDie()
        {
            lives--;
            // For example, starting from 3 lives, the first two deaths reset the ball and the
            // third reloads the scene.
            if (lives > 0)
            {
                StartCoroutine(ball.ResetPosition());
                return;
            }
            if (lives == 0)
            {
                lives = 3;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        public IEnumerator Timer()
        {
            // The time drops by one each real second; for example, a time of 60 reloads the scene
            // about 61 seconds after the timer starts.
            while (time != 0)
            {
                yield return new WaitForSeconds(1f);
                time--;
            }
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
