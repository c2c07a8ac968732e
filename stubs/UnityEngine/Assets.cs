// Stand-in for the Unity engine, written for this project: the camera's projection, and renderers,
// materials, particles, gradients, clips and the animator as data, with nothing drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float screenWidth = 1920, screenHeight = 1080;
        public float fieldOfView = 60;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera. This stub ignores tags and
        /// takes the first enabled camera on an active object.
        /// </summary>
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled);

        /// <summary>
        /// The screen is fixed at 1920 by 1080 here, where Unity uses the actual screen size.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
            float halfWidth = halfHeight * screenWidth / screenHeight;
            return new Vector3(0.5f + p.x / halfWidth / 2, 0.5f + p.y / halfHeight / 2, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * screenWidth, position.y * screenHeight, position.z);
    }

    public class Material : Object
    {
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetPropertyBlock(MaterialPropertyBlock properties) => colors = new Dictionary<string, Color>(properties.colors);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.colors = new Dictionary<string, Color>(colors);
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.GetValueOrDefault(index);
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }

        public void Emit(int count) => particleCount += count;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) => (this.color, this.time) = (color, time);
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        // Blends the two keys around the time; the end keys hold beyond them.
        public Color Evaluate(float time)
        {
            GradientColorKey[] keys = colorKeys.OrderBy(k => k.time).ToArray();
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    return Color.Lerp(keys[i - 1].color, keys[i].color, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
                }
            }
            return keys[keys.Length - 1].color;
        }
    }

    public class AudioClip : Object
    {
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        // Floats, and bools and triggers as 1 or 0, by hash.
        Dictionary<int, float> parameters = new Dictionary<int, float>();
        HashSet<StateMachineBehaviour> entered = new HashSet<StateMachineBehaviour>();

        // The behaviours of the state that plays, as the host gives them.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        /// <summary>
        /// Uses string.GetHashCode, so the ids differ from Unity's and can change from one run of
        /// the program to the next.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public float GetFloat(int id) => parameters.GetValueOrDefault(id);
        public void SetFloat(int id, float value) => parameters[id] = value;

        // Moves toward the value, reaching it after about dampTime.
        public void SetFloat(int id, float value, float dampTime, float deltaTime) =>
            parameters[id] = dampTime > 0 ? Mathf.Lerp(GetFloat(id), value, deltaTime / dampTime) : value;

        public void SetTrigger(string name) => parameters[StringToHash(name)] = 1;
        public bool GetBool(string name) => GetFloat(StringToHash(name)) != 0;

        void Update()
        {
            foreach (StateMachineBehaviour b in behaviours)
            {
                if (entered.Add(b))
                {
                    b.OnStateEnter(this, new AnimatorStateInfo(), 0);
                }
                b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
            }
        }
    }
}
