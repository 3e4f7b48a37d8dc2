// Stand-in for Unity's Input System package (UnityEngine.InputSystem), which cannot run here.
// The host adds the actions to a PlayerInput, presses and releases them and sets their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions = new InputActionAsset();
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> map = new Dictionary<string, InputAction>();

        /// <summary>Throws KeyNotFoundException for an action the asset does not hold.</summary>
        public InputAction this[string actionName] => map[actionName];

        /// <summary>Host: adds an action.</summary>
        public InputAction Add(string actionName) => map[actionName] = new InputAction();
    }

    public class InputAction
    {
        public struct CallbackContext { }

        public event Action<CallbackContext> started, performed, canceled;
        Vector2 value;

        public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

        /// <summary>Host: a button press (started, then performed).</summary>
        public void Press()
        {
            started?.Invoke(new CallbackContext());
            performed?.Invoke(new CallbackContext());
        }

        /// <summary>Host: the button is released.</summary>
        public void Release() => canceled?.Invoke(new CallbackContext());

        /// <summary>Host: a stick's value.</summary>
        public void SetValue(Vector2 v) => value = v;
    }
}
