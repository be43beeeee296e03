/*
 * Drives a map panel whose blips mark the player and fixed areas. Each world x/z offset from the
 * terrain origin is scaled into the map rect's size. Start places the area blips once and then
 * hides the panel. Update moves the player blip and turns its arrow to the player's heading. On
 * the first frame after each enable, it finds the player by tag and scrolls the map vertically to
 * the blip.
 */
using MyTools;
using UnityEngine;
using UnityEngine.UI;

public class LevelMap : MonoBehaviour 
{
    [System.Serializable]
    public class AreaBlip
    {
        public Transform area;
        public RectTransform blip;
    }
    
    public AreaBlip[] maps;
    public RectTransform Map;
    public Transform Player;      
    public RectTransform PlayerBlip;
    private bool setPlayer;

    public Transform TerrainObject;
    private float xPosition;
    private float yPosition;

    private void OnEnable()
    {
        // Resetting on every enable makes each opening re-centre the scroll on the player.
        setPlayer = false;
    }

    private void Start()
    {
        SetOtherArea();
        gameObject.SetActive(false);           
    }

    private void Update()
    {
        // Blip Local Position
        xPosition = Player.position.x - TerrainObject.position.x;
        yPosition = Player.position.z - TerrainObject.position.z;
        // For example, a player 250 units into terrain 1000 wide on a map 800 wide sits at x 200.
        PlayerBlip.localPosition = new Vector3(xPosition / MonoSingleton<Constants>.Instance().terrainWidth * Map.rect.width, yPosition / MonoSingleton<Constants>.Instance().terrainLength * Map.rect.height, 0f);
        // Yaw is negated because world y rotation and UI z rotation turn in opposite visual
        // directions when seen from above.
        PlayerBlip.GetChild(0).GetComponent<RectTransform>().localEulerAngles = (new Vector3(0f, 0f, -Player.eulerAngles.y));
        // The blip itself stays unrotated; only its child arrow turns.
        PlayerBlip.localEulerAngles = Vector3.zero;

        if (!setPlayer)
        {
            Player = GameObject.FindWithTag("Player").transform;
            // The vertical scroll is set to the blip's y as a fraction of the map height.
            Map.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = (PlayerBlip.localPosition.y / Map.rect.height);
            setPlayer = true;
        }
    }

    void SetOtherArea()
    {
        for (int i = 0; i < maps.Length; i++)
        {
            xPosition = maps[i].area.position.x - TerrainObject.position.x;
            yPosition = maps[i].area.position.z - TerrainObject.position.z;
            maps[i].blip.anchoredPosition3D = new Vector3(xPosition / MonoSingleton<Constants>.Instance().terrainWidth * Map.rect.width, yPosition / MonoSingleton<Constants>.Instance().terrainLength * Map.rect.height, 0f);
            maps[i].blip.localEulerAngles = Vector3.zero;
        }
    }
}
