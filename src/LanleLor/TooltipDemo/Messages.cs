/*
 * Message payload classes that only hold settable properties; PointerDisplayModeReset carries no
 * data, so only its type tells it apart.
 */
using UnityEngine;

namespace LanleLor.TooltipDemo {
    public class ObjectPrimaryClicked {
        public GameObject Object { get; set; }
    }

    public class PointerTooltipUpdated {
        public string Message { get; set; }
    }

    public class PointerTooltipUpdatedLeft {
        public bool isLeft { get; set; }
    }

    public class PointerDisplayModeChanged {
        public PointerDisplayMode Mode { get; set; }
    }

    public class PointerDisplayModeReset {

    }
}
