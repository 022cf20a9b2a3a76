// Stand-in for UnityEngine's rendering types: Camera, renderers, Material, Sprite, textures, ParticleSystem, Animator, RenderSettings (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Material : Object { internal Material(string name) { this.name = name; } }
    public class Sprite : Object { internal Sprite(string name) { this.name = name; } }
    [Serializable] public class AnimationCurve { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public enum TextureFormat { RGB24 = 3 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        /// <summary>
        /// In this stub ReadPixels and Apply do nothing, so the texture holds no pixel data.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material material
        {
            // This stub returns the shared material itself, while Unity's getter gives the
            // renderer its own copy.
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color { get; set; } = Color.white; }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public class ParticleSystem : Component
    {
        bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) => playing = false;
        internal override void Activated(bool on) => playing = on && playOnAwake;
        public MainModule main => new MainModule(this);
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) => this.ps = ps;
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal string state;
        public void Play(string stateName) => state = stateName;
    }

    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreCull, onPreRender;
        public static Camera main => Engine.MainCamera();
        public float fieldOfView { get; set; } = 60;
        public float farClipPlane { get; set; } = 1000;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() { }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1);
    }
}
