using UnityEngine;

namespace Utils
{
    // An effect the pool of the battle has handed out; it goes back when its time is up
    public class ObjectInPool : MonoBehaviour
    {
    }
}
