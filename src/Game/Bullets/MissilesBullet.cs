using UnityEngine;

namespace Game.Bullets
{
    /// <summary>
    /// Bullet that turns toward its target while the target is active; once the target is gone it
    /// flies straight on.
    /// </summary>
    public class MissilesBullet : Bullet
    {
        [SerializeField] private float _rotationSpeed = 300f;

        public Transform Target { get; set; }

        public override void CustomUpdate()
        {
            if (Target != null && !Target.gameObject.activeSelf)
            {
                Target = null;
            }

            if (Target != null)
            {
                Vector3 direction = Target.position - transform.position;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // Less 90 degrees, so the missile's up vector faces the target.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, 0f, angle - 90f),
                    _rotationSpeed * Time.deltaTime);
            }

            base.CustomUpdate();
        }
    }
}
