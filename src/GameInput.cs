/*
 * Turns primary-button mouse or touch drags into swipe directions and wraps Unity input queries.
 * Update starts a swipe on a press that is not over a UI element. On every held frame and on
 * release, it measures the drag from the press point. A drag counts only if one axis is more than
 * twice the other. A held drag commits early, but only past a longer threshold than the one
 * checked at release. The result sits in shared static state until swipeDirection reads and clears
 * it.
 */
using UnityEngine;

public class GameInput : MonoBehaviour {

    public enum SwipeDirection
    {
		eNoSwipe,
        eLeft,
        eRight,
        eUp,
        eDown
    }

    static Vector2 clickStart;
    static bool swipeStarted;
    
    static Vector2 swipeEnd;
    static Vector2 swipeVector;
    static float swipeMinLength2;
    static float swipeStillTouchMinLength2;

    static SwipeDirection swipeDir;

	// Use this for initialization
	void Awake ()
    {
        float minDim = (Screen.height < Screen.width) ? Screen.height : Screen.width;
        // Thresholds are squared to compare with sqrMagnitude without square roots; on a 1080x1920
        // screen minDim is 1080, giving 72 px at release (5184) and 108 px while held (11664).
        swipeMinLength2 = minDim / 15 * minDim / 15;
        swipeStillTouchMinLength2 = minDim / 10 * minDim / 10;
        swipeStarted = false;
	}

    public static SwipeDirection swipeDirection
    {
        get {
            // Reading consumes the swipe: a second read before a new swipe returns eNoSwipe.
            var dir = swipeDir;
            swipeDir = SwipeDirection.eNoSwipe;
            return dir;
        }
    }

    public static bool GetMouseButtonDown(int id)
    {
        // Presses over UI do not start swipes; this needs a current EventSystem in the scene.
        if (UnityEngine.Input.GetMouseButtonDown(id) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(id))
        {
            return true;
        }
        return false;
    }

    public static bool GetMouseButton(int id)
    {
        if (UnityEngine.Input.GetMouseButton(id))
        {
            return true;
        }
        return false;
    }

    public static bool GetMouseButtonUp(int id)
    {
        if (UnityEngine.Input.GetMouseButtonUp(id))
        {
            return true;
        }
        return false;
    }

    public static Vector3 mousePosition {
        get { return Input.mousePosition; }
    }

    public static Vector3 mousePositionWorld {
        get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
    }

    public static Vector2 mousePositionWorld2D
    {
        get
        {
            var p3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            return new Vector2(p3.x, p3.y);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (GetMouseButtonDown(0))
        {
            clickStart = Input.mousePosition;
            swipeDir = SwipeDirection.eNoSwipe;
            swipeStarted = true;
        }

        if (swipeStarted && GetMouseButton(0))
        {
            swipeEnd = Input.mousePosition;
            swipeVector = swipeEnd - clickStart;
            // Clearing swipeStarted on an early commit stops the release check from deciding
            // again.
            if (swipeVector.sqrMagnitude >= swipeStillTouchMinLength2)
            {
                // A diagonal drag such as (100, 60) passes neither ratio, so swipeStarted stays
                // set and the drag keeps being checked.
                if (Mathf.Abs(swipeVector.x) > 2 * Mathf.Abs(swipeVector.y))
                {
                    swipeDir = (swipeVector.x > 0) ? SwipeDirection.eRight : SwipeDirection.eLeft;
                    swipeStarted = false;
                }
                else if (Mathf.Abs(swipeVector.y) > 2 * Mathf.Abs(swipeVector.x))
                {
                    swipeDir = (swipeVector.y > 0) ? SwipeDirection.eUp : SwipeDirection.eDown;
                    swipeStarted = false;
                }
            }
        }

        if (GetMouseButtonUp(0))
        {
            swipeEnd = Input.mousePosition;
            swipeVector = swipeEnd - clickStart;
            if (swipeStarted && swipeVector.sqrMagnitude >= swipeMinLength2)
            {
                if (Mathf.Abs(swipeVector.x) > 2 * Mathf.Abs(swipeVector.y))
                {
                    swipeDir = (swipeVector.x > 0) ? SwipeDirection.eRight : SwipeDirection.eLeft;
                }
                else if (Mathf.Abs(swipeVector.y) > 2 * Mathf.Abs(swipeVector.x))   
                {
                    swipeDir = (swipeVector.y > 0) ? SwipeDirection.eUp : SwipeDirection.eDown;
                }
            }
            // Every release ends the swipe, whether or not a direction was found.
            swipeStarted = false;
        }
	}
}
