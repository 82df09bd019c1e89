/*
 * Represents one board cell: either a brick whose point count is shown in its TextMesh and tinted
 * from colorState, or a ball gift or star marked by type. DownPoint removes one point per hit;
 * when the count reaches zero, it deactivates the brick, returns it to Grid's pool and clears its
 * map cell using its own row and col.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    public enum Type
    {
        Brick,
        BallGif,
        StarGif
    }

    public int point;
    public int row;
    public int col;

    public Type type;
    public Color[] colorState;

    private bool isType1;

    private int maxPoint;

    private Grid grid;
    private SpriteRenderer spriteRender;

    public TextMesh text;

    void Awake()
    {
        // Needs MainObjControl.Instance set up before any Unit wakes.
        grid = MainObjControl.Instance.grid;
        spriteRender = GetComponent<SpriteRenderer>();
    }

    public void SetLayer(int layer)
    {
        spriteRender.sortingOrder = layer;
    }

    private void UpdateText()
    {
        text.text = point.ToString();
    }

    private void UpdateColor()
    {
        // The color steps every 5 points and wraps around: with 3 colors and point 12, 24 % 30 =
        // 24 gives index 2.
        int indexColor = (point * 2)%(colorState.Length*10);
        spriteRender.color = colorState[(indexColor) / 10];
    }

    public void DownPoint()
    {
        if (point > 0)
        {
            point--;
            if (point > 0)
            {
                UpdateText();
                UpdateColor();
                MainAudio.Main.PlaySound(TypeAudio.HitBrick);
            }
            else
            {
                DisableBrick();
                MainAudio.Main.PlaySound(TypeAudio.BrickBreak);
            }
        }
    }

    private void DisableBrick()
    {
        gameObject.SetActive(false);
        grid.SetBrick(this);
        grid.map[row, col] = null;

        MainObjControl.Instance.boomCtr.ShowBoom(transform.position, spriteRender.color);
    }

    public void Boom()
    {
        gameObject.SetActive(false);
        // Unlike DisableBrick, this leaves the map cell for the caller to clear.
        grid.SetBrick(this);

        MainObjControl.Instance.boomCtr.ShowBoom(transform.position, spriteRender.color);
    }

    public void SetPoint(int newPoint, bool typeColor)
    {
        point = newPoint;
        maxPoint = newPoint;
        isType1 = typeColor;
        UpdateText();
        UpdateColor();
    }
}
