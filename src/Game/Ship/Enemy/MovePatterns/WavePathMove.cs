/*
 * Moves a ship along a wave path from start to end and despawns it near the last point. SetPath
 * must be called first; it resets progress and turns movement on.
 */
using Game.Components;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy.MovePatterns
{
    public class WavePathMove: GameMonoBehavior
    {
        private Game.Level.WavePath _wavePath;
        private bool _movingActive;
        private float _currentPathPercent;
        private Vector3[] _pathPositions;
        private Vector3 _lastPoint;
        
        public void SetPath(Game.Level.WavePath wavePath, Vector3[] pathPoints)
        {
            _wavePath = wavePath;
            _pathPositions = pathPoints;
            _lastPoint = pathPoints[pathPoints.Length - 1];
            _movingActive = true;
            _currentPathPercent = 0f;
        }

        public override void CustomUpdate()
        {
            if (!_movingActive)
            {
                return;
            }
            
            // Progress grows by ShipSpeed / 100 per second, so a speed of 10 covers the path's 0
            // to 1 range in 10 seconds, while MoveTowards caps the actual step at ShipSpeed units
            // per second.
            _currentPathPercent += (_wavePath.ShipSpeed / 100f)*Time.deltaTime;
            Vector3 nextPosition = GetPositionByPath(_pathPositions, _currentPathPercent);
            
            transform.position = Vector3.MoveTowards(transform.position, nextPosition, Time.deltaTime*_wavePath.ShipSpeed);

            if (_wavePath.RotationByPath)
            {
                // Aims the right axis at a point just ahead on the path, then rotates -90 degrees
                // so the up axis faces the travel direction.
                transform.right = Game.Level.WavePath.Interpolate(Game.Level.WavePath.CreatePoints(_pathPositions), _currentPathPercent + 0.01f) - transform.position;
                transform.Rotate(Vector3.forward*-90f);
            }

            if (Vector3.Distance(transform.position, _lastPoint) < 1f)
            {
                PoolsManager.Despawn(gameObject);
            }
        }

        private Vector3 GetPositionByPath(Vector3[] pathPos, float percent)
        {
            return Game.Level.WavePath.Interpolate(Game.Level.WavePath.CreatePoints(pathPos), percent);
        }
    }
}
