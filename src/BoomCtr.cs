/*
 * Shows a short burst of colour at a point and reuses the burst objects. ShowBoom takes one from
 * the pool of finished bursts, or instantiates one when the pool is empty, and StartBoom hides it
 * after duration seconds and puts it back in the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomCtr : MonoBehaviour
{
    public GameObject boomPrefab;
    public List<GameObject> listBoomDisable;
    public float duration;

    /// <summary>
    /// A burst in the brick's colour, taken from the pool like GifCtr's and put back when done.
    /// </summary>
    public void ShowBoom(Vector2 pos, Color color)
    {
        GameObject boom;
        if (listBoomDisable.Count == 0)
        {
            boom = Instantiate(boomPrefab);
            boom.transform.SetParent(transform);
        }
        else
        {
            boom = listBoomDisable[listBoomDisable.Count - 1];
            // Takes from the end, so removing it does not shift the list.
            listBoomDisable.RemoveAt(listBoomDisable.Count - 1);
            boom.SetActive(true);
        }

        StartCoroutine(StartBoom(boom, pos, color));
    }

    private IEnumerator StartBoom(GameObject boom, Vector2 pos, Color color)
    {
        boom.transform.position = pos;
        boom.GetComponent<SpriteRenderer>().color = color;
        yield return new WaitForSeconds(duration);

        boom.SetActive(false);
        listBoomDisable.Add(boom);
    }
}
