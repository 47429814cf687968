// The Unity player's part: loads "0_Start", then runs one command a line (tap, drag, key, wait, call, set, show, print), one frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class Player
{
    /// <summary>Each scene's root objects, by game class, created in this order (BData first: SaveManager's Awake reads its tables).</summary>
    public static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
    {
        ["0_Start"] = new[] { "BData", "SaveManager", "Purchaser", "GPGSMgr", "pageStart" },
        ["1_Title"] = new[] { "pageTitle" },
        ["2_Defence"] = new[] { "TouchCamera", "Shutter", "pageDefence" },
    };

    /// <summary>Prefab names whose game class is named otherwise.</summary>
    public static readonly Dictionary<string, string> prefabs = new Dictionary<string, string>
    {
        ["PopupOption"] = "pageOption",
        ["PopupHeroUpgrade"] = "PopupHeroUpgarde",
        ["PopupSuccession"] = "PopupSuccessionMsg",
        ["PopupCongratulation"] = "popupCongratulation",
        ["HeroUnit"] = "Hero",
        ["Enter"] = "Area", ["C01"] = "Area", ["C02"] = "Area", ["C03"] = "Area", ["R01"] = "Area", ["R02"] = "Area", ["R03"] = "Area",
        ["L01"] = "Area", ["L02"] = "Area", ["L03"] = "Area",
    };

    /// <summary>List and array fields that the scene fills with more than the one template element.</summary>
    public static readonly Dictionary<string, int> fieldLengths = new Dictionary<string, int>
    {
        ["pageTitle.textDiffDescLeft"] = 10,
        ["pageTitle.textDiffDescRight"] = 10,
        ["PopupDifficult.textDiffDescLeft"] = 10,
        ["PopupDifficult.textDiffDescRight"] = 10,
        ["pageTitle.ImagelanguageList"] = 5,
        ["pageTitle.listBeyondCategory_1"] = 3, ["pageTitle.listBeyondCategory_2"] = 3, ["pageTitle.listBeyondCategory_3"] = 3, ["pageTitle.listBeyondCategory_4"] = 3,
        ["pageDefence.listSkillCngItem"] = 5,
        ["PopupAttend.listItem"] = 14,
        ["PopupDic.btList"] = 9,
        ["PopupDic.goTabs"] = 9,
        ["PopupRebirthStore.listCategoryImg"] = 3,
        ["PopupRebirthStore.listDetailCateImg"] = 4,
        ["PopupBattleInfo.listMWPowerItem"] = 4,
        ["PopupBattleInfo.listMWPowerDesc"] = 4,
        ["PopupChallengeClear.btnReward"] = 4,
    };

    /// <summary>Children, by game class, that each element of a list field holds in the scene.</summary>
    public static readonly Dictionary<string, string[]> fieldChildren = new Dictionary<string, string[]>
    {
        ["pageDefence.listCardSelectItem"] = new[] { "ScrollItemCard", "ActionCard" },
        ["BanContentItem.goItemIcon"] = new[] { "DicItem" },
    };

    /// <summary>Objects beneath a scene's root, by path, and the Unity or game classes they hold.</summary>
    public static readonly Dictionary<string, string[]> sceneObjects = new Dictionary<string, string[]>
    {
        ["TouchCamera"] = new[] { "Camera" },
        ["pageDefence/ChangeCard/imgFront"] = new string[0],
        ["pageDefence/ChangeCard/BG/imgBlur"] = new string[0],
        ["pageDefence/ChangeCard/imgImage/Glow"] = new[] { "ParticleSystem", "Image", "Particles", "UISortLayer" },
        ["pageDefence/ChangeCard/imgImage/Glow/Spark"] = new[] { "ParticleSystem" },
    };

    /// <summary>Prefabs' and scene roots' own field values: the map pieces' road directions on screen (Left, Right, Up, Down; a hero leaves an entrance by its first);
    /// the camera's fit to the dungeon, one entry per column count 3..6 (field of view, x) and per row count 3..5 (y).</summary>
    public static readonly Dictionary<string, Dictionary<string, object>> prefabFields = new Dictionary<string, Dictionary<string, object>>
    {
        ["Enter"] = Roads("L"), ["C01"] = Roads("LRD"), ["C02"] = Roads("LRUD"), ["C03"] = Roads("LRU"),
        ["R01"] = Roads("LD"), ["R02"] = Roads("LUD"), ["R03"] = Roads("LU"), ["L01"] = Roads("RD"), ["L02"] = Roads("RUD"), ["L03"] = Roads("RU"),
        ["TouchCamera"] = new Dictionary<string, object>
        {
            ["horizonKey1"] = new List<int> { 52, 68, 60, 64 }, ["horizonKey2"] = new List<int> { 7, 2, 10, 10 },
            ["horizonX"] = new List<int> { 55, 15, -25, -60 }, ["verticalY"] = new List<int> { -430, -410, -460 },
        },
    };

    static Dictionary<string, object> Roads(string dirs) => new Dictionary<string, object>
    {
        ["listWayPointDir"] = dirs.Select(d => new Vector2(d == 'L' ? -1 : d == 'R' ? 1 : 0, d == 'U' ? 1 : d == 'D' ? -1 : 0)).ToList(),
    };

    static readonly Assembly game = Assembly.Load("Game");
    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
    }

    static Type AnyType(string name) => typeof(Object).Assembly.GetType("UnityEngine." + name) ?? typeof(Object).Assembly.GetType("UnityEngine.UI." + name) ?? GameType(name);

    public static Type GameType(string name) => game.GetType(name) ?? throw new ArgumentException("No game class " + name);

    /// <summary>A fresh start of the player: every object forgotten, PlayerPrefs reread, "0_Start" loaded.</summary>
    public void Start()
    {
        Engine.Reset();
        Engine.scenes = scenes.ToDictionary(p => p.Key, p => p.Value.Select(GameType).ToArray());
        Engine.prefabClassNames = prefabs;
        Engine.fieldLengths = fieldLengths;
        Engine.prefabFields = prefabFields;
        Engine.fieldChildren = fieldChildren.ToDictionary(p => p.Key, p => p.Value.Select(GameType).ToArray());
        Engine.sceneObjects = sceneObjects.ToDictionary(p => p.Key, p => p.Value.Select(AnyType).ToArray());
        Type page = GameType("UIPage");
        Engine.startsInactive = t => page.IsAssignableFrom(t);
        Engine.LoadFirstScene("0_Start");
        Engine.Frame();
    }

    public int Run(IEnumerable<string> lines)
    {
        try
        {
            Start();
            foreach (string line in lines)
            {
                Command(line);
                if (Engine.quitRequested) break;
            }
            PlayerPrefs.Save();
            return 0;
        }
        catch (Exception e)
        {
            output.Flush();
            Console.Error.WriteLine(e);
            return 1;
        }
    }

    public void Frames(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Ceiling(seconds * 30 - 0.001)); i++) Engine.Frame();
    }

    public void Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).TakeWhile(w => !w.StartsWith("#")).ToArray();
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap":
                Input.SetMouse(true, true, false);
                Engine.Frame();
                Input.SetMouse(false, false, true);
                break;
            case "drag":
                Vector3 from = Point(words[1], words[2]), to = Point(words[3], words[4]);
                for (int i = 0; i <= 5; i++)
                {
                    Input.mousePosition = Vector3.Lerp(from, to, i / 5f);
                    Input.SetMouse(i == 0, true, false);
                    Engine.Frame();
                }
                Input.SetMouse(false, false, true);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "set":
                Set(words[1], words[2]);
                break;
            case "show":
                Show();
                return;
            case "print":
                output.WriteLine(words[1] + " = " + Value(words[1]));
                return;
            default:
                throw new ArgumentException("Unknown command: " + line);
        }
        Engine.Frame();
    }

    /// <summary>Calls a public method on the Nth active object of a game class, as a button wired in the scene does, or a static one.</summary>
    public object Call(string target, params string[] args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = GameType(typeName.Split('#')[0]);
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && Takes(m.GetParameters(), args)).OrderBy(m => m.GetParameters().Length).FirstOrDefault()
            ?? throw new ArgumentException("No public method " + target + " taking " + args.Length + " arguments");
        object instance = method.IsStatic ? null : Find(typeName, type);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
            values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
        try
        {
            return method.Invoke(instance, values);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    /// <summary>Whether the arguments fit the parameters: their count, and an object argument (TYPE#N) the parameter's class.</summary>
    static bool Takes(ParameterInfo[] parameters, string[] args) =>
        parameters.Count(p => !p.IsOptional) <= args.Length && parameters.Length >= args.Length
        && args.Select((a, i) => !typeof(Component).IsAssignableFrom(parameters[i].ParameterType) || a.Contains('#') && parameters[i].ParameterType.IsAssignableFrom(AnyType(a.Split('#')[0]))).All(b => b);

    /// <summary>The Nth (from 0) active object of a game or UI class, named TYPE[#N].</summary>
    static Component Find(string name, Type type = null)
    {
        string[] parts = name.Split('#');
        type = type ?? AnyType(parts[0]);
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        Component[] found = Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType).ToArray();
        if (index >= found.Length) throw new ArgumentException("No active " + parts[0] + " #" + index);
        return found[index];
    }

    /// <summary>Sets a member of a scene object, TYPE[#N].MEMBER[.MEMBER…], as the player's drag or tap on it would (e.g. a slider's value).</summary>
    public void Set(string path, string arg)
    {
        string[] parts = path.Split('.');
        object target = Find(parts[0]);
        for (int i = 1; i < parts.Length - 1; i++) target = Get(target, Member(target.GetType(), parts[i], BindingFlags.Instance));
        MemberInfo last = Member(target.GetType(), parts[parts.Length - 1], BindingFlags.Instance);
        if (last is FieldInfo field) field.SetValue(target, Convert(arg, field.FieldType));
        else ((PropertyInfo)last).SetValue(target, Convert(arg, ((PropertyInfo)last).PropertyType));
    }

    static MemberInfo Member(Type type, string name, BindingFlags flags) =>
        type.GetMember(name, BindingFlags.Public | BindingFlags.NonPublic | flags).FirstOrDefault() ?? throw new ArgumentException("No member " + name + " on " + type.Name);

    static object Get(object target, MemberInfo member) => member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);

    static Vector3 Point(string x, string y) => new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);

    static object Convert(string arg, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(string)) return arg;
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The path of every active GameObject that holds a Text with text, and the text.</summary>
    public List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>())
            if (!string.IsNullOrEmpty(text.text)) lines.Add(PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
        return lines;
    }

    void Show()
    {
        foreach (string line in Screen()) output.WriteLine(line);
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>A static value followed through its members, e.g. GC.current.nDay.</summary>
    public static object Value(string path)
    {
        string[] parts = path.Split('.');
        object value = null;
        Type type = GameType(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            value = Get(value, Member(type, parts[i], value == null ? BindingFlags.Static : BindingFlags.Instance));
            if (value == null) return "null";
            type = value.GetType();
        }
        return value;
    }
}
