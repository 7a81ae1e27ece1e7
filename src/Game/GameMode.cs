/*
 * Holds the current game state, which the spawners read and the stage manager sets.
 */
using UnityEngine;

namespace Game
{
    public class GameMode : MonoBehaviour
    {
        public static GameMode Instance { get; private set; }

        public GameState GameState { get; set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
