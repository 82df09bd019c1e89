/*
 * Runs the brick board: a row-by-col grid of positions sized to the screen, and a matching map of
 * Unit objects for bricks, ball gifts and stars. Each NewLevel call raises level, builds a random
 * line in the top row, shifts every unit down one row, then clears gifts from row 0; if a brick
 * reached row 0, it starts the game-over flow instead. Bricks are pooled here, while gifts and
 * stars go through gifCtr. Each Unit's row and col must match its map cell, because Unit uses them
 * to clear itself. PlayAgain grants one continue by blasting the bottom four rows, and Reset
 * returns every unit to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    public GameObject brickPrefab;

    public int row;
    public int col;

    public float duration;
    public float delayNewLine;

    public List<Unit> listBrickDisable;

    public Vector2[,] listPos;
    public Unit[,] map;

    /// <summary>
    /// Count of ball gifts this class has placed: raised when a line adds gifts and lowered when
    /// one leaves through row 0 or PlayAgain; Reset sets it to 0.
    /// </summary>
    public int sizeBallGif;
    public Vector2 brickScale;

    public int level;
    public int replayCount;

    /// <summary>
    /// Sorting order for the next brick; it is decremented after each use, so newer bricks draw
    /// below older ones.
    /// </summary>
    private int brickLayer;
    private List<int> listRand = new List<int>();

    private float screenWidth;
    // Use this for initialization
    void Start()
    {
        map = new Unit[row, col];
        listPos = new Vector2[row, col];
        brickLayer = -1;

        CreatMap();
    }

    private void CreatMap()
    {
        // The board is twice camCtr.screenWidth wide, and each of the 7 bricks in a row takes
        // 0.965 of that width divided by 7.
        screenWidth = MainObjControl.Instance.camCtr.screenWidth * 2f;

        float numberScreenWidth = 0.965f;
        float numberBrickEachRow = 7f;

        float widthBrick = screenWidth * numberScreenWidth / numberBrickEachRow;

        brickScale = new Vector2(widthBrick, 1.06f);
        // Scaling the prefab gives this size to every brick instantiated afterward.
        brickPrefab.transform.localScale = brickScale;

        float distanceRow = 0.02f;
        float distanceCol = widthBrick - 1;

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                // With col 7, x works out to (j - 3) * widthBrick, which centers column 3; for
                // example, widthBrick 0.8 puts column 0 at -2.4. Rows sit 1.02 apart, going up
                // from y 0.
                listPos[i, j] = new Vector2(j - 0.5f * col + 0.5f + (j - 3) * distanceCol, i + i * distanceRow);
            }
        }
    }

    private Unit GetBrick()
    {
        Unit brick;
        if (listBrickDisable.Count == 0)
        {
            brick = Instantiate(brickPrefab).GetComponent<Unit>();
            brick.transform.SetParent(transform);
        }
        else
        {
            brick = listBrickDisable[listBrickDisable.Count - 1];
            listBrickDisable.RemoveAt(listBrickDisable.Count - 1);
            brick.gameObject.SetActive(true);
        }

        return brick;
    }

    public void SetBrick(Unit BrickSet)
    {
        listBrickDisable.Add(BrickSet);
    }

    public void NewLevel(int sizeBall)
    {
        StartCoroutine(StartCreateNextLevel(sizeBall));
    }

    private IEnumerator StartCreateNextLevel(int sizeBall)
    {
        level++;

        // This runs before the shift: a brick in row 1 will land in row 0 this level, so the state
        // is set to GameOver ahead of CheckGameOver.
        if (PreCheckGameOver())
        {
            MainState.SetState(MainState.State.GameOver);
        }

        MainCanvas.Main.inGameScript.SetLeveltext(level);

        // Level 1 builds and places its line with no delays.
        if (level != 1)
        {
            yield return new WaitForSeconds(0.05f);
        }
        CreateTopLine(sizeBall);

        if (level != 1)
        {
            yield return new WaitForSeconds(delayNewLine);
        }

        MoveDownMap();
        CheckGameOver();
    }

    private void CreateTopLine(int sizeBall)
    {
        MainAudio.Main.PlaySound(TypeAudio.LevelUp);

        int[] arrayLine = GetListLine(sizeBall);

        int doubleC = 0;

        float doubleBrick = DoubleWithLevel();

        int maxDouble = DoubleMaxWithLevel();


        // Columns run right to left, so bricks on the right get the first chance at the
        // double-point cap and draw above bricks to their left.
        for (int i = col - 1; i >= 0; i--)
        {
            if (arrayLine[i] == 1)
            {
                map[row - 1, i] = GetBrick();
                map[row - 1, i].transform.position = listPos[row - 1, i];
                map[row - 1, i].row = row - 1;
                map[row - 1, i].col = i;
                map[row - 1, i].SetLayer(brickLayer);
                brickLayer--;
                int pointDouble;
                bool typeColor;
                // From level 3 on, up to maxDouble bricks per line get double points and typeColor
                // false; at level 5 the 0.8 threshold gives each brick a 20% chance.
                if (doubleC < maxDouble && level > 2 && UnityEngine.Random.value > doubleBrick)
                {
                    pointDouble = level * 2;
                    doubleC++;
                    typeColor = false;
                }
                else
                {
                    pointDouble = level;
                    typeColor = true;
                }

                map[row - 1, i].SetPoint(pointDouble, typeColor);
                map[row - 1, i].type = Unit.Type.Brick;
            }
            else if (arrayLine[i] == 2)
            {
                GameObject ball = MainObjControl.Instance.gifCtr.GetBall();
                ball.transform.position = listPos[row - 1, i];
                Unit unit = ball.GetComponent<Unit>();
                map[row - 1, i] = unit;
                map[row - 1, i].row = row - 1;
                map[row - 1, i].col = i;
                map[row - 1, i].type = Unit.Type.BallGif;
            }
            else if (arrayLine[i] == 3)
            {
                GameObject star = MainObjControl.Instance.gifCtr.GetStar();
                star.transform.position = listPos[row - 1, i];
                Unit unit = star.GetComponent<Unit>();
                map[row - 1, i] = unit;
                map[row - 1, i].row = row - 1;
                map[row - 1, i].col = i;
                map[row - 1, i].type = Unit.Type.StarGif;
            }
        }
    }

    /// <summary>
    /// Returns one code per column: 0 empty, 1 brick, 2 ball gift, 3 star.
    /// </summary>
    private int[] GetListLine(int sizeBall)
    {
        int[] arrayLine = new int[col];

        // The number of gifts is level minus sizeBall minus the gifts already on the board, capped
        // at col - 1 and at 4. For example, level 10, sizeBall 5 and 2 gifts give 3, which raises
        // sizeBallGif to 5. A negative result places no gifts but is still added.
        int numberGif = Mathf.Min((level - sizeBall) - sizeBallGif, col - 1);
        numberGif = Mathf.Min(numberGif, 4);

        sizeBallGif += numberGif;

        int numberStar = 0;
        int numberBrick = 0;
        // The line is redrawn until at least one brick is counted; the first counted brick is
        // never removed by the cap, so every line keeps at least one brick.
        while (numberBrick < 1)
        {
            numberStar = 0;
            numberBrick = 0;
            for (int i = 0; i < col; i++)
            {
                if (i < numberGif)
                {
                    arrayLine[i] = 2;
                }
                else
                {
                    // A cell is filled when the roll beats RandWithLevel. After level 1, about 8%
                    // of filled cells become stars, at most three per line, and the rest become
                    // bricks.
                    if (UnityEngine.Random.value > RandWithLevel())
                    {
                        if (UnityEngine.Random.value > 0.92f && numberStar <= 2 && level > 1)
                        {
                            arrayLine[i] = 3;
                            numberStar++;
                        }
                        else
                        {
                            arrayLine[i] = 1;
                            numberBrick++;
                            if (level == 1)
                            {
                                if (numberBrick > 3)
                                {
                                    arrayLine[i] = 0;
                                }
                            }
                            else
                            {
                                // Up to level 3, only the first three bricks are kept; later ones
                                // become empty cells but are still counted.
                                if (level <= 3)
                                {
                                    if (numberBrick > 3)
                                    {
                                        arrayLine[i] = 0;
                                    }
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        arrayLine[i] = 0;
                    }
                }
            }
        }

        //Shuffle
        for(int i=0;i< col; i++)
        {
            // Random swaps spread the gifts, which were written into the first cells, across the
            // line.
            int randomIndex = UnityEngine.Random.Range(0, col);
            int temp = arrayLine[i];
            arrayLine[i] = arrayLine[randomIndex];
            arrayLine[randomIndex] = temp;
        }

        return arrayLine;
    }

    private void MoveDownMap()
    {
        // On level 1 the new line jumps straight to row - 2 with no animation.
        if (level == 1)
        {
            for (int i = 0; i < col; i++)
            {
                if (map[row - 1, i] != null)
                {
                    map[row - 1, i].transform.position = listPos[row - 2, i];
                    map[row - 1, i].row = row - 2;

                    map[row - 2, i] = map[row - 1, i];
                    map[row - 1, i] = null;
                }
            }
        }
        else
        {
            // Rows are walked from the bottom up, so from row 2 upward each target row has already
            // been vacated. The map updates at once, while Move animates the units over duration.
            for (int i = 1; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    if (map[i, j] != null)
                    {
                        StartCoroutine(Move(map[i, j], listPos[i, j], listPos[i - 1, j]));
                        map[i, j].row = i - 1;

                        map[i - 1, j] = map[i, j];
                        map[i, j] = null;
                    }
                }
            }
        }


    }

    /// <summary>
    /// A gift or star reaching row 0 is returned to gifCtr's pool and removed from the map; a brick
    /// there starts WaitGameover and ends the scan.
    /// </summary>
    private void CheckGameOver()
    {
        for (int i = 0; i < col; i++)
        {
            if (map[0, i] != null)
            {
                if (map[0, i].type == Unit.Type.BallGif)
                {
                    map[0, i].gameObject.SetActive(false);
                    MainObjControl.Instance.gifCtr.SetBall(map[0, i].gameObject);
                    map[0, i] = null;
                    sizeBallGif--;
                }
                else if (map[0, i].type == Unit.Type.StarGif)
                {
                    map[0, i].gameObject.SetActive(false);
                    MainObjControl.Instance.gifCtr.SetStar(map[0, i].gameObject);
                    map[0, i] = null;
                }
                else
                {
                    StartCoroutine(WaitGameover());
                    return;
                }
            }
        }
    }

    private bool PreCheckGameOver()
    {
        for(int i=0;i<col; i++)
        {
            if (map[1,i]!=null && map[1, i].type == Unit.Type.Brick)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator WaitGameover()
    {
        MainState.state = MainState.State.Waiting;
        yield return new WaitForSeconds(0.25f);

        // Only the first loss can offer a continue, and only if the player has at least level
        // stars or a rewarded ad is ready; AskContinue is told which of the two are available.
        if (replayCount < 1)
        {
            bool enoughStars = MainCanvas.Main.inGameScript.starInt >= level;
            bool video = AdsController.Instance.IsRewardedAdReady();

            if (enoughStars || video)
            {
                MainCanvas.Main.inGameScript.AskContinue(video, enoughStars, level);
            }
            else
            {
                MainCanvas.Main.lostScript.GameOver();
            }
        }
        else
        {
            MainCanvas.Main.lostScript.GameOver();
        }
    }

    public void PlayAgain()
    {
        MainState.SetState(MainState.State.Waiting);
        replayCount++;
        MainAudio.Main.PlaySound(TypeAudio.BrickBreak);

        List<Unit> listBrickAnim = new List<Unit>();

        // Clears the bottom four rows: gifts and stars go back to gifCtr, bricks are collected for
        // the animation, and every cell is emptied right away.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < col; j++)
            {
                if (map[i, j] != null)
                {
                    if (map[i, j].type == Unit.Type.BallGif)
                    {
                        map[i, j].gameObject.SetActive(false);
                        MainObjControl.Instance.gifCtr.SetBall(map[i, j].gameObject);
                        sizeBallGif--;
                    }
                    else if (map[i, j].type == Unit.Type.StarGif)
                    {
                        map[i, j].gameObject.SetActive(false);
                        MainObjControl.Instance.gifCtr.SetStar(map[i, j].gameObject);
                    }
                    else
                    {
                        listBrickAnim.Add(map[i, j]);
                    }
                    map[i, j] = null;
                }
            }
        }

        StartCoroutine(AnimReplay(listBrickAnim));
    }

    private IEnumerator AnimReplay(List<Unit> listUnit)
    {
        while (listUnit.Count>0)
        {
            int rand = UnityEngine.Random.Range(0, listUnit.Count);
            // Boom deactivates the brick and returns it to the pool itself; one random brick
            // bursts every 0.1 s, and play resumes after the last one.
            listUnit[rand].Boom();
            listUnit.RemoveAt(rand);
            yield return new WaitForSeconds(0.1f);
        }
        MainState.SetState(MainState.State.Ingame);
    }

    /// <summary>
    /// Returns every unit to its pool and zeroes the counters; the position and map arrays are
    /// kept, so the next NewLevel starts again at level 1.
    /// </summary>
    public void Reset()
    {
        sizeBallGif = 0;
        level = 0;
        replayCount = 0;
        brickLayer = -1;

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                if (map[i, j] != null)
                {
                    map[i, j].gameObject.SetActive(false);
                    if (map[i, j].type == Unit.Type.BallGif)
                    {
                        MainObjControl.Instance.gifCtr.SetBall(map[i, j].gameObject);
                    }
                    else if (map[i, j].type == Unit.Type.StarGif)
                    {
                        MainObjControl.Instance.gifCtr.SetStar(map[i, j].gameObject);
                    }
                    else
                    {
                        SetBrick(map[i, j]);
                    }
                    map[i, j] = null;
                }
            }
        }
    }

    /// <summary>
    /// True with a 20% chance, and only after level 1.
    /// </summary>
    private bool CheckGetStar()
    {
        if (UnityEngine.Random.value > 0.8f && level>1)
        {
            return true;
        }
        return false;
    }

    private IEnumerator Move(Unit unit, Vector2 start, Vector2 target)
    {
        float timer = 0f;
        Transform trans = unit.transform;
        // If duration is zero or less, this loop is skipped and the final assignment alone places
        // the unit.
        while (timer < duration)
        {
            timer += Time.deltaTime;

            trans.position = Vector2.Lerp(start, target, timer / duration);
            yield return null;
        }

        trans.position = target;
    }

    /// <summary>
    /// Hands out column indices without repeats, refilling 0 to col - 1 once all have been used.
    /// </summary>
    private int GetRandNumber()
    {
        if (listRand.Count == 0)
        {
            for (int i = 0; i < col; i++)
            {
                listRand.Add(i);
            }
        }

        int rand = UnityEngine.Random.Range(0, listRand.Count);
        int value = listRand[rand];
        listRand.RemoveAt(rand);
        return value;
    }

    /// <summary>
    /// A cell is filled when a roll beats this value, so the fill chance rises from 30% on level 1,
    /// to 50% below level 10, to 90% from level 80.
    /// </summary>
    private float RandWithLevel()
    {
        if(level == 1)
        {
            return 0.7f;
        }
        else if (level < 10)
        {
            return 0.5f;
        }
        else if (level < 20)
        {
            return 0.4f;
        }
        else if (level < 40)
        {
            return 0.35f;
        }
        else if (level < 60)
        {
            return 0.3f;
        }
        else if (level < 80)
        {
            return 0.2f;
        }
        else{
            return 0.1f;
        }
    }

    /// <summary>
    /// The per-brick chance of double points is one minus this value, from 20% below level 10 to
    /// 70% from level 80.
    /// </summary>
    private float DoubleWithLevel()
    {
        if (level < 10)
        {
            return 0.8f;
        }
        else if (level < 20)
        {
            return 0.7f;
        }
        else if (level < 40)
        {
            return 0.6f;
        }
        else if (level < 60)
        {
            return 0.5f;
        }
        else if (level < 80)
        {
            return 0.4f;
        }
        else
        {
            return 0.3f;
        }
    }

    /// <summary>
    /// Cap on double-point bricks per line, growing from 2 to 4 with level.
    /// </summary>
    private int DoubleMaxWithLevel()
    {
        if (level < 25)
        {
            return 2;
        }
        else if(level< 60)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }
}
