/*
 * Shows a robot that the player swivels by swiping. Horizontal drags add spin momentum that Update
 * applies and decays each frame; vertical drags tilt the view within a clamped range. The
 * container keeps facing the look point, and a press that ends without dragging counts as a tap.
 */
using UnityEngine;

/// <summary>
/// スワイプ操作で360度回転する新コントローラー
/// </summary>
[System.Serializable]
public class YRSwivableRobotView : SelreriaGUI
{
    public Transform    robot;
    public Transform    robotOffset;
    public Transform    container;
    public Transform    look;
    public float        angleRate;
    public AudioClip    tapSound;
    
    private Vector3     rotateVector;
    private float       windowRatio;
    private float       lookDistance;
    private bool        drag;
    private bool        ignore;
    
    public virtual void Start()
    {
        // Scales drags to a 640-pixel-wide reference; on a 1280-pixel screen the ratio is 0.5, so
        // each pixel turns half as far.
        windowRatio = 640.0f / Screen.width;
        lookDistance = look.localPosition.magnitude;
    }
    
    public virtual void Update()
    {
        if(rotateVector != Vector3.zero){
            // The look point orbits this object's position by the vector's length in degrees,
            // around the negated vector's axis.
            look.RotateAround(transform.position, -rotateVector, rotateVector.magnitude);
            // Momentum drops 5% per frame, so after 14 frames about 49% remains.
            rotateVector *= 0.95f;
            container.LookAt(look);
        }
    }
    
    public virtual void OnPress(bool pressed)
    {
        if(pressed){
            drag = false;
            ignore = false;
        }else if(!drag){
            BroadcastMessage("ActionOnce");
            NGUITools.PlaySound(tapSound);
        }
    }
    
    public virtual void OnDrag(Vector2 delta)
    {
        // The first drag event after each press is discarded.
        if(!ignore){
            ignore = true;
            return;
        }
        rotateVector += new Vector3(0, delta.x * windowRatio * Time.deltaTime * 2, 0);

        Vector3 lookPosition = look.localPosition;
        lookPosition.y  = look.localPosition.y + delta.y * windowRatio * Time.deltaTime * 10;
        
        // Height is clamped to plus or minus lookDistance times angleRate; for a distance of 10
        // and a rate of 0.5, the range is -5 to 5.
        if(lookPosition.y>lookDistance*angleRate){
            lookPosition.y = lookDistance*angleRate;
        }else if(lookPosition.y<-lookDistance*angleRate){
            lookPosition.y = -lookDistance*angleRate;
        }
        look.localPosition = lookPosition;
        
        container.LookAt(look);
        drag = true;
    }
    
    public virtual void AddRobot(Transform robot_)
    {
        // Any previous robot is destroyed, so only one is shown at a time.
        if(robot != null) Destroy(robot.gameObject);
        AddToParent(robotOffset.gameObject, robot_.gameObject);
        // Zeroed after AddToParent restored the old local position, so the new robot sits at the
        // offset's origin.
        robot_.localPosition = Vector3.zero;
        robot = robot_;
    }
}
