// stand-in for the Unity engine: 2D bodies and colliders without physics, the animator and the
// scene's visual parts. A velocity is stored and read back; nothing moves a body.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
    }

    public class Collider2D : Behaviour
    {
        // set by the host: the layers this collider touches
        public int touchingLayers;

        public bool IsTouchingLayers(int layerMask)
        {
            return (touchingLayers & layerMask) != 0;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Transform transform;
    }

    public class PlatformEffector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // every trigger set, in order, for the host to read
        public List<string> triggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}
