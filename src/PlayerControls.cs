using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the class Unity generates from an input-actions
/// asset (that asset is not here, so the maps are built in code). Each new instance has its own
/// maps, disabled until Enable. Keys: Submit Enter, Cancel Escape, Test F1, Start P, TabLeft Q,
/// TabRight E, HideUI H (held), SpeedUp =, SpeedDown -, SpeedZero Backspace; Rotate R,
/// ReverseRotate C, ResetRotation X, MouseWheel the mouse wheel (a float).
/// </summary>
public class PlayerControls
{
    public UIActions UI { get; } = new UIActions();
    public PlayerActions Player { get; } = new PlayerActions();

    public class UIActions
    {
        private readonly InputActionMap map = new InputActionMap("UI");

        public InputAction Submit { get; }
        public InputAction Cancel { get; }
        public InputAction Test { get; }
        public InputAction Start { get; }
        public InputAction TabLeft { get; }
        public InputAction TabRight { get; }
        public InputAction HideUI { get; }
        public InputAction SpeedUp { get; }
        public InputAction SpeedDown { get; }
        public InputAction SpeedZero { get; }

        public UIActions()
        {
            Submit = map.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
            Cancel = map.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
            Test = map.AddAction("Test", InputActionType.Button, "<Keyboard>/f1");
            Start = map.AddAction("Start", InputActionType.Button, "<Keyboard>/p");
            TabLeft = map.AddAction("TabLeft", InputActionType.Button, "<Keyboard>/q");
            TabRight = map.AddAction("TabRight", InputActionType.Button, "<Keyboard>/e");
            HideUI = map.AddAction("HideUI", InputActionType.Button, "<Keyboard>/h");
            SpeedUp = map.AddAction("SpeedUp", InputActionType.Button, "<Keyboard>/equals");
            SpeedDown = map.AddAction("SpeedDown", InputActionType.Button, "<Keyboard>/minus");
            SpeedZero = map.AddAction("SpeedZero", InputActionType.Button, "<Keyboard>/backspace");
        }

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }

    public class PlayerActions
    {
        private readonly InputActionMap map = new InputActionMap("Player");

        public InputAction Rotate { get; }
        public InputAction ReverseRotate { get; }
        public InputAction ResetRotation { get; }
        public InputAction MouseWheel { get; }

        public PlayerActions()
        {
            Rotate = map.AddAction("Rotate", InputActionType.Button, "<Keyboard>/r");
            ReverseRotate = map.AddAction("ReverseRotate", InputActionType.Button, "<Keyboard>/c");
            ResetRotation = map.AddAction("ResetRotation", InputActionType.Button, "<Keyboard>/x");
            MouseWheel = map.AddAction("MouseWheel", InputActionType.PassThrough, "<Mouse>/scroll/y");
        }

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }
}
