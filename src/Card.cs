/*
 * A power-up card picks one of the six PowerUpType values at random when it starts, tints its
 * child sprite to match, and exposes that value for whoever collects it. On pickup, the coroutine
 * plays the card's sound, hides its sprite and collider, and destroys the object a second later so
 * the sound has time to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Arkanoid
{
    public class Card : MonoBehaviour
    {
        private PowerUpType type;
        public PowerUpType GetPowerUpType => type;

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so the cast below yields 0
        /// through 5, which are the six members of PowerUpType in declaration order.
        /// </summary>
        private void Start()
        {
            // Ramdom cosido, me da fastidio hacerlo de otra manera
            type = (PowerUpType)Random.Range(0, 6);
            ChangeColor(GetComponentInChildren<SpriteRenderer>());
        }

        public void ChangeColor(SpriteRenderer renderer)
        {
            // White stays as the color only if type matches none of the cases below.
            Color color = Color.white;
            switch (type)
            {
                case PowerUpType.SpeedUpBall:
                    color = Color.blue;
                    break;
                case PowerUpType.SpeedDownBall:
                    color = Color.red;
                    break;
                case PowerUpType.SpeedUpPlayer:
                    color = Color.green;
                    break;
                case PowerUpType.SpeedDownPlayer:
                    color = Color.yellow;
                    break;
                case PowerUpType.Crecer:
                    color = Color.cyan;
                    break;
                case PowerUpType.Encoger:
                    color = Color.magenta;
                    break;
            }
            renderer.color = color;
        }

        /// <summary>
        /// This is a coroutine, so it must run through StartCoroutine; Player does this when it
        /// touches the card.
        /// </summary>
        public IEnumerator PickUp()
        {
            GetComponent<AudioSource>().Play();
            gameObject.GetComponentInChildren<SpriteRenderer>().gameObject.SetActive(false);
            // With the collider off, neither the player nor the DieDetector can trigger on this
            // card again during the one-second wait.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
