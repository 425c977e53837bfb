// Stand-in for the Unity engine: Animator (values, and a controller that maps one int parameter to states), SpriteRenderer, Sprite, Camera and CanvasGroup.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private string currentState = string.Empty;

        // The controller a scene gives it (Engine.SetController): the state each value of the parameter names.
        [SerializeField] internal string parameter;
        [SerializeField] internal string[] states;

        public float speed = 1;

        /// <summary>
        /// Only stores the value; in Unity a parameter change can fire transitions, while here the
        /// state changes only through Play or EnterSelectedState.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0;
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        internal void EnterSelectedState()
        {
            integers.TryGetValue(parameter, out int value);
            if (value >= 0 && value < states.Length)
            {
                currentState = states[value];
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Any layer but 0 reports no state here, whereas Unity gives each layer its own.
            return new AnimatorStateInfo(layerIndex == 0 ? currentState : string.Empty);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    // A blank placeholder for art: no pixels.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
