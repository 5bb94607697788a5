/*
 * A paddle that moves by keyboard axis or by mouse drag. After a two-second delay, it frees its
 * joint, launches the ball and starts GameManager's timer. Touching a card starts the card's
 * pickup routine and applies its effect to the ball's speed, the paddle's speed or the paddle's
 * width. The width is written to the scale on every physics step, so width changes show up at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Arkanoid
{
    /// <summary>
    /// Card casts a random integer from 0 to 5 to this enum, so the order and count of members
    /// decide which effects can appear.
    /// </summary>
    public enum PowerUpType { SpeedUpBall, SpeedDownBall, SpeedUpPlayer, SpeedDownPlayer, Crecer, Encoger };

    public class Player : MonoBehaviour
    {
        Rigidbody2D rb;
        FixedJoint2D fj;

        // Movement
        [SerializeField] float speed = 10f;
        bool isDragging;

        // Componets
        [SerializeField] Ball ball;

        // Gimmick
        [SerializeField] float width = 1f;

        /// <summary>
        /// This is the horizontal offset between the point where the mouse grabbed the paddle and
        /// the paddle's centre, so dragging does not snap the centre to the cursor.
        /// </summary>
        Vector3 difPlayerMouse = Vector3.zero;

        private void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            fj = GetComponent<FixedJoint2D>();

            StartCoroutine(InitGame());
        }

        private void FixedUpdate()
        {
            transform.localScale = new Vector2(width, width);

            // Controls
            if (isDragging)
            {
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 target = new Vector3(mousePos.x, transform.position.y, transform.position.z);

                // Only x follows the mouse; y and z are taken from the paddle's current position.
                rb.MovePosition(target - difPlayerMouse);
            }
            else
                rb.velocity = transform.right * speed * Input.GetAxis("Horizontal");
        }

        // Mouses
        void OnMouseDown()
        {
            isDragging = true;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 target = new Vector3(mousePos.x, transform.position.y, transform.position.z);
            difPlayerMouse = target - transform.position;
        }
        void OnMouseUp() => isDragging = false;


        // Inicio 
        IEnumerator InitGame()
        {
            yield return new WaitForSeconds(2f);
            // The joint is disabled before the launch so the launch is not held back by the joint.
            fj.enabled = false;
            ball.Launch(new Vector2(0.1f, -1f));
            StartCoroutine(GameManager.instance.Timer());
        }


        // Eso de recojer las pastillitas
        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Card"))
            {
                Card power = other.gameObject.GetComponent<Card>();
                StartCoroutine(power.PickUp());
                switch (power.GetPowerUpType)
                {
                    case PowerUpType.SpeedUpBall:
                        // The speed grows only while it is at most 7; for example, 6 becomes 9,
                        // and further cards then do nothing.
                        if (ball.speed <= 7f)
                            ball.speed *= 1.5f;
                        break;
                    case PowerUpType.SpeedDownBall:
                        // The speed shrinks only while it is at least 7; for example, 9 becomes 6,
                        // and it then stays there.
                        if (ball.speed >= 7f)
                            ball.speed /= 1.5f;
                        break;
                    case PowerUpType.SpeedUpPlayer:
                        // Paddle speed doubles or halves with no bound in either direction.
                        speed *= 2;
                        break;
                    case PowerUpType.SpeedDownPlayer:
                        speed /= 2;
                        break;
                    case PowerUpType.Crecer:
                        width += 0.5f;
                        break;
                    case PowerUpType.Encoger:
                        // The guard keeps the width from going below 0.5; for example, 1 drops to
                        // 0.5, and further cards then do nothing.
                        if (width > 0.5f)
                            width -= 0.5f;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
