// Stand-in for CN Controls' CnInputManager: the on-screen sticks and buttons, read from the engine stand-in's Input axes.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
