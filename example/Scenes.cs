/*
 * Registers a builder for each of the Preloader, MainMenu and Game scenes, which SceneManager runs
 * when that scene loads. Build first creates one GameObject for each carrier and adds its
 * components. Fill then gives every public field of each carried component a value. Object and
 * component fields come from Named, which makes one object per field name in a scene and shares it
 * among all fields with that name; arrays, clips, curves and a few named numbers get fixed values.
 * Named and Fill use the objects and carried state that Build resets, so they only work inside a
 * Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The three scenes, built as their inspectors would fill them: one object per field name in a
/// scene, shared by every component that names it.
/// </summary>
public static class Scenes
{
    // What a screen shows first; every other object starts inactive.
    static readonly string[] shownFirst = { "character", "level1_10Panel", "nextButton", "crossHair", "uiCanvas", "gamePlayPanel" };

    /// <summary>
    /// Maps each name to its object for the scene being built; Build replaces it, so names are
    /// shared only within one scene.
    /// </summary>
    static Dictionary<string, GameObject> objects;
    /// <summary>
    /// The carriers' components, which Fill searches first for a component field before it falls
    /// back to an object named after the field.
    /// </summary>
    static List<Component> carried;

    public static void Register()
    {
        // Each builder runs inside LoadPending while building is set, so no Awake or OnEnable
        // fires until every field has been filled.
        SceneManager.builders["Preloader"] = () => Build(
            ("Preloader", new[] { typeof(Preloader) }),
            ("TargetFrame", new[] { typeof(TargetFrame) }),
            ("Spinner", new[] { typeof(Rotate) }));

        SceneManager.builders["MainMenu"] = () => Build(
            ("BackgroundMusic", new[] { typeof(AudioSource) }),
            ("MusicController", new[] { typeof(MusicController), typeof(AudioSource) }),
            ("IAPManager", new[] { typeof(IAPManager) }),
            ("MainMenuManager", new[] { typeof(MainMenuManager) }),
            ("levelSelectionPanel", new[] { typeof(LevelSelectionManager) }),
            ("missionSelectionPanel", new[] { typeof(MissionSelectionManager) }),
            ("weaponShopPanel", new[] { typeof(WeaponShopManager) }),
            ("weaponUpgradePanel", new[] { typeof(WeaponUpgradeManager) }),
            ("spinWheelPanel", new[] { typeof(SpinWheelManager) }),
            ("loadingPanel", new[] { typeof(LoadingManager) }));

        SceneManager.builders["Game"] = () =>
        {
            Build(
                ("GameManager", new[] { typeof(GameManager) }),
                ("Player", new[] { typeof(FPSPlayer), typeof(PlayerWeapons) }),
                ("GamePlayController", new[] { typeof(GamePlayController) }),
                ("LevelCompleteParticles", new[] { typeof(ParticleSystem), typeof(UnScaledTime) }));
            // Runs after Build, so levelCompletePanel already exists if some filled field named
            // it; otherwise the lookup throws. As the panel's child, the particles are active only
            // while the panel is.
            objects["LevelCompleteParticles"].transform.parent = objects["levelCompletePanel"].transform;
        };
    }

    static void Build(params (string name, Type[] components)[] carriers)
    {
        objects = new Dictionary<string, GameObject>();
        carried = new List<Component>();
        foreach ((string name, Type[] components) in carriers)
        {
            GameObject go = Named(name);
            // Overrides Named's shownFirst choice for carriers: levelSelectionPanel starts
            // inactive and MusicController starts active.
            go.SetActive(!name.EndsWith("Panel"));
            carried.AddRange(components.Select(go.AddComponent));
        }
        // Fill runs only after all carriers exist, so a component field can resolve to a component
        // of a carrier listed later.
        carried.ForEach(Fill);
    }

    static GameObject Named(string name)
    {
        if (!objects.TryGetValue(name, out GameObject go))
        {
            objects[name] = go = new GameObject(name);
            // A name not in shownFirst, such as levelCompletePanel, starts inactive.
            go.SetActive(shownFirst.Contains(name));
        }
        return go;
    }

    static void Fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            object value = null;
            // Fields marked HideInInspector keep their initializer value.
            if (field.IsDefined(typeof(HideInInspector)))
            {
                continue;
            }
            else if (type == typeof(GameObject))
            {
                value = Named(field.Name);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // A component the scene carries (the Player's), else an object of the field's name.
                value = carried.FirstOrDefault(type.IsInstanceOfType) ?? Named(field.Name).GetComponent(type) ?? Named(field.Name).AddComponent(type);
            }
            else if (type == typeof(AudioClip))
            {
                // The clip is named after the field, so a played sound prints as that field's
                // name.
                value = new AudioClip { name = field.Name };
            }
            else if (type.IsArray)
            {
                value = Items(field.Name, type.GetElementType());
            }
            else if (type == typeof(List<int>))
            {
                // Every List<int> field gets the numbers 1 to 8.
                value = Enumerable.Range(1, 8).ToList();
            }
            else if (type == typeof(AnimationCurve))
            {
                value = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            }
            else if (field.Name == "rate")
            {
                value = 60;
            }
            else if (field.Name == "speed")
            {
                value = 10;
            }
            // Any other type, such as strings, bools and most numbers, keeps its initializer
            // value.
            if (value != null)
            {
                field.SetValue(component, value);
            }
        }
    }

    // 30 objects named field[0] to field[29], each GameObject at its own position; each of the
    // levels has a LockImage (hidden on level 1, which is always open) and three StarFilled children.
    static Array Items(string name, Type element)
    {
        Array array = Array.CreateInstance(element, 30);
        for (int i = 0; i < 30; i++)
        {
            string itemName = name + "[" + i + "]";
            if (element != typeof(GameObject))
            {
                UnityEngine.Object item = (UnityEngine.Object)Activator.CreateInstance(element);
                item.name = itemName;
                array.SetValue(item, i);
                continue;
            }
            GameObject go = Named(itemName);
            // The x position equals the index, so field[3] sits at x = 3.
            go.transform.position = new Vector3(i, 0, 0);
            array.SetValue(go, i);
            if (name == "levels")
            {
                // Since i > 0, the lock is shown on levels[1] to levels[29] and hidden on
                // levels[0].
                Child(go, "LockImage", i > 0);
                Child(go, "StarFilled-1", false);
                Child(go, "StarFilled-2", false);
                Child(go, "StarFilled-3", false);
            }
        }
        return array;
    }

    static void Child(GameObject parent, string name, bool active)
    {
        // Children are created directly, not through Named, so they are not in objects and no
        // field can resolve to them.
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
    }
}
