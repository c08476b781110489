/*
 * Keeps the game manager object alive across scene loads.
 */
using UnityEngine;

namespace GameManager
{
    public class GameManagerController : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
