using UnityEngine;

namespace Game.Components
{
    /// <summary>
    /// Base for game behaviours: CustomUpdate runs once a frame while the behaviour is active.
    /// </summary>
    public abstract class GameMonoBehavior : MonoBehaviour
    {
        public abstract void CustomUpdate();

        private void Update()
        {
            CustomUpdate();
        }
    }
}
