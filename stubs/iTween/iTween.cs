// Stands in for the iTween animation library: only iTween.Hash and iTween.colorTo, as brightControl calls them
// (a linear fade of the object's renderer material colour, run as a coroutine on an iTween component).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // "key", value, "key", value, ...
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Fades target's renderer material colour to r, g, b (and a) over "time" seconds after "delay";
    // a new colorTo on the same object replaces the one running.
    public static void colorTo(GameObject target, Hashtable args)
    {
        if (!target) return;
        var runner = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        runner.StopAllCoroutines();
        runner.StartCoroutine(runner.ColorTo(args));
    }

    IEnumerator ColorTo(Hashtable args)
    {
        float delay = Number(args, "delay", 0), time = Number(args, "time", 1);
        if (delay > 0) yield return new WaitForSeconds(delay);
        Renderer target = renderer;
        if (!target) yield break;
        Color from = target.material.color;
        Color to = new Color(Number(args, "r", from.r), Number(args, "g", from.g), Number(args, "b", from.b), Number(args, "a", from.a));
        float start = Time.time;
        while (true)
        {
            float k = time > 0 ? Mathf.Clamp01((Time.time - start) / time) : 1;
            if (target) target.material.color = Color.Lerp(from, to, k);
            if (k >= 1) yield break;
            yield return null;
        }
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;
    }
}
