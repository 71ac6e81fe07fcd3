// Stand-in for UnityEngine.InputSystem.InputActionType and InputActionPhase.
namespace UnityEngine.InputSystem
{
    /// <summary>Value: started and performed when the control leaves its resting value, performed on each change,
    /// canceled when it rests again. Button: started and performed on press, canceled on release. PassThrough:
    /// performed on every change of value, resting value included.</summary>
    public enum InputActionType
    {
        Value = 0,
        Button = 1,
        PassThrough = 2,
    }

    public enum InputActionPhase
    {
        Disabled = 0,
        Waiting = 1,
        Started = 2,
        Performed = 3,
        Canceled = 4,
    }
}
