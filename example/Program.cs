// The host's part: builds the game's three scenes from the project's own components, with the
// fields set as the scenes' data would set them and blank placeholder art, then plays an input script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    const int ItemLayer = 8;
    static readonly List<GameObject> built = new List<GameObject>();
    static readonly Vector3[] starts = { new Vector3(-4, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 0, 4), new Vector3(0, 0, -4) };
    static readonly Vector3[] itemSpots = { new Vector3(-2, 0, 0), new Vector3(2, 0, 3), new Vector3(-2, 0, -3) };

    public static void Register()
    {
        SceneManager.builders["title"] = Title;
        SceneManager.builders["CharacterSelectScene"] = CharacterSelect;
        SceneManager.builders["Stage"] = Stage;
    }

    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = position;
        g.transform.localRotation = Quaternion.identity;
        built.Add(g);
        return g;
    }

    static void Set(object target, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            var field = target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
    }

    public static GameObject Find(string name) => built.First(g => g.name == name);

    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static void Title()
    {
        built.Clear();
        var overlook = Make("overlook", new Vector3(0, 5, -10));
        overlook.AddComponent<title>().overlook = overlook.AddComponent<Camera>();
    }

    static void CharacterSelect()
    {
        built.Clear();
        var finder = Make("ControllerFinder").AddComponent<ControllerFinder>();
        var join = new GameObject[4];
        var away = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            join[i] = Make("JoinUI" + (i + 1));
            join[i].SetActive(false);
            away[i] = Make("AwayUI" + (i + 1));
        }
        Set(finder, "JoinUI", join, "AwayUI", away);
        Make("SceneChange").AddComponent<CharacterselectSceneChange>();
    }

    static void Stage()
    {
        built.Clear();
        var infos = new PlayerInfo[4];
        var active = Make("PlayerActive").AddComponent<PlayerActive>();
        for (int i = 0; i < 4; i++)
        {
            var name = "Player" + (i + 1);
            var player = Make(name, starts[i]);
            player.tag = "Player";
            player.transform.forward = -starts[i];
            player.SetActive(false);
            var info = infos[i] = player.AddComponent<PlayerInfo>();
            Set(info, "whitchPlayer", (PlayerList)i, "lifePoint", 3);
            var input = player.AddComponent<ControllerInput>();
            Set(input, "playerInfo", info);
            var body = player.AddComponent<Rigidbody>();
            player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            var animator = player.AddComponent<Animator>();
            animator.Play("Idle");
            var swing = player.AddComponent<AudioSource>();
            swing.clip = Clip("swing", 0.3f);
            var mesh = player.AddComponent<SkinnedMeshRenderer>();
            Set(player.AddComponent<Move>(), "input", input, "moveSpeed", 0.1f, "rotationSpeed", 0.5f, "rigidbody", body, "animator", animator);
            var pickUp = player.AddComponent<PickUpItem>();
            var arm = Make(name + "Arm", new Vector3(0, 1, 0.5f), player.transform);
            Set(pickUp, "input", input, "pickupMask", (LayerMask)(1 << ItemLayer), "pickupRadius", 1.5f, "pickupAngle", 45f, "armPosition", arm.transform);
            Set(player.AddComponent<ThrowItem>(), "playerInfo", info, "pickUpItem", pickUp, "animator", animator, "swingSource", swing, "throwPower", 0.4f);
            var lifePoint = Make(name + "LP");
            var hp = lifePoint.AddComponent<PlayerHp>();
            hp.hearts = Enumerable.Range(1, 3).Select(n => Make(name + "Heart" + n, default, lifePoint.transform)).ToArray();
            Set(player.AddComponent<Damage>(), "playerInfo", info, "playerHp", hp, "animator", animator, "meshRenderer", mesh);
            Set(active, name, info, name + "LP", lifePoint);
        }
        for (int i = 0; i < itemSpots.Length; i++)
        {
            var item = Make("Item" + (i + 1), itemSpots[i]);
            item.layer = ItemLayer;
            item.AddComponent<Rigidbody>();
            item.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            var curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
            Set(item.AddComponent<ItemMove>(), "moveLerp", curve, "movetime", 1f);
            item.AddComponent<Item>();
            item.AddComponent<Attack>();
        }
        for (int i = 0; i < 4; i++)
        {
            var side = i % 2 == 0 ? 7 : -7;
            var wall = Make("Wall" + (i + 1), i < 2 ? new Vector3(side, 0, 0) : new Vector3(0, 0, side));
            wall.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(1, 4, 15) : new Vector3(15, 4, 1);
        }
        var result = Make("GameResultManager").AddComponent<GameResultManager>();
        result.victory = Make("Victory");
        result.victory.SetActive(false);
        result.audioSources = new[] { result.gameObject.AddComponent<AudioSource>(), result.gameObject.AddComponent<AudioSource>() };
        result.audioSources[0].clip = Clip("fanfare", 2);
        result.audioSources[1].clip = Clip("theme", 4);
        result.playerInfos = infos;
    }

    public static void Run(int frames, params string[] inputs)
    {
        UnityEngine.Input.held.Clear();
        UnityEngine.Input.axes.Clear();
        foreach (var word in inputs)
        {
            var axis = word.Split('=');
            if (axis.Length == 2)
            {
                UnityEngine.Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else if (word == "click")
            {
                UnityEngine.Object.FindObjectOfType<title>()?.OnClick();
            }
            else
            {
                UnityEngine.Input.held.Add(word);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
    }

    static string Describe(GameObject g)
    {
        var text = $"{g.name} active={g.activeSelf} at {g.transform.position} yaw={g.transform.localEulerAngles.y:0}";
        foreach (var component in g.GetComponents<Component>())
        {
            text += component switch
            {
                PlayerInfo info => $" lives={info.GetLifePoint()} dead={info.isDead}",
                Animator animator => " " + new[] { "Idle", "Run", "Hit" }.FirstOrDefault(s => animator.GetCurrentAnimatorStateInfo(0).IsName(s)),
                Item item => $" {item.GetState()} owner={item.GetControllPlayer()}",
                Renderer renderer => $" shown={renderer.enabled}",
                AudioSource audio => $" {audio.clip.name}={(audio.isPlaying ? "playing" : "quiet")}",
                PlayerHp hp => $" hearts={hp.hearts.Count(h => h)}",
                ControllerFinder finder => " joined=" + string.Join(",", finder.GetJoinPlayerList()),
                _ => "",
            };
        }
        return text;
    }

    public static void Play(TextReader script, TextWriter output)
    {
        var shown = new Dictionary<GameObject, string>();
        string scene = null;
        for (string line; (line = script.ReadLine()) != null;)
        {
            var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Run(int.Parse(words[0]), words.Skip(1).ToArray());
            output.WriteLine($"frame {Time.frameCount}");
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                output.WriteLine("scene " + scene);
            }
            foreach (var g in built.Where(g => g))
            {
                var text = Describe(g);
                if (!shown.TryGetValue(g, out var old) || old != text)
                {
                    output.WriteLine("  " + (shown[g] = text));
                }
            }
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene("title");
        Engine.RunFrame();
        Scenes.Play(args.Length > 0 ? File.OpenText(args[0]) : Console.In, Console.Out);
    }
}
