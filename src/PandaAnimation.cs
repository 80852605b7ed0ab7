using UnityEngine;

// The component on a ball's "smallpanda" child.
public class PandaAnimation : MonoBehaviour {
}
