/*
 * Moves the player ship toward the first touch each frame and, after GoAway, flies it off the top
 * of the screen and reports completion once. Touch steering runs only while AvailableControll is
 * true, and SetMaxYPosition changes its top height.
 */
using System;
using Game.Components;
using UnityEngine;

namespace Game.Ship.Player
{
    public class SpaceshipController : GameMonoBehavior {
        public float Speed = 10f;
        public float AwaySpeed = 8f;
        public bool AvailableControll = true;
        
        private const float ShipOffsetY = 1f;

        private float _maxYPosition = MaxYPosition;

        private const float MaxYPosition = 3f; 
        
        private Action _onComplete;
        private bool _goAway;
        
        private RaycastHit _hit;
        private Ray _ray;

        public override void CustomUpdate()
        {
            if (_goAway)
            {
                transform.position += transform.up * AwaySpeed * Time.deltaTime;
                // The exit height is 1.5 times the camera's half-height, so the ship is off screen
                // before the callback runs and go-away mode is cleared.
                if (transform.position.y > Camera.main.orthographicSize * 1.5f)
                {
                    _goAway = false;
                    _onComplete?.Invoke();
                }
            }

            if (!AvailableControll)
            {
                return;
            }
            
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                {
                    // Touches starting or moving in the top tenth of the screen are ignored: on a
                    // 1920-pixel screen, that is y of 1728 or more.
                    if (touch.position.y >= Screen.height - (Screen.height * 0.1f))
                    {
                        return;
                    }
                }
                
                if (touch.phase != TouchPhase.Ended)
                {
                    Vector3 newPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    newPosition.z = 0;
                    // The ship sits 1 unit above the finger and never goes past the current top
                    // limit, which is 3 by default.
                    newPosition.y = Mathf.Clamp(newPosition.y + ShipOffsetY, -10f, _maxYPosition);
                    transform.position = Vector3.Lerp(transform.position, newPosition, Speed*Time.deltaTime);                    
                }
            }
        }

        public void GoAway(Action onComplete)
        {
            _goAway = true;
            _onComplete = onComplete;
        }

        public void SetMaxYPosition(float value)
        {
            _maxYPosition = value;
        }
    }
}
