/*
 * A trigger zone that destroys cards falling into it and reports anything else that enters as a
 * lost life to GameManager.
 */
using UnityEngine;

namespace Arkanoid
{
    public class DieDetector : MonoBehaviour
    {
        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Card"))
            {
                Destroy(other.gameObject.GetComponent<Card>().transform.gameObject);
                return;
            }
            GameManager.instance.OnDie();

        }
    }
}
