/*
 * Fades a tile in, out, or in and then out, by changing the alpha of its material colour once per
 * frame in a coroutine. Each public method first stops every coroutine on this component, so a new
 * fade replaces one already running. FadeIn and FadeOut start from the alpha the tile already has,
 * while FadeInOut always starts from fully transparent. The renderer is enabled before a fade in
 * and disabled after a fade out.
 */
using System.Collections;
using UnityEngine;

public class FlowerTile : MonoBehaviour
{
    public int number;

    public Transform _trasform;
    public Renderer _renderer;

    /// <summary>
    /// The fades use the cached renderer rather than fetching it again.
    /// </summary>
    private void Awake()
    {
        _trasform = transform;
        _renderer = renderer;
    }

    public void FadeIn(float time)
    {
        StopAllCoroutines();
        StartCoroutine("FadeInCor", time);
    }

    public void FadeOut(float time)
    {
        StopAllCoroutines();
        StartCoroutine("FadeOutCor", time);
    }

    public void FadeInOut(float time, float delay)
    {
        StopAllCoroutines();
        StartCoroutine(FadeInOutCor(time, delay));
    }

    private IEnumerator FadeInCor(float time)
    {
        _renderer.enabled = true;

        Material backupMat = _renderer.material;

        // Starting from the current alpha means an already visible tile fades in faster; t is the
        // time at which the fade would have reached that alpha.
        float t = _renderer.material.color.a * time;
        while (t < time)
        {
            Color c = _renderer.material.color;
            c.a = t / time;
            _renderer.material.color = c;
            yield return null;
            t += Time.deltaTime;
        }

        _renderer.material = backupMat;
    }

    private IEnumerator FadeOutCor(float time)
    {
        Material backupMat = _renderer.material;

        // Example: with time 0.5, a fully opaque tile starts at t = 0.5 and counts down, while a
        // tile at half alpha starts at 0.25, so its fade lasts about half as long.
        float t = (_renderer.material.color.a) * time;
        while (t > 0)
        {
            Color c = _renderer.material.color;
            c.a = t / time;
            _renderer.material.color = c;

            yield return null;
            t -= Time.deltaTime;
        }

        _renderer.material = backupMat;

        // The loop stops once t reaches 0 or less, before an alpha of 0 is written, so disabling
        // the renderer is what hides the tile.
        _renderer.enabled = false;
    }

    private IEnumerator FadeInOutCor(float time, float delay)
    {
        _renderer.enabled = true;

        Material backupMat = _renderer.material;

        {
            // Unlike FadeInCor, this always starts from fully transparent, whatever alpha the tile
            // had.
            float t = 0;
            while (t < time)
            {
                Color c = _renderer.material.color;
                c.a = t / time;
                _renderer.material.color = c;
                yield return null;
                t += Time.deltaTime;
            }
        }

        // Holds the tile visible for delay seconds between the two fades.
        yield return new WaitForSeconds(delay);

        {
            float t = time;
            while (t > 0)
            {
                Color c = _renderer.material.color;
                c.a = t / time;
                _renderer.material.color = c;

                yield return null;
                t -= Time.deltaTime;
            }
        }
        _renderer.material = backupMat;

        _renderer.enabled = false;
    }
}
