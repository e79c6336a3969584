/*
 * Draws a minimap: a map texture group slides opposite to the player's movement from where
 * Initalize ran, with world X and Z mapping to radar X and Y. Enemy and item dots are placed each
 * frame relative to that same origin. Dots farther than radarRidus from the radar center are
 * pinned toward the edge along their direction. Enemy dots come from a fixed pool made in
 * Initalize and handed out by GetRadarDot; item dots are created and destroyed per dropped item.
 * Update uses the start positions that Initalize caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RadarController : MonoBehaviour
{
    public GameObject mapTexture;
    public float radarRidus = 1.0f, radarOutRidus = 1.0f, radarZoom = 1.0f;
    public float moveModValue = 1.0f;
    public GameObject inRadarGroup;
    public Transform playerDot;

    Queue<GameObject> enemyDots = new Queue<GameObject>();
    Dictionary<DropItem, GameObject> itemDots = new Dictionary<DropItem, GameObject>();
    Transform playerTrans;
    Vector3 radarStartLocalPosition;
    Vector3 playerStartPosition;
    /// <summary>
    /// Size of the enemy dot pool; GetRadarDot throws InvalidOperationException once all of them
    /// are out.
    /// </summary>
    static int MaxEnemyDotCount = 100;
    static float updatePeriod = 0.07f;
    float lastUpdateEnemyDot = -1.0f;

    void Awake()
    {
    }

    public void Initalize(float moveModValue)
    {
        this.moveModValue = moveModValue;
        // The radar image is loaded by the active scene's name plus "_Radar".
        Texture texture = Common.ResourceLoad("Texture/" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "_Radar", FileType.psd, true) as Texture;
        mapTexture.GetComponent<UITexture>().mainTexture = texture;

        playerTrans = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.transform;
        // The player and radar group positions at this moment are the origin that every later
        // offset is measured from.
        playerStartPosition = playerTrans.position;
        radarStartLocalPosition = inRadarGroup.transform.localPosition;

        for (int i = 0; i < MaxEnemyDotCount; i++)
        {
            GameObject insertGo = Instantiate(Common.ResourceLoad("Prefabs/UI/EnemyDot", FileType.prefab, true)) as GameObject;
            insertGo.transform.parent = this.gameObject.transform.Find("RadarPanel/DotGroup").transform;
            insertGo.transform.localScale = Vector3.one;
            insertGo.SetActive(false);
            enemyDots.Enqueue(insertGo);
        }

    }

    /// <summary>
    /// Gives the point on the ray from 'from' toward 'to', using x and y only. Example: 'to' at (0,
    /// 5) yields angle 90, and rotating (1, 1) by 45 degrees points straight up. Because (1, 1) has
    /// length √2, the result lies distance × √2 from 'from'.
    /// </summary>
    Vector3 GetPosFromDistance(Vector3 from, Vector3 to, float distance)
    {
        float angle = (Mathf.Atan2((to.y - from.y), (to.x - from.x)) * 180) / Mathf.PI;
        if (angle < 0)
        {
            angle += 360;
        }

        Vector3 pos = Quaternion.Euler(0, 0, angle - 45) * Vector2.one * distance;

        return from + pos;
    }

    void Update()
    {
        // The alternative character, when present, is tracked instead of the player character.
        if(null != SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter)
        {
            playerTrans = SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter.transform;
        }
        else
        {
            playerTrans = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.transform;
        }
        float zoomValue = radarZoom * moveModValue;
        inRadarGroup.transform.localScale = Vector3.one * radarZoom;
        // Example: with the player 10 units along world +X from the start and zoomValue 2, the
        // group moves 20 left; world Z becomes radar Y.
        Vector3 deltaPos = playerStartPosition - playerTrans.position;
        deltaPos.y = deltaPos.z;
        deltaPos.z = 0;
        inRadarGroup.transform.localPosition = radarStartLocalPosition + deltaPos * zoomValue;
        Vector3 rotDir = playerTrans.rotation.eulerAngles;
        // The player's yaw becomes a negated z rotation, so the arrow turns the same way on the
        // flat radar.
        rotDir.z = 360 - rotDir.y;
        rotDir.x = rotDir.y = 0;
        playerDot.rotation = Quaternion.Euler(rotDir);

        List<NpcCharacter> EnemyList = SingletonMonoBehaviour<EnemyMgr>.Instance.GetEnemyList();

        for (int i = 0; i < EnemyList.Count; i++)
        {
            Vector3 Dot2MeLocalPositon = playerStartPosition - EnemyList[i].transform.position;
            Dot2MeLocalPositon.y = Dot2MeLocalPositon.z;
            Dot2MeLocalPositon.z = 0;
            // The dot is the group offset minus the enemy's offset from the start, which is the
            // enemy's position relative to the current player, scaled. Example: player at x 10,
            // enemy at x 5 and zoomValue 2 put the dot at x -10 from the group's start position.
            EnemyList[i].radarDot.transform.localPosition = inRadarGroup.transform.localPosition - Dot2MeLocalPositon * zoomValue;
            // The radius test is against the local origin, not the player dot.
            if(radarRidus < Vector3.Distance(Vector3.zero,EnemyList[i].radarDot.transform.localPosition))
            {
                EnemyList[i].radarDot.transform.localPosition = GetPosFromDistance(Vector3.zero, EnemyList[i].radarDot.transform.localPosition, radarOutRidus);
            }
        }

        foreach (KeyValuePair<DropItem, GameObject> itemDot in itemDots)
        {
            Vector3 Dot2MeLocalPositon = playerStartPosition - itemDot.Key.gameObject.transform.position;
            Dot2MeLocalPositon.y = Dot2MeLocalPositon.z;
            Dot2MeLocalPositon.z = 0;
            itemDot.Value.gameObject.transform.localPosition = inRadarGroup.transform.localPosition - Dot2MeLocalPositon * zoomValue;
            if (radarRidus < Vector3.Distance(Vector3.zero, itemDot.Value.gameObject.transform.localPosition))
            {
                itemDot.Value.gameObject.transform.localPosition = GetPosFromDistance(Vector3.zero, itemDot.Value.gameObject.transform.localPosition, radarOutRidus);
            }
        }

    }

    /// <summary>
    /// Each enemy dot taken must come back through ReleaseRadarDot to stay in the pool.
    /// </summary>
    public GameObject GetRadarDot()
    {
        GameObject newEnemyDot = enemyDots.Dequeue();
        newEnemyDot.SetActive(true);
        return newEnemyDot;
    }
    public void ReleaseRadarDot(GameObject radarDot)
    {
        radarDot.SetActive(false);
        enemyDots.Enqueue(radarDot);
    }
    public void InsertItemDot(DropItem itemDataObj)
    {
        GameObject insertGo = null;
        // Only the nine listed Ids get a prefab; any other leaves insertGo null, and the lines
        // below throw.
        switch (itemDataObj.itemInfo.Id)
        {
            case "drop001":
            case "drop002":
            case "drop003":
                insertGo = Instantiate(Common.ResourceLoad("Prefabs/UI/HP_RadarDot", FileType.prefab, true)) as GameObject;
                break;
            case "drop004":
            case "drop005":
            case "drop006":
                insertGo = Instantiate(Common.ResourceLoad("Prefabs/UI/Bullet_RadarDot", FileType.prefab, true)) as GameObject;
                break;
            case "drop007":
            case "drop008":
            case "drop009":
                insertGo = Instantiate(Common.ResourceLoad("Prefabs/UI/GOLD_RadarDot", FileType.prefab, true)) as GameObject;
                break;
        }
        insertGo.transform.parent = this.gameObject.transform.Find("RadarPanel/DotGroup").transform;
        insertGo.transform.localScale = Vector3.one;
        insertGo.transform.localRotation = Quaternion.identity;
        // Add throws if the same DropItem is inserted twice.
        itemDots.Add(itemDataObj,insertGo);
    }

    public void ReleaseItemDot(DropItem itemDataObj)
    {
        // Unknown items are ignored, so a second release does nothing.
        if(!itemDots.ContainsKey(itemDataObj))
        {
            return;
        }
        itemDots[itemDataObj].SetActive(false);
        Destroy(itemDots[itemDataObj]);
        itemDots.Remove(itemDataObj);
    }

    void OnDrawGizmosSelected()
    {
        // Editor only: previews the zoom on the group while the object is selected.
        inRadarGroup.transform.localScale = Vector3.one * radarZoom;
    }
}
