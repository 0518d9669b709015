// Stand-in for the Unity engine API (not Unity itself): parts that keep what was done to them for the host to read
// (Animator, Animation, AudioSource, ParticleSystem, Rigidbody, renderers, Material, Light, Camera, Halo, Texture, AudioClip).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        // Trigger names set, in order (a hash is turned back into its name).
        public List<string> triggers = new List<string>();
        public List<string> resetTriggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public int stopPlaybacks;
        public int rebinds;

        // FNV-1a (32 bits) of the UTF-8 name: the same int in every run; the name is remembered.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                hash ^= b;
                hash *= 16777619;
            }
            int id = unchecked((int)hash);
            hashNames[id] = name;
            return id;
        }

        // The name given to StringToHash for that hash, or null.
        public static string HashToName(int id)
        {
            return hashNames.TryGetValue(id, out string name) ? name : null;
        }

        private static string NameOf(int id)
        {
            return HashToName(id) ?? id.ToString(CultureInfo.InvariantCulture);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetTrigger(int id)
        {
            triggers.Add(NameOf(id));
        }

        public void ResetTrigger(string name)
        {
            resetTriggers.Add(name);
        }

        public void ResetTrigger(int id)
        {
            resetTriggers.Add(NameOf(id));
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetBool(int id, bool value)
        {
            bools[NameOf(id)] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public void StopPlayback()
        {
            stopPlaybacks++;
        }

        public void Rebind()
        {
            rebinds++;
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        // Names played, in order ("" for Play()).
        public List<string> played = new List<string>();

        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        // The state of that clip, made on first use and kept.
        public AnimationState this[string name]
        {
            get
            {
                // A name with no clip gets a fresh state here, where Unity gives null.
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            return Play("");
        }

        /// <summary>
        /// Returns true and records the name even when there is no such clip, where Unity returns
        /// false for a missing clip.
        /// </summary>
        public bool Play(string animation)
        {
            played.Add(animation);
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        // Clips played by Play and PlayOneShot, in order.
        public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        /// <summary>
        /// volumeScale is ignored here, where Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip);
        }
    }

    public class ParticleSystem : Component
    {
        public int plays;
        public int stops;
        public int emitted;
        public MinMaxCurve noiseStrength;
        public MinMaxCurve rateOverTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            plays++;
        }

        public void Stop()
        {
            isPlaying = false;
            stops++;
        }

        /// <summary>
        /// Only adds to the count, where Unity would spawn count particles.
        /// </summary>
        public void Emit(int count)
        {
            emitted += count;
        }

        public NoiseModule noise
        {
            get { return new NoiseModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        // A view of the system: setting strength writes back to noiseStrength.
        public struct NoiseModule
        {
            private readonly ParticleSystem system;

            internal NoiseModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve strength
            {
                get { return system.noiseStrength; }
                set { system.noiseStrength = value; }
            }
        }

        // A view of the system: setting rateOverTime writes back to the system's rateOverTime.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            // One value: the maximum.
            public float constant
            {
                get { return constantMax; }
                set { constantMin = value; constantMax = value; }
            }

            public override string ToString()
            {
                if (constantMin == constantMax)
                {
                    return constantMax.ToString(CultureInfo.InvariantCulture);
                }
                return string.Format(CultureInfo.InvariantCulture, "{0}..{1}", constantMin, constantMax);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public List<Vector3> forces = new List<Vector3>();
        public List<Vector3> torques = new List<Vector3>();
        public List<float> explosionForces = new List<float>();

        /// <summary>
        /// The force is only recorded. Mode and isKinematic are ignored and nothing moves, whereas
        /// Unity changes the velocity of a body that is not kinematic.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            forces.Add(force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            torques.Add(torque);
        }

        /// <summary>
        /// Only the strength is kept, where Unity also uses the position, radius, upwards modifier
        /// and mode to push the body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            explosionForces.Add(explosionForce);
        }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled { get; set; } = true;

        // This renderer's own material: made on first use, or the one set.
        public Material material
        {
            get
            {
                // Makes a new material named after the renderer, where Unity gives a copy of the
                // shared material.
                if (ownMaterial == null)
                {
                    ownMaterial = new Material(name);
                }
                return ownMaterial;
            }
            set { ownMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// Here color and mainTexture are separate from colors and textures. In Unity they read and
        /// write the same main colour and texture properties that SetColor and SetTexture reach.
        /// </summary>
        public Color color = Color.white;
        public Texture mainTexture;
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material()
        {
        }

        public Material(string name)
        {
            this.name = name;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        // Black when the colour was never set.
        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : Color.black;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public class Camera : Behaviour
    {
    }

    public class Halo : Behaviour
    {
    }
}
