/*
 * Lets the player spin this object around the world Y axis by dragging on it with a touch or a
 * held Fire1 button, timing on the real-time delta so it keeps working while the game is paused. A
 * drag counts only when it begins over this object's collider. Drag speed feeds an angular
 * velocity that decays over time and, near zero yaw, snaps the object back to rest. StopRotate and
 * SetAvailable let callers reset the pose or turn interaction off.
 */
using UnityEngine;
using Obravel.Logger;

public class HeroRotate : IgnoreTimeScale
{
	#region public variables

    public Camera rotationCam;
	
	#endregion
	
	#region local variables

    private float _maxSpeed = 480f; //per second
    private float _speedRatio = 0.5f; //ratio for movement speed equals speed/time_per_frame
    private float _speed;

    /// <summary>
    /// Fraction of speed kept after one second of decay in Update.
    /// </summary>
    private float _accelRatio = 0.125f; //ratio for movement deacceleration
    private bool _canRotate;
    private bool _touchWasBegin;
    private bool _buttonDown;

	#endregion
	
	#region public properties

    public bool CanRotate
    {
        get { return _canRotate; }
        private set { _canRotate = value; }
    }
    #endregion

	#region public methods

    public void StopRotate(float angle = 0)
    {
        _speed = 0;
        _buttonDown = false;
        transform.localRotation = Quaternion.Euler(0, angle, 0);
    }

    public void SetAvailable(bool isAvailable)
    {
        transform.GetChild(0).gameObject.SetActive(isAvailable);
        // Without the collider VerifyTouch cannot hit this object, so no drag can start.
        transform.GetComponent<CapsuleCollider>().enabled = isAvailable;
    }
	#endregion
	
	#region private implements

	void Update ()
	{
		#region input control
        UpdateRealTimeDelta();
        Vector3 tPosition = Vector3.zero;
        Vector3 tDelta = Vector3.zero;
        bool useTouch = false;

        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];
            tPosition = touch.position;
            tDelta = touch.deltaPosition;
            useTouch = true;
        }
        else
        {
            if (Input.GetButtonDown("Fire1"))
            {
                _buttonDown = true;
            }

            if (Input.GetButtonUp("Fire1"))
            {
                _buttonDown = false;
            }

            if (_buttonDown)
            {
                tPosition = Input.mousePosition;
                // Mouse axis values are multiplied by 10 and used as the drag delta.
                tDelta = new Vector3(Input.GetAxis("Mouse X"), 0f, Input.GetAxis("Mouse Y")) * 10f;
                useTouch = true;
            }
        }


        if (useTouch)
        {
            // On the first frame of contact only the raycast runs, so that frame's delta is never
            // applied; later frames rotate only if that first check hit this object.
            if (!_touchWasBegin)
            {
                if (VerifyTouch(tPosition))
                {
                    CanRotate = true;
                }
            }
            else if(CanRotate)
            {				
                RotateObject(tDelta);
            }           
       	    _touchWasBegin = true;
        }
        else
        {
            CanRotate = false;
            _touchWasBegin = false;
        }
        #endregion

		#region phisics
    	if(Mathf.Abs(_speed) < 5)
        {
            _speed = 0;
        }
        else
        {
            // Decay does not depend on frame rate: speed is multiplied by 0.125 raised to the
            // elapsed seconds, so 400 degrees per second falls to 50 after one second, and below 5
            // it stops.
            _speed *= Mathf.Pow(_accelRatio, realTimeDelta);
        }

        var newAngle = _speed * realTimeDelta;

        // Near the rest angle, with yaw under 4 or over 356 degrees and speed under 15, the step
        // cancels the remaining yaw; for a yaw of 358 the step is -358, which lands on 0.
        if (Mathf.Abs(transform.localRotation.eulerAngles.y) < 4f || Mathf.Abs(transform.localRotation.eulerAngles.y) > 356f)
        {
            if (Mathf.Abs(_speed) < 15f)
            {
                newAngle = -transform.localRotation.eulerAngles.y;
                _speed = 0f;
            }
        }

        //debug
        if (float.IsNaN(newAngle))
        {
            Log.i("rotate angle " + newAngle);
        }

        transform.Rotate(new Vector3(0f, newAngle, 0f), Space.World);
		#endregion		
	}

    private bool VerifyTouch(Vector3 position)
    {
        var currCam = rotationCam != null ? rotationCam : Camera.main;
        Ray ray = currCam.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject == gameObject)
            {
                return true;
            }
        }
        return false;
    }

    private void RotateObject(Vector3 deltaPosition)
    {
        // A rightward drag gives negative speed; for example a 10 pixel delta over 0.02 seconds
        // adds -250 degrees per second, and the total is clamped to plus or minus 480.
        _speed += -deltaPosition.x / realTimeDelta * _speedRatio;
        if (Mathf.Abs(_speed) > _maxSpeed)
        {
            _speed = Mathf.Sign(_speed) * _maxSpeed;
        }
    }

	#endregion
}
