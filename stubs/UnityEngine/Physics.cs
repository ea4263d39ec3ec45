// Stand-in for the Unity engine: physics, animation, particles and audio; members keep their state, nothing is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public enum RigidbodyInterpolation2D { None, Interpolate }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void Sleep() => velocity = Vector2.zero;
        public void WakeUp() { }
    }
    public struct RaycastHit { public Collider collider { get; set; } }
    /// <summary>
    /// Always returns an empty array, whereas Unity's RaycastAll returns a hit for every collider
    /// along the ray.
    /// </summary>
    public static class Physics { public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0]; }
    /// <summary>
    /// Always null, whereas Unity returns a collider that overlaps the point on the masked layers.
    /// </summary>
    public static class Physics2D { public static Collider2D OverlapPoint(Vector2 point, int layerMask) => null; }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }
    public class AnimationState
    {
        float time;
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        public float length => clip ? clip.length : 0;
        internal void Rewind() => time = 0;
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) { }
        public void Play(int stateNameHash) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }
    // Legacy animation: a state per asked-for name (the blank art has no clips) and the name of the playing one.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationClip clip { get; set; }
        /// <summary>
        /// An unknown name gets a new state with no clip here, while Unity's indexer gives null for
        /// it.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public AnimationClip GetClip(string name) => states.TryGetValue(name, out var s) ? s.clip : null;
        public int GetClipCount() => states.Count(s => s.Value.clip);
        public bool Play() { playing = clip ? clip.name : null; return playing != null; }
        /// <summary>
        /// Returns true for any name, while Unity returns false when there is no clip of that name
        /// to play.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        public void Rewind() { foreach (var s in states.Values) s.Rewind(); }
        public void Rewind(string name) => this[name].Rewind();
    }

    public struct ParticleCollisionEvent { }
    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public float duration { get; set; } = 5;
        public float emissionRate { get; set; } = 10;
        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; } = 1;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in Children()) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.playing = false; }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }

    public class AudioClip : Object { public float length { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        bool paused;
        /// <summary>
        /// isPlaying stays true until Stop or Pause is called, while Unity clears it once a clip
        /// that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() => isPlaying = paused = false;
        public void Pause() { paused |= isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
    }
}
