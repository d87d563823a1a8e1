// Stand-in for iTween: there is no renderer, so a punch logs the tween it would play on its object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeInElastic, easeInOutBack }

    public static Dictionary<string, object> Hash(params object[] args)
    {
        var table = new Dictionary<string, object>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[(string)args[i]] = args[i + 1];
        return table;
    }

    public static void PunchPosition(GameObject target, Dictionary<string, object> args) => Log("PunchPosition", target, args);
    public static void PunchScale(GameObject target, Dictionary<string, object> args) => Log("PunchScale", target, args);

    static void Log(string tween, GameObject target, Dictionary<string, object> args) =>
        Debug.Log("iTween: " + tween + " " + target.name + " " + string.Join(" ", args.Select(a => a.Key + "=" + a.Value)));
}
