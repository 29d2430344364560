// The start: does Unity's part (builds the scenes, fills serialized fields, runs frames, turns commands into keys and clicks, prints the screen).
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Help = "commands: press KEY; hold KEYS FRAMES; wait FRAMES; click BUTTON";
    static List<(string Label, GameObject[] Panels, Action Act)> buttons = [];
    /// <summary>
    /// The shop panel's text; Show reads it and, through the panel's RectTransform, the panel's
    /// anchored x.
    /// </summary>
    static TextMeshProUGUI coins;

    public static void Main()
    {
        // Engine.Load calls this after clearing the scene, so it must be set before the first
        // LoadScene; each later scene change rebuilds the objects and the buttons through it.
        Engine.Build = Build;
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Show());
        while (Application.isPlaying && Console.ReadLine() is { } line) Console.WriteLine(Run(line));
    }

    static string Run(string line)
    {
        var w = line.Split(' ');
        var n = 0;
        if (w[0] == "click")
        {
            // A label must equal all the words after click, and every panel of the button must be
            // active; with no match Find gives the default tuple, whose null Act leaves n at 0, so
            // no frame runs and only the screen is printed.
            var b = buttons.Find(b => b.Label == string.Join(' ', w[1..]) && b.Panels.All(p => p.activeSelf));
            if (b.Act != null) n = 1;
            b.Act?.Invoke();
        }
        else if (w[0] == "press" && w.Length == 2 && Enum.TryParse(w[1], out KeyCode key))
        {
            // Engine.Frame empties Down at its end, so the key is down for exactly this one frame.
            Input.Down.Add(key);
            n = 1;
        }
        else if (w[0] == "hold" && w.Length == 3 && int.TryParse(w[2], out n) && w[1].Split('+').All(k => Enum.TryParse<KeyCode>(k, out _)))
            Input.Held.UnionWith(w[1].Split('+').Select(Enum.Parse<KeyCode>));
        else if (w[0] != "wait" || w.Length != 2 || !int.TryParse(w[1], out n))
            return Help;
        while (n-- > 0) Engine.Frame();
        // Held keys last only for this command's frames: hold RightArrow+UpArrow 3 keeps both keys
        // down for three frames, and a count of 0 or less runs no frame.
        Input.Held.Clear();
        return Show();
    }

    static string Show()
    {
        // In the menu scene no object is tagged Player, so the first part is dropped and coins,
        // set only by the game scene's Build, is not read.
        var player = Engine.Objects.FirstOrDefault(o => o.tag == "Player");
        var p = player?.transform.position ?? default;
        return (player == null ? "" : $"{player.name} at ({p.x:F2}, {p.y:F2}) facing {(player.transform.rotation.y != 0 ? "left" : "right")}, {player.components.OfType<Animator>().First().state}; coins {coins.text}; shop panel at x {((RectTransform)coins.transform).anchoredPosition.x}; ")
            + $"shown: {string.Join(", ", Engine.Objects.Where(o => o.activeSelf && o.transform is RectTransform).Select(o => o.name))}; buttons: {string.Join(", ", buttons.Where(b => b.Panels.All(p => p.activeSelf)).Select(b => b.Label))}";
    }

    static void Build(string scene)
    {
        // The buttons close over the previous scene's objects.
        buttons.Clear();
        if (scene == "Menu")
        {
            var menu = new MainMenu();
            var panel = Ui("Menu", true, menu);
            buttons.Add(("Play", [panel], () => menu.ChangeScene("Game")));
            buttons.Add(("Quit", [panel], menu.ExitGame));
            return;
        }
        Add(new GameObject("Camera", new Camera()) { tag = "MainCamera" }).transform.position = new Vector3(0, 0, -10);
        var player = Add(Character("Rogue"));
        var pauseMenu = new MainMenu();
        var pause = Ui("Pause", false, pauseMenu);
        var inventoryCoins = new TextMeshProUGUI();
        var inventory = Ui("Inventory", false, inventoryCoins);
        var shop = Ui("Shop", false, coins = new TextMeshProUGUI());
        var dialog = Ui("Dialog", false);
        var greeter = new AudioSource();
        // This is the only trigger collider built here; against the Rogue's default 1x1 box,
        // Overlap holds while |x - 4| * 2 < 3 and |y| * 2 < 3, so for x strictly between 2.5 and
        // 5.5.
        Add(new GameObject("Shopkeeper", new BoxCollider2D { isTrigger = true, size = new(2, 2) }, greeter, Wire(new ShopOwner(), ("shopperSound", new AudioClip("Greeting")), ("audioSource", greeter), ("dialogBox", dialog), ("inventoryUI", inventory), ("shopUI", shop)))).transform.position = new Vector3(4, 0);
        var speaker = new AudioSource();
        // The names must match fields declared on GameManager exactly, PLayerTransform included,
        // or Wire throws.
        var manager = Wire(new GameManager(), ("shopperSounds", new[] { new AudioClip("Sale"), new AudioClip("Purchase") }), ("audioSource", speaker), ("coinsTextInventory", inventoryCoins), ("coinsTextShop", coins), ("ShopPanel", shop.transform),
            ("Player", player), ("PLayerTransform", player.transform), ("pauseMenu", pause), ("inventoryUI", inventory), ("shopUI", shop));
        Add(new GameObject("GameManager", speaker, manager));
        buttons.Add(("Main menu", [pause], () => pauseMenu.ChangeScene("Menu")));
        buttons.Add(("Quit", [pause], pauseMenu.ExitGame));
        foreach (var (name, item) in new[] { ("Knight", new Items { Price = 250 }), ("Wizard", new Items { Price = 400 }) })
        {
            // Built but not added to Engine.Objects, so it gets no frames and Show cannot find it.
            var outfit = Character(name);
            var entry = Ui(name, true);
            buttons.Add(($"Buy {name}", [shop], () => manager.Buy(item.Price)));
            buttons.Add(($"Sell {name}", [shop, entry], () => manager.Sell(entry)));
            buttons.Add(($"Equip {name}", [inventory], () => manager.Equip(outfit)));
        }
    }

    static GameObject Character(string name)
    {
        var body = new Rigidbody2D();
        var animator = new Animator();
        var box = new BoxCollider2D();
        return new GameObject(name, body, animator, box, Wire(new CharacterController(), ("rb", body), ("animator", animator), ("CharacterCollider", box))) { tag = "Player" };
    }

    /// <summary>
    /// With the RectTransform in parts, GameObject adds no plain Transform, so transform is this
    /// RectTransform, which Show uses to list panels.
    /// </summary>
    static GameObject Ui(string name, bool shown, params Component[] parts) => Add(new GameObject(name, [new RectTransform(), .. parts]), shown);

    static GameObject Add(GameObject obj, bool shown = true)
    {
        obj.SetActive(shown);
        Engine.Objects.Add(obj);
        return obj;
    }

    static T Wire<T>(T script, params (string Field, object Value)[] fields)
    {
        // GetField with these flags skips public fields and private ones of base classes; a name
        // it cannot find gives null and so a NullReferenceException, and each value must already
        // be of the field's type.
        foreach (var (field, value) in fields) typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }
}
