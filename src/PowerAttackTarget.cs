/*
 * Keeps a UI marker image over a named child of a target object and, when pressed, damages that
 * target with the constant power damage and tells the player's controller the attack landed. Each
 * frame the child's world position is projected to screen space and rescaled into an 854 by 480
 * space centred on zero, which becomes the marker's anchored position. The marker is hidden while
 * the point is behind the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerAttackTarget : MonoBehaviour {


    [HideInInspector]
    public string inSidePlacement;

    [HideInInspector]
    public GameObject Target;

    [HideInInspector]
    public Image TargetMarkImage;

    private Vector3 Tposition;

    /// <summary>
    /// Reference size the screen point is rescaled to before it becomes the anchored position,
    /// instead of raw pixels.
    /// </summary>
    private float width = 854;
    private float height = 480;


    /// <summary>
    /// The target's controller is read before the marker schedules its own destruction, and the
    /// damage amount comes from Constants.PowerDamage.
    /// </summary>
    public void ButtonPress()
    {
        CTRL.Charactor contrl = Target.GetComponent<CTRL.Charactor>();
        Destroy(gameObject,0.1f);
        contrl.gethit(MyTools.MonoSingleton<Constants>.Instance().PowerDamage);
        GameObject.FindGameObjectWithTag("Player").GetComponent<CTRL.Controller>().ConfirmPoundAttack();
    }



    // Use this for initialization
    public void Start() {
        TargetMarkImage = GetComponent<Image>();
        // The child's position is already in world space, with or without a parent.
        Tposition = Camera.main.WorldToScreenPoint (Target.transform.FindChild (inSidePlacement).transform.position);
    }

    // Update is called once per frame
    public void Update() {
        if (Target != null)
        {
            Tposition = Camera.main.WorldToScreenPoint(Target.transform.FindChild(inSidePlacement).transform.position);



            // z is the depth in front of the camera; zero or less means the point is behind it, so
            // the marker is hidden rather than placed.
            if (Tposition.z > 0)
            {
                if (TargetMarkImage.enabled == false)
                {
                    TargetMarkImage.enabled = true;
                }
                // Example: with Screen.width 1920 and a point at x 1440, 1440/1920*854 - 427 =
                // 213.5, floored to 213 below, and the screen centre maps to 0.
                Tposition.x = Tposition.x / Screen.width * width - width / 2;
                Tposition.y = Tposition.y / Screen.height * height - height / 2;

                Tposition.x = Mathf.FloorToInt(Tposition.x);
                Tposition.y = Mathf.FloorToInt(Tposition.y);
                Tposition.z = 0;


                GetComponent<RectTransform>().anchoredPosition3D = Tposition;
            }
            else
            {
                if (TargetMarkImage.enabled == true)
                {
                    TargetMarkImage.enabled = false;
                }
            }
        }
    }
}
