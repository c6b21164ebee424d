using UnityEngine;

namespace Tanks.Effects
{
    public class MineTimer : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            // Randomizes the offset of the animation
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                // A random normalized start time keeps several mines from animating in step.
                animator.Play(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, Random.Range(0f, 1f));
            }
        }
    }
}
