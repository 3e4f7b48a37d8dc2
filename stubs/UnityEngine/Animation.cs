// Stand-in for the Unity engine's animation and physics (UnityEngine), which cannot run here; the
// clips and the physics scene are missing. The Animator keeps its parameters and the name of the
// playing state; the host attaches behaviours and animation events to a named state and ends the
// playing state as its clip's end would (events fire, then the state's behaviours exit, then the
// default state plays). Root motion is forward x the speed parameter x frame time. Physics: the
// ground is the plane y = 0 on the layer "Ground", and a CharacterController does not sink below it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public const string DefaultState = "Locomotion";
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>Host: the float parameter whose value drives root motion.</summary>
        public string rootMotionSpeed = "moveSpeed";
        public Vector3 deltaPosition { get; private set; }
        public string state { get; private set; } = DefaultState;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        public static int StringToHash(string name)
        {
            int hash = unchecked((int)2166136261);
            foreach (char c in name) hash = unchecked((hash ^ c) * 16777619);
            return hash;
        }

        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0;
        public void SetFloat(int id, float value) => floats[id] = value;
        public void SetBool(int id, bool value) => bools[id] = value;

        /// <summary>Moves the parameter toward value as if damped over dampTime seconds.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            floats[id] = dampTime <= 0 ? value : current + (value - current) * System.Math.Min(1, deltaTime / dampTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            ExitState();
            state = stateName;
        }

        void ExitState()
        {
            if (behaviours.TryGetValue(state, out List<StateMachineBehaviour> list))
                foreach (StateMachineBehaviour b in list) b.OnStateExit(this, new AnimatorStateInfo(), 0);
        }

        /// <summary>Host: the behaviour's OnStateExit runs whenever the named state is left.</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour) => Add(behaviours, stateName, behaviour);

        /// <summary>Host: the named state's clip calls this function on the object's scripts at its end.</summary>
        public void AddEvent(string stateName, string function) => Add(events, stateName, function);

        static void Add<T>(Dictionary<string, List<T>> map, string key, T value)
        {
            if (!map.ContainsKey(key)) map[key] = new List<T>();
            map[key].Add(value);
        }

        /// <summary>Host: the playing state's clip reaches its end.</summary>
        public void EndState()
        {
            if (events.TryGetValue(state, out List<string> list))
                foreach (string function in list) Engine.SendMessage(gameObject, function);
            ExitState();
            state = DefaultState;
        }

        internal void Tick(float deltaTime) =>
            deltaPosition = transform.forward * (GetFloat(StringToHash(rootMotionSpeed)) * deltaTime);
    }

    public class Collider : Component { }

    public class CharacterController : Collider
    {
        /// <summary>The velocity of the last Move.</summary>
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 end = start + motion;
            if (end.y < 0) end.y = 0;
            transform.position = end;
            velocity = Time.deltaTime > 0 ? (end - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Ground" ? 8 : -1;
    }

    public static class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            (layerMask & (1 << LayerMask.NameToLayer("Ground"))) != 0 && position.y - radius <= 0;
    }

    public static class Gizmos
    {
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
