// stand-in for the Unity engine: input actions. The host holds or releases an action and hands
// the scripts a CallbackContext with its phase and value.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        public bool pressed;

        public bool IsPressed()
        {
            return pressed;
        }

        public struct CallbackContext
        {
            InputActionPhase phase;
            object value;

            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public bool started => phase == InputActionPhase.Started;
            public bool canceled => phase == InputActionPhase.Canceled;

            public T ReadValue<T>() where T : struct
            {
                return value is T v ? v : default;
            }
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();
    }
}
