/*
 * Fires and moves the balls of a shot. Go fixes how many balls fly, and Launch gives them the aim
 * velocity one by one. Update then moves each moving ball in short steps, and HitMap turns it off
 * bricks and collects gift balls and stars from the grid. Back stops balls at the floor, and once
 * the whole shot is back the balls gather where the first one landed and the grid adds a new line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallCtr : MonoBehaviour
{
    public GameObject ballPrefab;

    public float speed;
    public float radius;
    public float delay;
    public float ceiling;
    public float floor;

    public List<GameObject> listBall = new List<GameObject>();
    /// <summary>
    /// Kept the same length as listBall, index for index, because GetBall grows both lists
    /// together.
    /// </summary>
    private List<Vector2> listVelocity = new List<Vector2>();

    /// <summary>
    /// Balls of the next shot; a gift ball taken adds one from the next shot on.
    /// </summary>
    public int sizeBall;
    /// <summary>
    /// Number of balls in the shot under way. Go fixes it, so a gift ball taken in flight raises
    /// only sizeBall.
    /// </summary>
    private int sizeShot;
    private int sizeBack;

    private Vector2 ballMainPos;

    void Start()
    {
        Reset();
    }

    public Vector2 GetBallMainPos
    {
        get { return ballMainPos; }
    }

    public void Reset()
    {
        StopAllCoroutines();
        for (int i = 0; i < listBall.Count; i++)
        {
            listBall[i].SetActive(false);
            // A zero velocity keeps the ball out of the set that Update moves.
            listVelocity[i] = Vector2.zero;
        }
        sizeBall = 1;
        sizeShot = 0;
        ballMainPos = new Vector2(0, floor);
        // When the list is empty this makes the first ball; otherwise it shows ball 0 again at the
        // start point.
        GetBall(0).transform.position = ballMainPos;
        MainState.stateIngame = MainState.StateIngame.Free;
    }

    private GameObject GetBall(int index)
    {
        // Callers ask for indices in order from 0, so a new ball is made only when the index
        // reaches the count.
        if (index == listBall.Count)
        {
            GameObject ball = Instantiate(ballPrefab);
            ball.transform.SetParent(transform);
            listBall.Add(ball);
            listVelocity.Add(Vector2.zero);
        }
        listBall[index].SetActive(true);
        return listBall[index];
    }

    public void Go(Vector2 direct)
    {
        sizeShot = sizeBall;
        sizeBack = 0;
        // The first ball gets its velocity at once, because the coroutine runs to its first wait.
        // Each later ball waits delay more, so with 0.08 the fifth ball leaves 0.32 s after the
        // first.
        StartCoroutine(Launch(direct));
    }

    private IEnumerator Launch(Vector2 direct)
    {
        for (int i = 0; i < sizeShot; i++)
        {
            listVelocity[i] = direct * speed;
            yield return new WaitForSeconds(delay);
        }
    }

    void Update()
    {
        for (int i = 0; i < sizeShot; i++)
        {
            if (listVelocity[i].magnitude > 0)
            {
                Move(i);
            }
        }
    }

    /// <summary>
    /// Moves in steps no longer than the radius, so no brick is skipped; a step that would touch a
    /// wall, the ceiling or a brick turns the ball instead of moving it.
    /// </summary>
    private void Move(int index)
    {
        Transform ball = listBall[index].transform;
        Vector2 velocity = listVelocity[index];
        float wall = MainObjControl.Instance.camCtr.screenWidth - radius;
        // steps is more than speed × deltaTime / radius, so each step is shorter than the radius
        // while direct has length at most 1. At 1/60 s, 15 / 60 / 0.12 = 2.08, which gives 3
        // steps.
        int steps = (int)(speed * Time.deltaTime / radius) + 1;

        for (int s = 0; s < steps; s++)
        {
            Vector2 pos = (Vector2)ball.position + velocity * (Time.deltaTime / steps);

            if (pos.y < floor && velocity.y < 0)
            {
                ball.position = new Vector2(pos.x, floor);
                Back(index, pos.x);
                // Back has already zeroed the velocity, and returning here keeps it from being
                // overwritten.
                return;
            }

            bool bounce = HitMap(pos, ref velocity);
            // Turns the ball only when it is moving further out, so a ball already past the wall
            // and heading back in is not turned again.
            if (Mathf.Abs(pos.x) > wall && pos.x * velocity.x > 0)
            {
                velocity.x = -velocity.x;
                bounce = true;
            }
            if (pos.y > ceiling - radius && velocity.y > 0)
            {
                velocity.y = -velocity.y;
                bounce = true;
            }

            // A turned ball stays where it was for this step, so the next step starts from the
            // same place with the new velocity.
            if (!bounce)
            {
                ball.position = pos;
            }
        }
        listVelocity[index] = velocity;
    }

    /// <summary>
    /// A brick the ball moves into takes a point and turns the ball on the side it was hit; a gift
    /// ball or a star is taken and the ball goes on.
    /// </summary>
    private bool HitMap(Vector2 pos, ref Vector2 velocity)
    {
        Grid grid = MainObjControl.Instance.grid;
        Vector2 half = grid.brickScale * 0.5f;
        bool flipX = false;
        bool flipY = false;

        for (int i = 0; i < grid.row; i++)
        {
            for (int j = 0; j < grid.col; j++)
            {
                Unit unit = grid.map[i, j];
                if (unit == null)
                {
                    continue;
                }

                Vector2 d = pos - grid.listPos[i, j];
                // The offset from the brick's box to the ball's centre, zero when the centre is
                // inside the box. With half size 0.4 and d = (0.5, 0.1) it is (0.1, 0), which is
                // shorter than radius 0.12, so the ball touches.
                Vector2 outside = new Vector2(d.x - Mathf.Clamp(d.x, -half.x, half.x), d.y - Mathf.Clamp(d.y, -half.y, half.y));
                if (outside.magnitude >= radius)
                {
                    continue;
                }

                if (unit.type == Unit.Type.Brick)
                {
                    // The hit side is the axis on which the centre sticks out further. In that
                    // example 0.1 beats -0.3, so x turns.
                    bool side = Mathf.Abs(d.x) - half.x > Mathf.Abs(d.y) - half.y;
                    // Only a ball moving toward the brick on that axis is turned and takes a
                    // point, so a ball leaving the brick is not hit twice.
                    if (side ? d.x * velocity.x < 0 : d.y * velocity.y < 0)
                    {
                        // The flags are joined, so two bricks hit on the same side in one step
                        // turn the ball once instead of turning it back again.
                        flipX |= side;
                        flipY |= !side;
                        unit.DownPoint();
                    }
                }
                else if (unit.type == Unit.Type.BallGif)
                {
                    // Removed from the map at once, so it is taken only once.
                    grid.map[i, j] = null;
                    unit.gameObject.SetActive(false);
                    MainObjControl.Instance.gifCtr.SetBall(unit.gameObject);
                    grid.sizeBallGif--;
                    // Counts from the next shot, since sizeShot is already fixed.
                    sizeBall++;
                }
                else
                {
                    grid.map[i, j] = null;
                    MainObjControl.Instance.gifCtr.EffectStar(unit.gameObject);
                    MainCanvas.Main.inGameScript.starInt++;
                    MainCanvas.Main.inGameScript.SetStarText();
                }
            }
        }

        if (flipX)
        {
            velocity.x = -velocity.x;
        }
        if (flipY)
        {
            velocity.y = -velocity.y;
        }
        return flipX || flipY;
    }

    /// <summary>
    /// The first ball back sets where the next shot starts; once all are back they gather there and
    /// the next line comes in.
    /// </summary>
    private void Back(int index, float x)
    {
        listVelocity[index] = Vector2.zero;
        if (sizeBack == 0)
        {
            // Only the first ball back sets where the next shot starts.
            ballMainPos = new Vector2(x, floor);
        }
        sizeBack++;

        if (sizeBack == sizeShot)
        {
            // Gathers sizeBall balls, making and showing any that were gained from gift balls
            // during this shot.
            for (int i = 0; i < sizeBall; i++)
            {
                GetBall(i).transform.position = ballMainPos;
            }
            MainState.stateIngame = MainState.StateIngame.Free;
            MainObjControl.Instance.grid.NewLevel(sizeBall);
        }
    }
}
