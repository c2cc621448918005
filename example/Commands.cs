// The commands that play the loaded scene in 1/60 s frames; after each one, every watched value
// that changed is printed. The list is in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    static Dictionary<string, string> last = new Dictionary<string, string>();

    public static void Run(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try { Do(a); }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        Dictionary<string, string> now = Watched();
        foreach (KeyValuePair<string, string> kv in now)
            if (!last.TryGetValue(kv.Key, out string old) || old != kv.Value) Console.WriteLine("  " + kv.Key + " = " + kv.Value);
        last = now;
        Console.Out.Flush();
    }

    static void Do(string[] a)
    {
        switch (a[0])
        {
            case "key": Press((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
            case "click": Press(KeyCode.Mouse0); break;
            case "hold": Input.SetKey(KeyCode.Mouse0, true); Frames(1); break;
            case "release": Input.SetKey(KeyCode.Mouse0, false); Frames(1); break;
            case "mouse": Input.SetAxis("Mouse X", F(a[1])); Input.SetAxis("Mouse Y", F(a[2])); Frames(1); break;
            case "walk":
                for (int i = 0; i < Count(a[3]) && !Host.QuitRequested; i++)
                {
                    Input.SetAxis("Horizontal", F(a[1]));
                    Input.SetAxis("Vertical", F(a[2]));
                    Host.Frame();
                }
                break;
            case "wait": Frames(Count(a[1])); break;
            case "aim": Aim(Find(Name(a, 0))); break;
            case "call": Call(Find(Name(a, 1)), a[a.Length - 1]); Frames(2); break;
            case "slide": Slide(Find(Name(a, 1)), F(a[a.Length - 1])); Frames(2); break;
            case "show": Show(Find(Name(a, 0))); break;
            case "list":
                foreach (GameObject o in Host.Objects)
                    Console.WriteLine(Key(o) + (o.activeSelf ? "" : " (inactive)") + ": " + string.Join(", ", o.Components.Select(c => c.GetType().Name)));
                break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    /// <summary>An object name may hold spaces ("Main Camera"); it runs up to the last arguments.</summary>
    static string Name(string[] a, int after) => string.Join(" ", a.Skip(1).Take(a.Length - 1 - after));
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static int Count(string seconds) => Math.Max(1, (int)Math.Round(F(seconds) * 60));

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>Down this frame, up the next.</summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    /// <summary>An object of the loaded scene by its name or its parent/name key.</summary>
    public static GameObject Find(string name) =>
        Host.Objects.FirstOrDefault(o => o.name == name || Key(o) == name) ?? throw new ArgumentException("no object " + name);

    static string Key(GameObject o) =>
        Host.Objects.Count(x => x.name == o.name) > 1 && o.transform.parent != null ? o.transform.parent.name + "/" + o.name : o.name;

    /// <summary>Turns through PlayerController's mouse look until the centre ray points at the target.</summary>
    static void Aim(GameObject target)
    {
        PlayerController player = Host.Objects.Select(o => o.GetComponent<PlayerController>()).First(p => p != null);
        Collider collider = target.GetComponent<Collider>();
        Vector3 goal = collider != null ? collider.bounds.center : target.transform.position;
        for (int i = 0; i < 10 && !Host.QuitRequested; i++)
        {
            Vector3 d = goal - player.playerCamera.position;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            float dYaw = Mathf.DeltaAngle(player.transform.eulerAngles.y, yaw);
            float dPitch = Mathf.DeltaAngle(player.playerCamera.localEulerAngles.x, pitch);
            if (Mathf.Abs(dYaw) < 0.01f && Mathf.Abs(dPitch) < 0.01f) break;
            Input.SetAxis("Mouse X", dYaw / SettingsManager.MouseSensitivity);
            Input.SetAxis("Mouse Y", -dPitch / SettingsManager.MouseSensitivity);
            Host.Frame();
        }
        bool hit = Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit h, 100f);
        Console.WriteLine("aim: centre ray hits " + (hit ? h.collider.name + " at " + h.distance.ToString("0.00", CultureInfo.InvariantCulture) + " m" : "nothing"));
    }

    /// <summary>A public method, as a UI Button's OnClick invokes it.</summary>
    static void Call(GameObject o, string method)
    {
        foreach (Component c in o.Components)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (m == null) continue;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Host.Report(c, e.InnerException); }
            return;
        }
        throw new ArgumentException(o.name + " has no method " + method);
    }

    static void Slide(GameObject o, float value)
    {
        if (o.GetComponent<Slider>() is Slider s) s.value = value;
        else o.GetComponent<TMP_Dropdown>().value = (int)value;
    }

    static void Show(GameObject o)
    {
        Renderer r = o.GetComponent<Renderer>();
        Console.WriteLine(Key(o) + ": active " + o.activeSelf + " (in hierarchy " + o.activeInHierarchy + "), position " + o.transform.position
            + ", euler " + o.transform.eulerAngles + (r != null ? ", material " + r.material : ""));
    }

    static string N(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);

    /// <summary>Every value the start reports when it changes.</summary>
    public static Dictionary<string, string> Watched()
    {
        var w = new Dictionary<string, string>();
        foreach (GameObject o in Host.Objects)
        {
            string k = Key(o) + ".";
            w[k + "active"] = o.activeSelf.ToString();
            foreach (Component c in o.Components)
                switch (c)
                {
                    case TMP_Text t: w[k + "text"] = "\"" + t.text.Replace("\n", "\\n") + "\""; w[k + "alpha"] = N(t.color.a); break;
                    case Renderer r: w[k + "material"] = r.material?.name; break;
                    case CanvasGroup g: w[k + "alpha"] = N(g.alpha); break;
                    case Slider s: w[k + "value"] = N(s.value); break;
                    case TMP_Dropdown d: w[k + "value"] = d.value.ToString(); break;
                    case Collider col: w[k + "collider"] = col.enabled ? "on" : "off"; break;
                    case AudioSource au: w[k + "playing"] = au.isPlaying ? au.clip?.name : "nothing"; break;
                    case PlayerController p: w[k + "controls"] = p.enabled ? "on" : "off"; w[k + "jumpHeight"] = N(p.jumpHeight); break;
                    case RotatableHandle h: w[k + "turned"] = N(h.TotalTurnedDegrees) + "°"; break;
                }
        }
        w["Time.timeScale"] = N(Time.timeScale);
        w["Cursor"] = Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden");
        w["AudioListener.volume"] = N(AudioListener.volume);
        w["MouseSensitivity"] = N(SettingsManager.MouseSensitivity);
        w["scene"] = SceneManager.GetActiveScene().name;
        return w;
    }
}
