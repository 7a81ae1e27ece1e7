/*
 * Moves the object on a circle of radius distanceFromParent around its parent's origin in the
 * local XY plane, advancing currentAngle in radians by rotationSpeed per second.
 */
using Game.Components;
using UnityEngine;


namespace Game.Weapons.Drone
{
	public class DroneOrbit : GameMonoBehavior
	{
		public float currentAngle;
		public float distanceFromParent = 2;
		public float rotationSpeed = 0.2f;


		public override void CustomUpdate()
		{
			currentAngle += rotationSpeed * Time.deltaTime;

			// Angle 0 gives (2, 0, 0); with rotationSpeed 0.2, one full circle takes 2π/0.2 ≈ 31
			// seconds.
			transform.localPosition = new Vector3(Mathf.Cos(currentAngle) * distanceFromParent, Mathf.Sin(currentAngle) * distanceFromParent, 0);
		}
	}
}
