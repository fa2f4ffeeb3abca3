/*
 * Holds one public Transform reference, which stays null until a caller assigns it.
 */
using UnityEngine;


namespace Core
{

    public class ItemUserData
    {
        public Transform m_unityObject = null;
    }
}
