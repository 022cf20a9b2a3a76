// What the scenes' and prefabs' objects are made of: the helpers the scene builders share.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    /// <summary>
    /// Shared single instances: every Image made by Button and Img gets Blank, and every
    /// MeshRenderer made by Mesh gets Default.
    /// </summary>
    internal static readonly Sprite Blank = new Sprite("blank");
    internal static readonly Material Default = new Material("default");

    /// <summary>
    /// Parents with worldPositionStays false and only then sets localPosition, so x, y and z are
    /// relative to the parent; with no parent they are world coordinates.
    /// </summary>
    internal static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The callback runs right after AddComponent and before the component is returned, so any
    /// value a lambda captures is read at once; a null callback just adds the component.
    /// </summary>
    internal static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    internal static GameObject Ui(string name, Transform parent, float width = 100, float height = 100)
    {
        GameObject go = Go(name, parent);
        // The RectTransform is added explicitly; unset sizes default to 100 by 100.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return go;
    }

    internal static Text Label(string name, Transform parent, string text = "") => Ui(name, parent).Add<Text>(t => t.text = text);

    /// <summary>A button: an image with its label; the host's `click` stands for its OnClick.</summary>
    internal static GameObject Button(string name, Transform parent, string text = "")
    {
        GameObject go = Ui(name, parent);
        go.Add<Image>(i => i.sprite = Blank);
        // The child is always named Label; the method returns the button object itself, not its
        // Image.
        Label("Label", go.transform, text);
        return go;
    }

    internal static Image Img(string name, Transform parent) => Ui(name, parent).Add<Image>(i => i.sprite = Blank);

    internal static MeshRenderer Mesh(GameObject go) => go.Add<MeshRenderer>(r => r.material = Default);

    internal static SpriteRenderer SpriteR(GameObject go) => go.Add<SpriteRenderer>();

    internal static AudioSource Audio(GameObject go, string clip = null, bool loop = false, float length = 0.5f) =>
        go.Add<AudioSource>(a => { if (clip != null) a.clip = new AudioClip(clip, length); a.loop = loop; });

    /// <summary>Blank placeholder clips, named after their fields, for every empty AudioClip field.</summary>
    internal static T Clips<T>(T holder)
    {
        // Reflects over the static type T and its public fields only; a field that already holds a
        // clip keeps it, and each new clip takes the field's name.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.FieldType == typeof(AudioClip) && f.GetValue(holder) == null) f.SetValue(holder, new AudioClip(f.Name, 0.5f));
        return holder;
    }

    /// <summary>
    /// Spheres default to triggers, while the boxes below default to solid colliders.
    /// </summary>
    internal static SphereCollider Sphere(GameObject go, float radius, bool trigger = true) =>
        go.Add<SphereCollider>(c => { c.radius = radius; c.isTrigger = trigger; });

    internal static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) =>
        go.Add<BoxCollider>(c => { c.size = size; c.isTrigger = trigger; });

    /// <summary>
    /// Kinematic with gravity off, so forces and gravity don't move the body, and it still counts
    /// as the rigidbody side of trigger contacts.
    /// </summary>
    internal static Rigidbody Kinematic(GameObject go) => go.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
}
