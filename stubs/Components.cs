// Stand-in for Unity's lights, renderers, materials and audio. Nothing is drawn or heard: each
// holds what the scripts give it, and an AudioSource records what it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color color) ? color : new Color(0f, 0f, 0f, 0f);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private bool ownsMaterial;

        // Reading it gives the renderer a copy of its own the first time, as Unity does.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = true;
            }
        }

        internal override void Cloned()
        {
            ownsMaterial = false;
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        internal override void Cloned()
        {
            base.Cloned();
            positions = (Vector3[])positions.Clone();
        }
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        /// <summary>
        /// A plain field here that stays true after Play until Stop is called, whereas Unity's
        /// read-only isPlaying turns false when the clip ends.
        /// </summary>
        public bool isPlaying;
        public List<string> played = new List<string>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            played.Add(oneShot?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void Cloned()
        {
            played = new List<string>();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>
        /// Always returns true and stores any name, whereas Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
