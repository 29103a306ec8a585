// Stand-in for the Unity engine (UnityEngine): physics, rendering, device and editor pieces that only hold the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force)
        {
            // Changes velocity at once by force times deltaTime and ignores mass; Unity applies
            // the force during the next physics step, scaled by the inverse of the body's mass.
            velocity += force * Time.deltaTime;
        }
    }

    public partial class Collider : Component
    {
    }

    public partial class Camera : Behaviour
    {
    }

    public partial class ParticleSystem : Component
    {
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public int renderQueue = 2000;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return offsets.TryGetValue(propertyName, out offset) ? offset : new Vector2(0f, 0f);
        }
    }

    public partial class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material sharedMaterial = new Material();

        public Material material
        {
            get { return instance ?? (instance = new Material(sharedMaterial)); }
            set { instance = value; }
        }
    }

    public static partial class Handheld
    {
        /// <summary>
        /// Empty in this stub; Unity vibrates the device on supported handhelds.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public static partial class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }

    public static partial class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed partial class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class HideInInspector : Attribute
    {
    }
}
