/*
 * Turns touches inside TouchBox into moves of a SmoothFollow camera: one finger drags to turn
 * (RotationY) and to raise or lower (height, kept to 1–15), two fingers pinch to zoom (distance,
 * kept to 1.5–15). Update compares each frame with the positions stored in oldTouchPositions; the
 * second slot is empty in one-finger mode and filled in pinch mode, so a change in finger count
 * restarts tracking instead of jumping. With no finger down the damping goes back to
 * lastDampingValue, and TouchActive and TouchDeactive switch all handling on and off.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
	/// <summary>
	/// Touch point in TouchBox's local space, filled by ScreenPointToLocalPointInRectangle.
	/// </summary>
	private Vector2 insidePoints;
	private bool isRotating;
	/// <summary>
	/// Finger spacing in pixels at the last accepted pinch frame; zoom uses the change from it.
	/// </summary>
	private float oldTouchDistance;
	private Vector2 oldTouchVector;
	public RectTransform TouchBox;
    private SmoothFollow component;
	private Vector2 temp;
    private Vector2 cameraPixel;
	public Camera camera;
    private bool isActive = true;
    /// <summary>
    /// Damping set whenever no finger is down; a drag raises it to 10.
    /// </summary>
    private float lastDampingValue = 3f;
    void Awake()
    {
        // Keeps a SmoothFollow set in the Inspector, otherwise takes the one on this object.
        if (!this.component)
        {
            this.component = GetComponent<SmoothFollow>();
        }
    }
    public void TouchActive()
    {
        isActive = true;
    }
    public void TouchDeactive()
    {
        isActive = false;
    }
    void Update()
	{
        if (!isActive) return;
        if (Input.touchCount == 0)
		{
			// Clearing both slots makes the next touch start fresh rather than move from a stale
			// position.
			this.oldTouchPositions[0] = null;
			this.oldTouchPositions[1] = null;
            GetComponent<SmoothFollow>().rotationDamping = lastDampingValue;
		}
		else if (Input.touchCount == 1)
		{
			// Tracking starts if nothing is recorded or the last frame was a pinch; the camera
			// moves only from the next frame.
			if ((this.oldTouchPositions[0] == null) || (this.oldTouchPositions[1] != null))
			{
				this.oldTouchPositions[0] = Input.GetTouch(0).position;
				this.oldTouchPositions[1] = null;
			}
			else
			{
                cameraPixel = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);
				this.temp = Input.GetTouch(0).position;
				// The touch is mapped through camera into TouchBox's local space; outside the box
				// nothing moves and the stored position keeps its last in-box value.
				if(RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchBox, temp, camera, out insidePoints))
                {
                    if (TouchBox.rect.Contains(insidePoints))
                    {
                        this.component.rotationDamping = 10f;
                        // The offset is measured from the last frame's touch, so a finger held
                        // still leaves the camera still.
                        this.component.RotationY += (temp.x - this.oldTouchPositions[0].Value.x) / 60f;
                        // Moving the finger down 60 pixels raises height by 1; the change applies
                        // only while height is in range, and the clamps below pull any overshoot
                        // back to 1 or 15.
                        if ((this.component.height >= 1f) && (this.component.height <= 15f))
                        {
                            this.component.height += (this.oldTouchPositions[0].Value.y - temp.y) / 60f;
                        }
                        if (this.component.height <= 1f)
                        {
                            this.component.height = 1f;
                        }
                        else if (this.component.height >= 15f)
                        {
                            this.component.height = 15f;
                        }
                        this.oldTouchPositions[0] = temp;
                    }
                }
			}
		}
		else
		{
			// A pinch starts by recording both fingers and their spacing; zoom begins on the next
			// frame.
			if ((this.oldTouchPositions[1] == null))
			{
				this.oldTouchPositions[0] = Input.GetTouch(0).position;
				this.oldTouchPositions[1] = Input.GetTouch(1).position;
				this.temp = this.oldTouchPositions[0].Value - this.oldTouchPositions[1].Value;
				this.oldTouchVector = this.temp;
				this.oldTouchDistance = this.oldTouchVector.magnitude;
			}
			else
			{
                cameraPixel = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);
				Vector2[] touchArray = new Vector2[] { Input.GetTouch(0).position, Input.GetTouch(1).position };
				this.temp = touchArray[0] - touchArray[1];
				float touchDistance = this.temp.magnitude;
                // Only the first finger has to lie inside TouchBox.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchBox, touchArray[0], camera, out insidePoints))
                {
                    if (TouchBox.rect.Contains(insidePoints))
                    {
                        if (component.distance >= 1.5f && component.distance <= 15f)
                        {
                            // Spreading the fingers 100 pixels further apart cuts distance by 1,
                            // bringing the camera closer; closing them moves it away.
                            component.distance -= (touchDistance - this.oldTouchDistance) / 100f;
                        }
                        if (component.distance > 15f)
                        {
                            component.distance = 15f;
                        }
                        if (component.distance < 1.5f)
                        {
                            component.distance = 1.5f;
                        }
                        this.oldTouchPositions[0] = touchArray[0];
                        this.oldTouchPositions[1] = touchArray[1];
                        this.oldTouchVector = this.temp;
                        this.oldTouchDistance = touchDistance;
                    }
                }
			}
		}
		

	}

	// A null slot means no touch is recorded.
	private Vector2?[] oldTouchPositions = new Vector2?[2];
}
