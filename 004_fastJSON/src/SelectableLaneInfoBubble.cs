/*
 * Pooled marker shown at a road segment: ShowAt places and grows it, OnBringInCompleted starts a
 * pulse between scaleMax and scaleMin, and PrepareToReturnToPool stops the pulse and shrinks it
 * before OnDismissCompleted hands it back to ObjectPool.
 */
using UnityEngine;

public class SelectableLaneInfoBubble : MonoBehaviour 
{
    public Vector3 scaleMin = new Vector3(0.6f, 0.6f, 0.6f);
    public Vector3 scaleMax = new Vector3(0.8f, 0.8f, 0.8f);

    private PackedSprite bubble;
    private PackedSprite info;

    public RoadSegment segment;

    private EZAnimation pingpong;

    void Start () 
	{
	
	}

    public void ShowAt(RoadSegment _segment)
    {
        // Each call sets the delegate, so a pooled bubble shown several times holds one
        // registration.
        IUIObject uiObject = (IUIObject)GetComponent(typeof(IUIObject));
        uiObject.SetInputDelegate(this.MyDelegate);

        segment = _segment;

        // The sprite is looked up on each show because PrepareToReturnToPool clears it; without a
        // child named "bubble" it stays null and the rotation below throws.
        foreach(Transform child in transform)
        {
            if(child.gameObject.name == "bubble")
            {
                bubble = child.GetComponent<PackedSprite>();
            }
        }

        transform.position = new Vector3(segment.bubblePoint.x, segment.bubblePoint.y, -17);

        // Rotation is reset first because Rotate adds to the current angle, so a reused bubble
        // would keep the previous segment's turn.
        bubble.transform.rotation = Quaternion.identity;
        bubble.transform.Rotate(0, 0, segment.bubbleAngle);

        // Starting from zero scale, it grows to scaleMax over 0.3 seconds.
        transform.localScale = Vector3.zero;

        AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, scaleMax, EZAnimation.expOut, 0.3f, 0, null, OnBringInCompleted);
    }

    public void OnBringInCompleted(EZAnimation anim)
    {
        pingpong = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, scaleMax, scaleMin, EZAnimation.linear, -0.5f, 0, null, null);
        pingpong.pingPong = true;
    }

    public void PrepareToReturnToPool()
    {
        segment = null;
        bubble = null;
        if(pingpong != null)
        {
            pingpong.Stop();
        }
        pingpong = null;

        AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.expOut, 0.3f, 0, null, OnDismissCompleted);
    }

    public void OnDismissCompleted(EZAnimation anim)
    {
        ObjectPool.instance.PoolObject(gameObject);
    }

    void MyDelegate(ref POINTER_INFO ptr)
    {
    }
}
