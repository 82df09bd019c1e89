/*
 * Loops a tutorial finger: each time the object is enabled, a coroutine slides rec's anchored y
 * from min to max over duration seconds, then jumps back to min and repeats forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FingerTutorial : MonoBehaviour
{
    public RectTransform rec;
    public float duration;
    public float min;
    public float max;

    private void OnEnable()
    {
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        while (true)
        {

            float timer = 0;
            while (timer < duration)
            {
                timer += Time.deltaTime;

                rec.anchoredPosition = new Vector2(0, Mathf.Lerp(min, max, timer / duration));
                yield return null;
            }
        }
    }
}
