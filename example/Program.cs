using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Plays the rhythm level: each line of standard input is one frame's pressed keys by KeyCode name
// (A, D, LeftArrow, RightArrow; an empty line is a frame with none), and "wait S" runs S seconds
// with none. At the end it prints the score, combo and accuracy texts.
R_GameManager manager = RhythmLevel.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "wait")
        Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
    else
        Engine.Frame(Array.ConvertAll(words, Enum.Parse<KeyCode>));
}
Console.WriteLine(manager.scoreText.text);
Console.WriteLine(manager.comboText.text);
Console.WriteLine(manager.accuracyText.text);

/// <summary>
/// The rhythm level's objects as its scene holds them.
/// </summary>
public static class RhythmLevel
{
    public static R_GameManager Build()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var managerObject = new GameObject("R_GameManager");
        managerObject.SetActive(false);
        R_GameManager manager = managerObject.AddComponent<R_GameManager>();

        manager.spawnPoint = UI<RectTransform>("SpawnPoint", canvas);
        manager.laneParents = new RectTransform[4];
        manager.targetPoints = new RectTransform[4];
        manager.keyImages = new Image[4];
        manager.keyLabels = new Text[4];
        manager.keyColors = new[] { Color.red, Color.green, Color.yellow, Color.white };
        for (int i = 0; i < 4; i++)
        {
            manager.laneParents[i] = UI<RectTransform>("Lane" + i, canvas);
            manager.targetPoints[i] = UI<RectTransform>("Target" + i, canvas);
            manager.keyImages[i] = UI<Image>("Key" + i, manager.targetPoints[i]);
            manager.keyImages[i].color = manager.keyColors[i];
            manager.keyLabels[i] = UI<Text>("KeyLabel" + i, manager.keyImages[i].transform);
        }

        GameObject note = Engine.Prefab(new GameObject("Note", typeof(RectTransform)));
        note.AddComponent<Image>();
        note.AddComponent<Note>();
        manager.notePrefab = note;
        GameObject hitEffect = Engine.Prefab(new GameObject("HitEffect", typeof(RectTransform)));
        hitEffect.AddComponent<Image>();
        hitEffect.AddComponent<HitEffect>();
        manager.hitEffectPrefab = hitEffect;

        manager.scoreText = UI<Text>("Score", canvas);
        manager.comboText = UI<Text>("Combo", canvas);
        manager.accuracyText = UI<Text>("Accuracy", canvas);
        manager.judgmentParent = UI<RectTransform>("Judgment", canvas).gameObject;
        manager.judgmentText = UI<Text>("JudgmentText", manager.judgmentParent.transform);

        managerObject.SetActive(true);
        return manager;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(T));
        go.transform.SetParent(parent);
        return go.GetComponent<T>();
    }
}
