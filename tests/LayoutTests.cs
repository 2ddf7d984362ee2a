/*
 * Uses reflection to check that the scene wires up every public reference field on the game's
 * MonoBehaviours, including inactive ones. It then opens every GUIWindow and runs a tenth of a
 * second, expecting no logged exception.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LayoutTests
{
    [Fact]
    public void MainSceneSetsEveryFieldAndEveryWindowOpens()
    {
        using var game = new Game();
        // Only fields declared in the game assembly are checked. Value types and HideInInspector
        // fields are skipped, and an array counts as unset when it is empty or holds a null.
        var unset = Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)).Where(c => c.GetType().Assembly == typeof(MainController).Assembly)
            .SelectMany(c => c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.DeclaringType.Assembly == c.GetType().Assembly && !f.FieldType.IsValueType && f.GetCustomAttribute<HideInInspector>() == null)
                .Where(f => f.GetValue(c) == null || f.GetValue(c) is Array a && (a.Length == 0 || a.Cast<object>().Contains(null)))
                .Select(f => c.GetType().Name + "." + f.Name)).ToList();
        // ActionFood.candyPlace is the one field the scene is expected to leave empty.
        Assert.Equal(new[] { "ActionFood.candyPlace" }, unset);
        foreach (var window in Resources.FindObjectsOfTypeAll(typeof(GUIWindow)).Cast<GUIWindow>()) window.Open();
        // The player tags thrown exceptions with [exception] in its output.
        Assert.DoesNotContain("[exception]", game.Run("wait 0.1"));
    }
}
