// Stand-in for iTween: the value updates ease a value towards its target, and MoveTo moves a GameObject to a position
// over the given time on the frame loop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    static readonly Dictionary<GameObject, (Vector3 from, Vector3 to, float start, float time)> moves = new Dictionary<GameObject, (Vector3, Vector3, float, float)>();
    static bool hooked;

    public static Vector3 Vector3Update(Vector3 current, Vector3 target, float speed) => current + (target - current) * (speed * Time.deltaTime);
    public static Vector2 Vector2Update(Vector2 current, Vector2 target, float speed) => current + (target - current) * (speed * Time.deltaTime);

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }
    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
    /// <summary>
    /// Moves in a straight line and reads only the position and time keys; iTween itself also
    /// applies easetype (easeOutExpo by default), delay and the other keys of the hash.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (!hooked) { Host.AfterUpdate += Step; hooked = true; }
        Vector3 to = args["position"] is Transform t ? t.position : (Vector3)args["position"];
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1;
        moves[target] = (target.transform.position, to, Time.time, time);
    }
    static void Step()
    {
        foreach (var m in new List<KeyValuePair<GameObject, (Vector3 from, Vector3 to, float start, float time)>>(moves))
        {
            if (!m.Key) { moves.Remove(m.Key); continue; }
            float k = m.Value.time <= 0 ? 1 : Mathf.Clamp01((Time.time - m.Value.start) / m.Value.time);
            m.Key.transform.position = Vector3.Lerp(m.Value.from, m.Value.to, k);
            if (k >= 1) moves.Remove(m.Key);
        }
    }
    internal static void Reset() { moves.Clear(); hooked = false; }
}
