/*
 * Marker component; Ball reacts only to colliders whose object carries one.
 */
using UnityEngine;

namespace Arkanoid
{
    public class Brick : MonoBehaviour
    {
    }
}
