using DG.Tweening;
using UnityEngine;

// The base of the cameras: the active one is INSTANCE, with containers to rotate and scale its view.
public class CameraHolder : MonoBehaviour
{
    public static CameraHolder INSTANCE { get; private set; }

    public Transform ScaleContainer;

    public Transform RotatorContainer;

    public Vector3 OffsetPos;

    protected virtual void OnEnable()
    {
        INSTANCE = this;
    }

    protected virtual void OnDisable()
    {
        if (INSTANCE == this)
        {
            INSTANCE = null;
        }
    }

    public void AnimateLocalPos(Vector3 localPos, float duration, Ease ease)
    {
        transform.DOLocalMove(localPos, duration).SetEase(ease);
    }

    public void AnimateRotation(Vector3 rotation, float duration, Ease ease)
    {
        RotatorContainer.DORotate(rotation, duration).SetEase(ease);
    }

    public void AnimateScale(Vector3 scale, float duration, Ease ease)
    {
        ScaleContainer.DOScale(scale, duration).SetEase(ease);
    }
}
