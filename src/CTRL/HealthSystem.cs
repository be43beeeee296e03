/*
 * Drives a floating health bar that follows a world-space target and shows health and health-pack
 * counts. Start caches the main camera, the camera tagged UICamera and the size of that camera's
 * parent rect, which Update needs later. SetReferanceHealth fills the slider and fades the pack
 * icons. SetVisible flips both a flag and the GameObject's active state. While visible, Update
 * projects the target through the main camera and converts screen pixels into coordinates centred
 * on that parent rect.
 */
using CTRL;
using UnityEngine;
using UnityEngine.UI;

namespace CTRL
{
    public class HealthSystem : MonoBehaviour
    {
        public Slider health;
        public Image[] healthPacks;
        public Transform target;

        private bool mIsVisible = false;

        private Camera gameCamera;
        private Camera uiCamera;
        public Vector3 offset;

        private Vector3 pos;
        private float width;
        private float height;

        private void Start()
        {
            gameCamera = Camera.main;
            uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

            // The parent rect's size is the coordinate space Update maps screen positions into. It
            // is read once here, so a later resize of that rect is not picked up.
            width = uiCamera.transform.parent.GetComponent<RectTransform>().rect.width;
            height = uiCamera.transform.parent.GetComponent<RectTransform>().rect.height;
        }

        public void SetReferanceHealth(float totalhealth, float curhealth, int totalHealthPack, int curHealthPack)
        {
            // The slider gets the ratio of current to total health, for example 30 of 120 gives
            // 0.25.
            health.value = curhealth / totalhealth;

            for (int i = 0; i < healthPacks.Length; i++)
            {
                // Icons whose index is below curHealthPack fade in over one second, and the rest
                // fade out almost at once. For example, with four images and curHealthPack 2,
                // images 0 and 1 show and images 2 and 3 hide.
                if (i < curHealthPack)
                {
                    healthPacks[i].CrossFadeAlpha(1, 1.0f, true);
                }
                else
                {
                    healthPacks[i].CrossFadeAlpha(0, 0.01f, true);
                }
            }
        }

        public void SetVisible(bool val)
        {
            mIsVisible = val;
            // Deactivating the GameObject also stops Update, so only a later SetVisible(true) call
            // brings the bar back.
            gameObject.SetActive(val);
        }

        void Update()
        {
            if (!mIsVisible) return;
            pos = Camera.main.WorldToScreenPoint(target.position + offset);
            // A negative z means the point is behind the camera. The bar hides itself rather than
            // being drawn at a mirrored position.
            if (pos.z < 0)
            {
                SetVisible(false);
                return;
            }

            // Turns pixels into a fraction of the screen, then into rect units centred on zero.
            // For example, x 1440 on a 1920 wide screen with a rect 800 wide gives 0.75 * 800 -
            // 400 = 200.
            pos.x = (pos.x / Screen.width) * width - width / 2.0f;
            pos.y = (pos.y / Screen.height) * height - height / 2.0f;

            // Positions are floored to whole units.
            pos.x = Mathf.FloorToInt(pos.x);
            pos.y = Mathf.FloorToInt(pos.y);
            pos.z = 0;

            GetComponent<RectTransform>().anchoredPosition3D = pos;
        }
    }
}
