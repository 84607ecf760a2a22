/*
 * Plays a quarter-second appear effect: the object is switched on and scaled from zero to full
 * size while its sprite colour blends from black to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowEff : MonoBehaviour
{
    SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void PlayEff()
    {
        // Started by name, so the string must match the coroutine method below.
        StartCoroutine("MonsterShow");
    }

    IEnumerator MonsterShow()
    {
        // Fetched again here in case Start has not yet assigned the field.
        sprite = GetComponent<SpriteRenderer>();

        gameObject.SetActive(true);
        var show = true;
        Color sc = huqiang.Extand.ToColor(0x000000FFu);
        Color ec = huqiang.Extand.ToColor(0xFFFFFFFFu);
        var st = Time.time;
        var et = 0.25f;
        while (show)
        {
            // After 0.25 s the end values are set exactly so the effect always finishes at full
            // size and white; at 0.125 s the scale would be 0.5.
            if (Time.time - st >= et)
            {
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f);
                sprite.color = Color.Lerp(sc, ec, 1f);

                show = false;
            }
            else
            {
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (Time.time - st) / et);
                sprite.color = Color.Lerp(sc, ec, (Time.time - st) / et);
            }
            yield return new WaitForFixedUpdate();
        }

    }
}
