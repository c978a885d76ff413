using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game in text mode: it starts the game, steps frames, hands taps and
/// touches to it and prints what is on screen. The console program and the tests both drive it.
/// What the game saves in PlayerPrefs is kept for the next run beside the account file (ACCOUNT.prefs).
/// </summary>
public class GameHost
{
    public GameHost(string accountPath)
    {
        Engine.Reset();
        PlayerPrefs.Load(Path.ChangeExtension(accountPath, ".prefs"));
        GameBootstrap.AccountPath = accountPath;
        new GameObject("GameBootstrap").AddComponent<GameBootstrap>();
        Engine.Step();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return string.Empty;
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "open":
                return Open(arg);
            case "click":
                return Click(arg);
            case "touch":
                Input.SetTouches(arg == "ended" ? TouchPhase.Ended : TouchPhase.Began);
                Engine.Step();
                return string.Empty;
            case "step":
                Engine.Step(arg.Length == 0 ? 1 : int.Parse(arg));
                return string.Empty;
            case "show":
                return Show(arg);
            default:
                return "unknown command: " + parts[0] + "\n";
        }
    }

    public string Open(string target)
    {
        if (Enum.IsDefined(typeof(UIActiveState), target))
        {
            Singleton<UIMainManager>.Instance.ChangePanelLoad((UIActiveState)Enum.Parse(typeof(UIActiveState), target));
            Engine.Step();
            return string.Empty;
        }
        GameObject prefab = Resources.Load(target) as GameObject;
        if (prefab == null)
            return "nothing to open: " + target + "\n";
        UnityEngine.Object.Instantiate(prefab);
        Engine.Step();
        return string.Empty;
    }

    public string Click(string path)
    {
        GameObject target = Find(path);
        if (target == null)
            return "not found: " + path + "\n";
        if (!UICamera.Click(target))
            return "cannot be clicked: " + path + "\n";
        Engine.Step();
        return string.Empty;
    }

    /// <summary>
    /// The active object at a path of names from a root, "/" between them; "Name#N" is the Nth
    /// (from 0) active child of that name, for rows that share one.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Trim('/').Split('/');
        foreach (GameObject root in Engine.Roots())
        {
            if (root.name != names[0] || !root.activeInHierarchy)
                continue;
            Transform t = root.transform;
            for (int i = 1; i < names.Length && t != null; i++)
                t = Child(t, names[i]);
            if (t != null)
                return t.gameObject;
        }
        return null;
    }

    private static Transform Child(Transform parent, string name)
    {
        int hash = name.LastIndexOf('#');
        int index = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0;
        if (hash > 0)
            name = name.Substring(0, hash);
        foreach (Transform child in parent)
        {
            if (child.name == name && child.gameObject.activeSelf && index-- == 0)
                return child;
        }
        return null;
    }

    public string Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        if (path.Length > 0)
        {
            GameObject go = Find(path);
            if (go == null)
                return "not found: " + path + "\n";
            Print(go, 0, sb);
        }
        else
        {
            foreach (GameObject root in Engine.Roots())
            {
                if (root.activeInHierarchy)
                    Print(root, 0, sb);
            }
        }
        return sb.ToString();
    }

    /// <summary>Half the screen the host shows, in UI units about the UI camera: 1136 by 640, as NGUI's root scales it.</summary>
    private static readonly Vector2 HalfScreen = new Vector2(568f, 320f);

    /// <summary>True when go lies outside the view of the UI camera above it that draws its layer (a button slid off the screen).</summary>
    private static bool Away(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Camera camera = t.GetComponent<Camera>();
            if (camera == null)
                continue;
            if ((camera.cullingMask & (1 << go.layer)) == 0)
                return false;
            Vector3 p = t.InverseTransformPoint(go.transform.position);
            return Mathf.Abs(p.x) > HalfScreen.x || Mathf.Abs(p.y) > HalfScreen.y;
        }
        return false;
    }

    private static void Print(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && label.enabled)
            sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled)
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        SkinnedMeshRenderer model = go.GetComponent<SkinnedMeshRenderer>();
        if (model != null && model.sharedMesh != null)
            sb.Append(" <").Append(model.sharedMesh.vertexCount).Append(" vertices: ").Append(string.Join(", ", Array.ConvertAll(model.sharedMaterials, m => m.name))).Append('>');
        Animation motion = go.GetComponent<Animation>();
        if (motion != null && motion.Playing != null)
            sb.Append(" {").Append(motion.Playing).Append('}');
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
            sb.Append(" (off)");
        if (collider != null && Away(go))
            sb.Append(" (away)");
        sb.Append('\n');
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
                Print(child.gameObject, depth + 1, sb);
        }
    }
}
