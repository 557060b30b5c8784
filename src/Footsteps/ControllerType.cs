using UnityEngine;

namespace Footsteps
{
    /// <summary>
    /// This indentifies the type of controler being used on the player
    /// </summary>
    public enum ControllerType 
    {
        /// <summary>
        /// Unity stores enums by their numbers, so reordering changes saved choices.
        /// </summary>
        RIGIDBODY,
        CHARACTER_CONTROLLER
    }
}
