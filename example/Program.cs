using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

// Runs the game as Unity's player would: loads the menu, then reads a line of input at a time and
// prints what a player would see after it. A line is `click Play|Credits|Quit`, or
// `N KEY... mx=F my=F`: N frames of 0.02 s with those keys (W A S D Q E Escape Mouse0 Mouse1) and
// mouse axes held. Quit or the end of input ends it.
var quit = false;
Application.quitting += () => quit = true;
Scenes.Start();
Console.WriteLine(Status());
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    if (Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        Console.WriteLine(Status());
    else
        Console.WriteLine($"error: can't read '{line}'");
}

bool Run(string[] words)
{
    if (words.Length == 2 && words[0] == "click")
    {
        var menu = Object.FindObjectOfType<MainMenu>();
        Action click = menu == null ? null : words[1] switch { "Play" => menu.Button_Play, "Credits" => menu.Button_Credits, "Quit" => menu.Button_Quit, _ => null };
        click?.Invoke();
        return click != null;
    }
    if (words.Length == 0 || !int.TryParse(words[0], out var frames) || frames < 0)
        return false;
    float mouseX = 0, mouseY = 0;
    var keys = new List<KeyCode>();
    foreach (var word in words.Skip(1))
    {
        if (!(word.StartsWith("mx=") && float.TryParse(word[3..], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseX))
            && !(word.StartsWith("my=") && float.TryParse(word[3..], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseY)))
        {
            if (!Enum.GetNames<KeyCode>().Contains(word))
                return false;
            keys.Add(Enum.Parse<KeyCode>(word));
        }
    }
    for (var i = 0; i < frames && !quit; i++)
        Engine.Frame(0.02f, mouseX, mouseY, keys.ToArray());
    return true;
}

static string Status()
{
    var time = FormattableString.Invariant($"t={Time.time:F2}");
    var ship = Object.FindObjectOfType<Ship>();
    if (ship == null)
        return time + " menu";
    var stations = Object.FindObjectsOfType<Station>().Select(s => FormattableString.Invariant($"{s.Color}:{s.Health:F1}:{(s.Alive ? "alive" : "dead")}"));
    var gauges = new[] { GameColor.Red, GameColor.Green, GameColor.Blue }.Select(c => ship.GetSpecificRepairGaugeAmount(c).ToString("F0", CultureInfo.InvariantCulture));
    var sounds = AudioManager.Instance.sounds.Where(s => s.source.isPlaying).Select(s => s.name);
    var defeat = Object.FindObjectOfType<UnityEngine.UI.Text>();
    return $"{time} {(Time.timeScale == 0 ? "paused" : "running")} intro={(Object.FindObjectOfType<ScrollingText>() != null ? "on" : "off")}"
        + $" ship={ship.transform.position} rot={ship.transform.rotation.eulerAngles} color={ship.RepairGaugeColor} gauges={string.Join("/", gauges)}"
        + $" ray={(ship.isRepairing ? "on" : "off")} bullets={Object.FindObjectsOfType<Bullet>().Length} enemies={Object.FindObjectsOfType<Enemy>().Length}"
        + $" stations={string.Join(",", stations)} sounds={string.Join(",", sounds)}" + (defeat == null ? "" : $" defeat=\"{defeat.text}\"");
}
