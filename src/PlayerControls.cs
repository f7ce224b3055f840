/*
 * Moves the attached object every frame in one of two modes, chosen once in Start from a game
 * option. In classic mode, screen positions passed to moveStart and moveTrack are converted
 * through the GUI camera into a world target, and the object glides toward it. Otherwise,
 * moveStart records an anchor screen point and moveTrack turns the drag offset into per-axis
 * speeds that move() applies while _isMoving is set. moveStop clears that flag. Start must run
 * before the input methods, since it resolves the camera and the mode.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour 
{
    private const float     _touchDeadZone  = 50.0f;
    private const float     _maxMoveSpeed   = 150.0f;

    private Vector2         _moveStartPosition  = Vector2.zero;
    private Vector2         _moveCurrentPosition = Vector2.zero;
    private Vector2         _moveTargetPosition = Vector2.zero;

    private bool            _controlsClassic    = true;

    [HideInInspector]
	public  float           moveMovementX;
    [HideInInspector]
	public  float           moveMovementY;

    private bool            _isMoving;
    private Camera          _camGUI;

    // Use this for initialization
    void Start() 
    {
        // The camera is looked up by object name, so a scene without an object of that name makes
        // this line throw a NullReferenceException.
        _camGUI            = GameObject.Find("cam_gui1").GetComponent<Camera>();
        _controlsClassic   = Game.OPTIONS_CONTROLS_CLASSIC;

        // Seeding the target with the current position keeps classic mode still until the first
        // input arrives.
        _moveTargetPosition = transform.position;
	}
	
	// Update is called once per frame
	public void Update() 
    {
        // Control updates
        if (_controlsClassic)
        {
            move();
        }
        else
        {
            // moving
            if (_isMoving == true)
            {
                // Movement here depends on _isMoving, which is set by moveTrack once a drag leaves
                // the dead zone or by movePosition, and cleared only by moveStop.
                move();
            }

            if (moveMovementX == 0)
            {
                moveStopX();
            }

            if (moveMovementY == 0)
            {
                moveStopY();
            }
        }
    }

    public void movePosition()
    {
        _isMoving = true;
    }

    public void move()
    {
        if (_controlsClassic)
        {
            // only move if we are not at same point
            if ((Vector2)transform.position != _moveTargetPosition)
            {
                // MoveTowards caps each step at 10 units per second, so it never overshoots; at 60
                // fps a step is about 0.167 units. The target's z is 0 because the target is
                // stored as a Vector2.
                transform.position = Vector3.MoveTowards(transform.position, _moveTargetPosition, 10 * Time.deltaTime);
            }
        }
        else
        {
            // x
            if (moveMovementX != 0)
            {
                // Speeds are clamped to ±150 and divided by 100, so the top rate is 1.5 units per
                // second on each axis.
                if (moveMovementX > _maxMoveSpeed)
                {
                    moveMovementX = _maxMoveSpeed;
                }
                else if (moveMovementX < -_maxMoveSpeed)
                {
                    moveMovementX = -_maxMoveSpeed;
                }

                transform.Translate(transform.right * ((moveMovementX / 100) * Time.deltaTime));
            }

            // y
            if (moveMovementY != 0)
            {
                if (moveMovementY > _maxMoveSpeed)
                {
                    moveMovementY = _maxMoveSpeed;
                }
                else if (moveMovementY < -_maxMoveSpeed)
                {
                    moveMovementY = -_maxMoveSpeed;
                }

                transform.Translate(transform.up * ((moveMovementY / 100) * Time.deltaTime));
            }
        }
    }

    public void moveStopX()
    {
        moveMovementX = 0;
    }

    public void moveStopY()
    {
        moveMovementY = 0;
    }

    public void moveStop()
    {
        _isMoving = false;
    }

    public void moveStart(Vector2 hitPos)
    {
        if (_controlsClassic)
        {
            _moveTargetPosition = getWorldPoint(hitPos);
        }
        else
        {
            _moveStartPosition = hitPos;
        }
    }

    public void moveTrack(Vector2 hitPos)
    {
        if (_controlsClassic)
        {
            _moveTargetPosition = getWorldPoint(hitPos);
        }
        else
        {
            _moveCurrentPosition = hitPos;
            moveMovementX = moveMovementY = 0;

            // how far has the 'joystick' moved?
            moveMovementX = _moveCurrentPosition.x - _moveStartPosition.x;
            moveMovementY = _moveCurrentPosition.y - _moveStartPosition.y;

            // touchdevice
            if (moveMovementX < -_touchDeadZone || moveMovementX > _touchDeadZone)
            {
                if (moveMovementX < 0)
                {
                    moveMovementX = -_maxMoveSpeed;
                }
                else if (moveMovementX > 0)
                {
                    moveMovementX = _maxMoveSpeed;
                }

                _isMoving = true;
            }

            if (moveMovementY < -_touchDeadZone || moveMovementY > _touchDeadZone)
            {
                if (moveMovementY < 0)
                {
                    moveMovementY = -_maxMoveSpeed;
                }
                else if (moveMovementY > 0)
                {
                    moveMovementY = _maxMoveSpeed;
                }

                _isMoving = true;
            }
        }
    }

    private Vector3 getWorldPoint(Vector2 p)
    {
        // Adds 0.1 world units upward to the converted touch point before it becomes the target.
        Vector3 offset = Vector3.up * 0.1f;
        return (_camGUI.ScreenToWorldPoint(p) + offset);
    }

    void OnCollisionEnter2D(Collision2D coll) 
    {
	}	
	
	void OnCollisionExit2D(Collision2D coll) 
    {
	}
	
	void OnCollisionStay2D(Collision2D coll)
    {
	}

	/// <summary>
	/// Does nothing in classic mode. Otherwise the sign of each input axis sets that axis to full
	/// ±150 speed, and no input on an axis zeroes that axis.
	/// </summary>
	private void desktopControls()
    {
        if (_controlsClassic)
        {
            return;
        }

        // right
        if (Input.GetAxis("Horizontal") > 0)
        {
            move();
            moveMovementX = _maxMoveSpeed;
        }
        // left
        else if (Input.GetAxis("Horizontal") < 0)
        {
            movePosition();
            moveMovementX = -_maxMoveSpeed;
        }
        else
        {
            moveStopX();
        }

        if (Input.GetAxis("Vertical") > 0)
        {
            move();
            moveMovementY = _maxMoveSpeed;
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            move();
            moveMovementY = -_maxMoveSpeed;
        }
        else
        {
            moveStopY();
        }
	}
}
