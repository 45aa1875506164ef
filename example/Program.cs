// The example: the host's part. It builds the level and plays it from typed lines (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

Level level = new Level();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    bool counted = words.Length > 0 && int.TryParse(words[0], out frames);
    if (counted)
    {
        words = words[1..];
    }
    else
    {
        frames = 1;
    }
    string[] unknown = words.Where(w => Key(w) == null && !Buttons(w).Any()).ToArray();
    if (unknown.Length > 0)
    {
        Console.WriteLine("unknown: " + string.Join(" ", unknown) + " (line skipped)");
        continue;
    }
    if (words.All(w => Key(w) != null))
    {
        level.Play(frames, words.Select(w => Key(w).Value).ToArray());
    }
    else if (counted || words.Any(w => Key(w) != null))
    {
        Console.WriteLine("keys and calls go on separate lines (line skipped)");
        continue;
    }
    else
    {
        // Each name calls that method, as a UI button's OnClick does.
        foreach (string word in words)
        {
            foreach ((MonoBehaviour behaviour, MethodInfo method) in Buttons(word))
            {
                method.Invoke(behaviour, null);
            }
        }
    }
    Console.WriteLine(level.Status());
}

// A key name such as D or Space; numbers are not keys.
KeyCode? Key(string word)
{
    return char.IsLetter(word[0]) && Enum.TryParse(word, out KeyCode key) ? key : null;
}

// The public methods of that name, with no parameters, on the level's behaviours.
IEnumerable<(MonoBehaviour, MethodInfo)> Buttons(string word)
{
    foreach (MonoBehaviour behaviour in level.behaviours)
    {
        MethodInfo method = behaviour.GetType().GetMethod(word, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        if (method != null)
        {
            yield return (behaviour, method);
        }
    }
}
