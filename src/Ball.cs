/*
 * Keeps the ball at a constant speed by rescaling its velocity to speed on every fixed step.
 * Launch stores the direction and starts the motion, and ResetPosition stops the ball, returns it
 * to where it was at Awake, waits 2 s and launches it again. A collision with a Brick starts
 * GameManager's brick coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Arkanoid
{
    public class Ball : MonoBehaviour
    {
        public float speed = 6f;

        Rigidbody2D rb;
        Vector3 startPosition;
        Vector2 direction;

        private void Awake()
        {
            rb = GetComponent<Rigidbody2D>();
            startPosition = transform.position;
        }

        private void FixedUpdate() => rb.velocity = rb.velocity.normalized * speed;

        public void Launch(Vector2 direction)
        {
            this.direction = direction;
            rb.velocity = direction.normalized * speed;
        }

        public IEnumerator ResetPosition()
        {
            rb.velocity = Vector3.zero;
            transform.position = startPosition;
            yield return new WaitForSeconds(2f);
            // The relaunch reuses the direction last given to Launch, not the velocity at reset;
            // if Launch was never called, that direction is zero and the ball stays still.
            Launch(direction);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Brick brick = collision.gameObject.GetComponent<Brick>();
            if (brick != null)
                StartCoroutine(GameManager.instance.OnBrickCollided(brick));
        }
    }
}
