/*
 * Keeps a tube of cylinder segments ahead of the GameLogic object. Start colours the segments
 * already under this object, and Update destroys segments behind it and adds one 12 units past the
 * last whenever the gap drops below frontDistanceToAdd. Every segment gets
 * materials[materialIndex] on its cylinder child and materials2[materialIndex] on cylinder_1.
 */
using UnityEngine;

public class CreateCylinder : MonoBehaviour
{
    public Material[] materials;

    public Material[] materials2;
    public GameObject CylinderPrefabs;

    Transform snakeTransform;

    int materialIndex = 0;

    // 最后一个圈离蛇头多远时候创建下一个外圈
    [Header("最后一个圈离蛇头多远时候创建下一个外圈")] public float frontDistanceToAdd = 36f;

    // 距离蛇头多远时候清除外圈
    [Header("距离蛇头多远时候清除外圈")] public float backDistanceToClear = -18f;

    /// <summary>
    /// Starts at 36, so the first new segment lands at 48 and each later one 12 units further.
    /// </summary>
    private float lastPositionZ = 36f;

    // Start is called before the first frame update
    void Start()
    {
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogic>().transform;
        materialIndex = 0;
        GameObject child = null;
        for (int i = 0, count = transform.childCount; i < count; ++i)
        {
            child = transform.GetChild(i).gameObject;
            setCylinderMaterial(child);
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame regardless of game state. Destroy is deferred to the end of the frame,
        // so the index loop stays valid.
        GameObject child = null;
        for (int i = 0, count = transform.childCount; i < count; ++i)
        {
            child = transform.GetChild(i).gameObject;
            if (child.transform.position.z - snakeTransform.position.z < backDistanceToClear)
            {
                Destroy(child);
            }
        }

        if (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            lastPositionZ += 12;
            GameObject segment = Instantiate(CylinderPrefabs, new Vector3(0, 0, lastPositionZ), Quaternion.identity);
            segment.transform.SetParent(transform);
            setCylinderMaterial(segment);
        }
    }

    /// <summary>
    /// Both children must exist with MeshRenderers, and both material arrays need an entry at
    /// materialIndex.
    /// </summary>
    void setCylinderMaterial(GameObject cylinders)
    {
        Transform cylinder = cylinders.transform.Find("cylinder");
        Transform cylinder_1 = cylinders.transform.Find("cylinder_1");
        MeshRenderer meshRenderer = cylinder.GetComponent<MeshRenderer>();
        Material mat = materials[materialIndex];
        meshRenderer.material = mat;
        MeshRenderer meshRenderer2 = cylinder_1.GetComponent<MeshRenderer>();
        Material mat2 = materials2[materialIndex];
        meshRenderer2.material = mat2;
    }
}
