/*
 * Turns a single-finger drag into an aim-and-shoot control: while the player drags, an arrow and a
 * trail of circles preview a launch direction opposite the drag, and on release the ball is
 * launched that way. Update reads input only while the game state is Ingame and the in-game
 * sub-state is Free. GetTouchInput records the press and current positions and reports a phase
 * code. DetectSwipe uses the drag's length and angle to decide whether to show the preview or
 * fire. Show and Hide place the preview objects, while the finger sprite and a two-point line
 * trace the drag on screen.
 */
using UnityEngine;

public class Drag : MonoBehaviour
{
    public Transform arrow;
    public Transform[] listCircle;
    public GameObject finger;
    public LineRenderer line;

    public Camera cam;

    /// <summary>
    /// Shortest drag, in screen pixels, that counts as aiming; shorter drags hide the preview, and
    /// releasing one does nothing.
    /// </summary>
    public float minLenght;

    public float circleFirstDistance;
    public float minCirlceDistance;
    public float maxCirlceDistance;
    public float minCirlceScale;
    public float maxCirlceScale;
    public float arrowDistance;

    public float FDistance;
    public float FScale;
    /// <summary>
    /// Largest angle, in degrees, allowed between straight up and the launch direction.
    /// </summary>
    public float maxDegree;
    /// <summary>
    /// Horizontal bound; any circle past +edge or -edge is reflected back inside, as if it bounced
    /// off a wall.
    /// </summary>
    public float edge;

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;

    private Vector2 posHide;

    /// <summary>
    /// Set when a touch begins; moves and releases are ignored unless it is set, and it is cleared
    /// after a launch or by Reset and ResetTouch.
    /// </summary>
    private bool startTouch;

    // Use this for initialization
    void Start()
    {
        // Point (0, -20) where the arrow, circles and finger are parked while unused.
        posHide = Vector2.down * 20;

        Hide();
        finger.SetActive(false);
    }

    public void Reset()
    {
        Hide();
        finger.SetActive(false);
        startTouch = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (MainState.stateIngame == MainState.StateIngame.Free &&
            MainState.state == MainState.State.Ingame)
        {
            DetectSwipe();
        }
    }

    private void DetectSwipe()
    {
        int statusTouch = GetTouchInput();

        if (statusTouch != 0)
        {
            Vector2 vector = secondPressPos - firstPressPos;

            float lenght = vector.magnitude;
            if (statusTouch == 1)//swipe
            {
                if (lenght >= minLenght)
                {
                    // The launch direction is the drag reversed, so dragging straight down gives
                    // (0, 1) and an angle of 0, which passes for any positive maxDegree.
                    float angleVertical = Vector2.Angle(Vector2.up, -(secondPressPos - firstPressPos).normalized);

                    if (angleVertical < maxDegree)
                    {
                        Show((secondPressPos - firstPressPos).normalized, lenght);
                    }
                    else
                    {
                        Hide();
                    }                    
                }
                else
                {
                    Hide();
                }
            }
            else//up
            {
                if (lenght >= minLenght)
                {
                    float angleVertical = Vector2.Angle(Vector2.up, -(secondPressPos - firstPressPos).normalized);

                    if (angleVertical < maxDegree)
                    {
                        // Switching to Runing stops Update from reading input until the sub-state
                        // is set back to Free.
                        MainState.stateIngame = MainState.StateIngame.Runing;
                        HideFinger();
                        MainCanvas.Main.inGameScript.DisableTutorial();
                        MainObjControl.Instance.ballCtr.Go(-(secondPressPos - firstPressPos).normalized);

                        startTouch = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when there is no relevant touch, 1 for a new or continuing drag, and 2 for the
    /// release of a drag that began while input was being read; only the first touch is considered.
    /// </summary>
    private int GetTouchInput()
    {
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                firstPressPos = touch.position;

                startTouch = true;

                // Both points start equal, so the first frame's drag length is 0 and the preview
                // stays hidden.
                secondPressPos = firstPressPos;

                ShowFinger(firstPressPos, firstPressPos);

                return 1;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (startTouch)
                {
                    secondPressPos = touch.position;

                    // The preview and finger are hidden before DetectSwipe decides whether the
                    // release fires.
                    Hide();
                    HideFinger();
                    return 2;
                }
            }
            else
            {
                if (startTouch)
                {
                    secondPressPos = touch.position;
                    ShowFinger(firstPressPos, secondPressPos);
                    return 1;
                }
            }
        }

        return 0;
    }

    public void ResetTouch()
    {
        startTouch = false;

        HideFinger();
    }

    private void Show(Vector2 direct, float lenght)
    {
        Vector2 sourcePos = MainObjControl.Instance.ballCtr.GetBallMainPos;

        // The arrow sits arrowDistance from the ball on the launch side; adding 90 degrees to the
        // drag angle means a straight-down drag (atan2 of -90) leaves it unrotated.
        arrow.position = sourcePos + (-direct * arrowDistance);

        float angle = Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg + 90;
        arrow.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // Circle size grows with drag length: with FScale 0.01, a 50-pixel drag gives 0.5 before
        // clamping to the scale range.
        float size = Mathf.Clamp(lenght * FScale, minCirlceScale, maxCirlceScale);
        Vector3 scaleTemp = new Vector3(size, size, 1);
        for (int i = 0; i < listCircle.Length; i++)
        {
            // Circle i's extra distance scales with drag length but is held between
            // i*minCirlceDistance and i*maxCirlceDistance, so circle 0 always sits at
            // circleFirstDistance.
            float offsetF = i * minCirlceDistance * lenght * FDistance;
            float mim = i * minCirlceDistance;
            float max = i * maxCirlceDistance;
            float distanceOffsetF = Mathf.Clamp(offsetF, mim, max);
            Vector2 pos = sourcePos - (direct * (circleFirstDistance + distanceOffsetF));

            // Positions beyond ±edge are mirrored across it: with edge 3, x = 3.5 becomes 2.5.
            if (pos.x > 0)
            {
                if (pos.x > edge)
                {
                    pos.x = edge - (pos.x - edge);
                }
            }
            else
            {
                if (pos.x < -edge)
                {
                    pos.x = -edge + (-edge - pos.x);
                }
            }

            listCircle[i].position = pos;
            listCircle[i].localScale = scaleTemp;
        }
    }

    private void ShowFinger(Vector2 canvasPos1, Vector2 canvasPos2)
    {
        Vector2 worldPos1 = cam.ScreenToWorldPoint(canvasPos1);

        Vector2 worldPos2 = cam.ScreenToWorldPoint(canvasPos2);

        finger.SetActive(true);

        // The finger sprite follows the press point only when that point's world y is below 8.5;
        // otherwise it is parked at posHide, and the line is drawn either way.
        if (worldPos1.y < 8.5)
        {
            finger.transform.position = worldPos1;
                
        }
        else
        {
            
            finger.transform.position = posHide;
        }

        // The line is drawn at z = -1, and HideFinger collapses both of its points to the origin.
        line.SetPosition(0, new Vector3(worldPos1.x, worldPos1.y, -1));
        line.SetPosition(1, new Vector3(worldPos2.x, worldPos2.y, -1));
    }

    private void HideFinger()
    {
        if (finger.activeSelf)
        {
            finger.SetActive(false);

            line.SetPosition(0, Vector2.zero);
            line.SetPosition(1, Vector2.zero);
        }
    }

    private void Hide()
    {
        arrow.position = posHide;

        for (int i = 0; i < listCircle.Length; i++)
        {
            listCircle[i].position = posHide;
        }
    }
}
