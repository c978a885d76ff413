using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game in text mode: it starts the game, steps frames, hands taps and
/// touches to it and prints what is on screen. The console program and the tests both drive it.
/// </summary>
public class GameHost
{
    public GameHost(string accountPath)
    {
        Engine.Reset();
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
            Singleton<UIMainManager>.Instance.ChangePanelLaod((UIActiveState)Enum.Parse(typeof(UIActiveState), target));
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

    /// <summary>The active object at a path of names from a root, "/" between them.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Trim('/').Split(new[] { '/' }, 2);
        foreach (GameObject root in Engine.Roots())
        {
            if (root.name != names[0] || !root.activeInHierarchy)
                continue;
            Transform t = names.Length == 1 ? root.transform : root.transform.Find(names[1]);
            if (t != null && t.gameObject.activeInHierarchy)
                return t.gameObject;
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
        sb.Append('\n');
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
                Print(child.gameObject, depth + 1, sb);
        }
    }
}
