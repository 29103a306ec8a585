// Stand-in for iTween (the tweening asset): each tween applies its end value at once, then sends its onupdate and oncomplete messages.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public static partial class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = IsLocal(args);
        Vector3 v = End(args, "position", local ? t.localPosition : t.position, p => local ? p.localPosition : p.position);
        if (local)
        {
            t.localPosition = v;
        }
        else
        {
            t.position = v;
        }
        Complete(target, args, args["onupdateparams"]);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = IsLocal(args);
        Vector3 v = End(args, "rotation", local ? t.localEulerAngles : t.eulerAngles, p => local ? p.localEulerAngles : p.eulerAngles);
        if (local)
        {
            t.localEulerAngles = v;
        }
        else
        {
            t.eulerAngles = v;
        }
        Complete(target, args, args["onupdateparams"]);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        t.localScale = End(args, "scale", t.localScale, p => p.localScale);
        Complete(target, args, args["onupdateparams"]);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Complete(target, args, args["onupdateparams"]);
    }

    public static void ShakeScale(GameObject target, Hashtable args)
    {
        Complete(target, args, args["onupdateparams"]);
    }

    /// <summary>
    /// Sends the "to" value once as the onupdate value, whereas iTween's ValueTo sends a series of
    /// values ending on "to".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Complete(target, args, args["to"]);
    }

    /// <summary>
    /// Empty body: every tween here has already finished when its call returns. iTween's Stop
    /// removes tweens that are still running.
    /// </summary>
    public static void Stop()
    {
    }

    public static void StopByName(string name)
    {
    }

    static bool IsLocal(Hashtable args)
    {
        return args["islocal"] is bool && (bool)args["islocal"];
    }

    static Vector3 End(Hashtable args, string key, Vector3 current, Func<Transform, Vector3> fromTransform)
    {
        Vector3 v = args[key] is Transform ? fromTransform((Transform)args[key]) : args[key] is Vector3 ? (Vector3)args[key] : current;
        v.x = args.ContainsKey("x") ? Convert.ToSingle(args["x"], CultureInfo.InvariantCulture) : v.x;
        v.y = args.ContainsKey("y") ? Convert.ToSingle(args["y"], CultureInfo.InvariantCulture) : v.y;
        v.z = args.ContainsKey("z") ? Convert.ToSingle(args["z"], CultureInfo.InvariantCulture) : v.z;
        return v;
    }

    static void Complete(GameObject target, Hashtable args, object updateValue)
    {
        if (args["onupdate"] is string)
        {
            Engine.Send(args["onupdatetarget"] as GameObject ?? target, (string)args["onupdate"], updateValue);
        }
        if (args["oncomplete"] is string)
        {
            Engine.Send(args["oncompletetarget"] as GameObject ?? target, (string)args["oncomplete"], args["oncompleteparams"]);
        }
    }
}
