using UnityEngine;

namespace Animations
{
    public class TransformAnimatorController : MonoBehaviour
    {
    }
}
