/*
 * Pools ball-gift, star and star-drop objects and plays the star pick-up effect. Each Get method
 * reuses the most recently returned object and reactivates it, or instantiates the prefab under
 * this transform when that pool is empty. Each Set method only adds the object to its pool, so
 * callers deactivate it first. EffectStar returns a collected star to its pool and animates a
 * star-drop at the star's position in a coroutine, which returns the drop to its pool when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GifCtr : MonoBehaviour
{
    public GameObject ballPrefab;
    public GameObject starPrefab;
    public GameObject starDropPrefab;

    public List<GameObject> listBallDisable;
    public List<GameObject> listStarDisable;
    public List<GameObject> listStarDropDisable;

    public float startFallSpeed;
    public float fallingG;
    public float duration;
    public float speedR;
    
    public GameObject GetBall()
    {
        GameObject ball;
        if (listBallDisable.Count == 0)
        {
            ball = Instantiate(ballPrefab);
            ball.transform.SetParent(transform);
        }
        else
        {
            ball = listBallDisable[listBallDisable.Count - 1];
            listBallDisable.RemoveAt(listBallDisable.Count - 1);
            ball.SetActive(true);
        }

        return ball;
    }

    public void SetBall(GameObject ballSet)
    {
        listBallDisable.Add(ballSet);
    }

    public GameObject GetStar()
    {
        GameObject star;
        if (listStarDisable.Count == 0)
        {
            star = Instantiate(starPrefab);
            star.transform.SetParent(transform);
        }
        else
        {
            star = listStarDisable[listStarDisable.Count - 1];
            listStarDisable.RemoveAt(listStarDisable.Count - 1);
            star.SetActive(true);
        }

        return star;
    }

    public void SetStar(GameObject starSet)
    {
        listStarDisable.Add(starSet);
    }

    public GameObject GetStarDrop()
    {
        GameObject starDrop;
        if (listStarDropDisable.Count == 0)
        {
            starDrop = Instantiate(starDropPrefab);
            starDrop.transform.SetParent(transform);
        }
        else
        {
            starDrop = listStarDropDisable[listStarDropDisable.Count - 1];
            listStarDropDisable.RemoveAt(listStarDropDisable.Count - 1);
            starDrop.SetActive(true);
        }

        return starDrop;
    }

    public void SetStarDrop(GameObject starSet)
    {
        listStarDropDisable.Add(starSet);
    }

    public void EffectStar(GameObject star)
    {
        star.SetActive(false);
        SetStar(star);
        GameObject starDrop = GetStarDrop();

        StartCoroutine(StartEffect(starDrop, star.transform.position));
    }

    private IEnumerator StartEffect(GameObject starDrop, Vector2 pos)
    {
        starDrop.transform.position = pos;
        starDrop.transform.eulerAngles = Vector3.zero;
        SpriteRenderer render = starDrop.GetComponent<SpriteRenderer>();

        Color startColor = render.color;
        Color targetColor = new Color(startColor.r, startColor.g, startColor.b, 0);

        // Vertical speed falls by fallingG per second as the drop moves. With startFallSpeed 5 and
        // fallingG 10 it rises for 0.5 s and then falls, spinning at speedR degrees per second and
        // fading to transparent over duration.
        float currentSpeed = startFallSpeed;
        float timer = 0;
        while (timer < duration)
        {
            currentSpeed -= fallingG * Time.deltaTime;
            Vector2 step = Vector2.up * currentSpeed * Time.deltaTime;

            timer += Time.deltaTime;

            starDrop.transform.Rotate(Vector3.forward * speedR * Time.deltaTime);
            starDrop.transform.Translate(step, Space.World);

            render.color = Color.Lerp(startColor, targetColor, timer / duration);
            yield return null;
        }

        starDrop.SetActive(false);
        // The original color is restored so the pooled drop starts fully visible next time.
        render.color = startColor;
        SetStarDrop(starDrop);
    }
}
